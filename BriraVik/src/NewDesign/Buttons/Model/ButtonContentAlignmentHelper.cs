/*
 * Turns a button's content alignment settings into WPF alignment values. A button value of Default
 * falls back to the page's setting for the same item. Any other button value is used directly.
 * Each method reads one button property and the matching page property, and the methods are
 * independent of each other, so they can be called in any order.
 */
using System.Windows;
using NJM.Model;

namespace BriraVik.NewDesign.Buttons.Model
{
    public static class ButtonContentAlignmentHelper
    {
        /// <summary>
        /// For example, a button set to Default on a page set to Right gives Right. A button set to
        /// Left returns Left whatever the page says. Neither argument is checked for null.
        /// </summary>
        public static HorizontalAlignment GetIconHorizontalAlignment(IPage page, IButton button)
        {
            switch (button.IconHorizontalAlignment)
            {
                case ButtonContentHorizontalAlignmentEnum.Default:
                    switch (page.IconHorizontalAlignment)
                    {
                        case PageButtonContentHorizontalAlignmentEnum.Left:
                            return HorizontalAlignment.Left;

                        case PageButtonContentHorizontalAlignmentEnum.Right:
                            return HorizontalAlignment.Right;

                        // Center is the result for the page's Center value and for any value not
                        // listed above.
                        default:
                            return HorizontalAlignment.Center;
                    }

                case ButtonContentHorizontalAlignmentEnum.Left:
                    return HorizontalAlignment.Left;

                case ButtonContentHorizontalAlignmentEnum.Right:
                    return HorizontalAlignment.Right;

                // Any button value other than Default, Left or Right maps to Center.
                default:
                    return HorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Follows the same fallback as the horizontal method: Default defers to the page, and Top
        /// and Bottom map directly. Every other value becomes Center.
        /// </summary>
        public static VerticalAlignment GetIconVerticalAlignment(IPage page, IButton button)
        {
            switch (button.IconVerticalAlignment)
            {
                case ButtonContentVerticalAlignmentEnum.Default:
                    switch (page.IconVerticalAlignment)
                    {
                        case PageButtonContentVerticalAlignmentEnum.Top:
                            return VerticalAlignment.Top;

                        case PageButtonContentVerticalAlignmentEnum.Bottom:
                            return VerticalAlignment.Bottom;

                        default:
                            return VerticalAlignment.Center;
                    }

                case ButtonContentVerticalAlignmentEnum.Top:
                    return VerticalAlignment.Top;

                case ButtonContentVerticalAlignmentEnum.Bottom:
                    return VerticalAlignment.Bottom;

                default:
                    return VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Uses the button's and page's title settings, with the same Default fallback and Center
        /// as the catch-all.
        /// </summary>
        public static HorizontalAlignment GetTitleHorizontalAlignment(IPage page, IButton button)
        {
            switch (button.TitleHorizontalAlignment)
            {
                case ButtonContentHorizontalAlignmentEnum.Default:
                    switch (page.TitleHorizontalAlignment)
                    {
                        case PageButtonContentHorizontalAlignmentEnum.Left:
                            return HorizontalAlignment.Left;

                        case PageButtonContentHorizontalAlignmentEnum.Right:
                            return HorizontalAlignment.Right;

                        default:
                            return HorizontalAlignment.Center;
                    }

                case ButtonContentHorizontalAlignmentEnum.Left:
                    return HorizontalAlignment.Left;

                case ButtonContentHorizontalAlignmentEnum.Right:
                    return HorizontalAlignment.Right;

                default:
                    return HorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// Returns true only when the icon is explicitly above the title, either on the button or,
        /// for Default, on the page. Every other position value gives false.
        /// </summary>
        public static bool GetIconAboveTitle(IPage page, IButton button)
        {
            switch (button.IconTitlePosition)
            {
                case ButtonIconTitlePositionEnum.Default:

                    var value = page.IconTitlePosition;
                    if (value == PageButtonIconTitlePositionEnum.IconAboveTitle)
                    {
                        return true;
                    }
                    return false;

                case ButtonIconTitlePositionEnum.IconAboveTitle:
                    return true;

                default:
                    return false;
            }
        }
    }
}
