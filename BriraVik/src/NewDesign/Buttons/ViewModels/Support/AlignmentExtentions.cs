/*
 * Converts content alignment values between the page-level enums, the button-level enums and the
 * WPF VerticalAlignment and HorizontalAlignment types. Every method is a switch that maps Top,
 * Bottom, Left and Right to their counterparts and sends Center and any other value to Center, so
 * WPF Stretch is never produced. The horizontal conversions share the vertical method names; the
 * compiler picks the overload from the enum type of the value they are called on.
 */
using System.Windows;
using NJM.Model;

namespace BriraVik.NewDesign.Buttons.ViewModels.Support
{
    public static class AlignmentExtentions
    {
        /// <summary>
        /// Converts a page-level vertical value to a button-level one; a number outside the defined
        /// members, such as one cast from an int, also yields Center.
        /// </summary>
        public static ButtonContentVerticalAlignmentEnum ToVerticalAlignmentEnum(this PageButtonContentVerticalAlignmentEnum value)
        {
            switch (value)
            {
                case PageButtonContentVerticalAlignmentEnum.Bottom:
                    return ButtonContentVerticalAlignmentEnum.Bottom;
                case PageButtonContentVerticalAlignmentEnum.Top:
                    return ButtonContentVerticalAlignmentEnum.Top;
                case PageButtonContentVerticalAlignmentEnum.Center:
                default:
                    return ButtonContentVerticalAlignmentEnum.Center;
            }
        }

        /// <summary>
        /// Despite its name, this overload handles horizontal values: a page-level Left, for
        /// example, becomes the button-level Left.
        /// </summary>
        public static ButtonContentHorizontalAlignmentEnum ToVerticalAlignmentEnum(this PageButtonContentHorizontalAlignmentEnum value)
        {
            switch (value)
            {
                case PageButtonContentHorizontalAlignmentEnum.Left:
                    return ButtonContentHorizontalAlignmentEnum.Left;
                case PageButtonContentHorizontalAlignmentEnum.Right:
                    return ButtonContentHorizontalAlignmentEnum.Right;
                case PageButtonContentHorizontalAlignmentEnum.Center:
                default:
                    return ButtonContentHorizontalAlignmentEnum.Center;
            }
        }

        /// <summary>
        /// Converts a page-level vertical value straight to WPF, skipping the button-level enum.
        /// </summary>
        public static VerticalAlignment ToVerticalAlignment(this PageButtonContentVerticalAlignmentEnum value)
        {
            switch (value)
            {
                case PageButtonContentVerticalAlignmentEnum.Bottom:
                    return VerticalAlignment.Bottom;
                case PageButtonContentVerticalAlignmentEnum.Top:
                    return VerticalAlignment.Top;
                case PageButtonContentVerticalAlignmentEnum.Center:
                default:
                    return VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Calling ToVerticalAlignment on a page-level horizontal value returns a WPF
        /// HorizontalAlignment, for example Right becomes HorizontalAlignment.Right.
        /// </summary>
        public static HorizontalAlignment ToVerticalAlignment(this PageButtonContentHorizontalAlignmentEnum value)
        {
            switch (value)
            {
                case PageButtonContentHorizontalAlignmentEnum.Left:
                    return HorizontalAlignment.Left;
                case PageButtonContentHorizontalAlignmentEnum.Right:
                    return HorizontalAlignment.Right;
                case PageButtonContentHorizontalAlignmentEnum.Center:
                default:
                    return HorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Converts a button-level vertical value to WPF. Chained after the page-to-button
        /// conversion above, it gives the same result as the direct page-level overload.
        /// </summary>
        public static VerticalAlignment ToVerticalAlignment(this ButtonContentVerticalAlignmentEnum value)
        {
            switch (value)
            {
                case ButtonContentVerticalAlignmentEnum.Bottom:
                    return VerticalAlignment.Bottom;
                case ButtonContentVerticalAlignmentEnum.Top:
                    return VerticalAlignment.Top;
                case ButtonContentVerticalAlignmentEnum.Center:
                default:
                    return VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Converts a button-level horizontal value to WPF HorizontalAlignment, with the same
        /// Center fallback.
        /// </summary>
        public static HorizontalAlignment ToVerticalAlignment(this ButtonContentHorizontalAlignmentEnum value)
        {
            switch (value)
            {
                case ButtonContentHorizontalAlignmentEnum.Left:
                    return HorizontalAlignment.Left;
                case ButtonContentHorizontalAlignmentEnum.Right:
                    return HorizontalAlignment.Right;
                case ButtonContentHorizontalAlignmentEnum.Center:
                default:
                    return HorizontalAlignment.Center;
            }
        }
    }
}
