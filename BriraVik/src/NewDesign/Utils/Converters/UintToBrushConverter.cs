/*
 * Turns packed 32-bit color numbers into brushes from the shared brush factory. A zero number is
 * read as "unset" and replaced by a theme or fixed fallback chosen by element type. CreateColor
 * reads the packed layout and CreateColorUint writes the same layout back. The static Instance
 * field holds an object of the Controls.Converters type of the same name, not of this class.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    using Controls;

    using BriraVik.NewDesign.Buttons.Utils;
    using BriraVik.NewDesign.Utils.Extentions;

    public class UintToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Selects which fallback color a zero color number resolves to.
        /// </summary>
        public enum ElementType
        {
            None,
            Button,
            Page,
            Font,
            ButtonTextForeground,
        }

        public static readonly global::Controls.Converters.UintToBrushConverter Instance = new global::Controls.Converters.UintToBrushConverter();

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (!(value is uint) && !(value is int))
            {
                return null;
            }
            // An int is reinterpreted bit for bit, so -1 becomes 0xFFFFFFFF, which is opaque
            // white.
            var color_num = value is int ? unchecked((uint)(int)value) : (uint)value;

            // The parameter is matched case-insensitively. A missing or unknown name means None,
            // whose fallback for zero is opaque black.
            var element_type = (parameter as string).ToEnum(ElementType.None);
            var brush = CreateSolidColorBrush(color_num, element_type);
            return brush;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        public static SolidColorBrush CreateSolidColorBrush(uint color_num, ElementType element_type = ElementType.None)
        {
            Color color;
            // A nonzero number is always used as given, whatever the element type.
            if (color_num != 0)
            {
                color = CreateColor(color_num);    
            }
            else
            {
                switch (element_type)
                {
                    case ElementType.Page:
                        color = ThemeManager.Default.ContentBackgroundColor;
                        break;
                    case ElementType.Font:
                        color = Colors.Black;
                        break;
                    case ElementType.Button:
                        color = ThemeManager.Default.ItemMusicColor;
                        break;
                    case ElementType.ButtonTextForeground:
                        color = ThemeManager.Default.PrimaryShaderColor;
                        break;
                    default:
                        color = CreateColor(0);
                        break;
                }
            }

            // The brush comes from BrushFactory for the resulting color, not from a new brush
            // built here.
            return BrushFactory.Instance.Get(color);
        }

        public static Color CreateColor(uint color, ElementType element_type = ElementType.None)
        {
            // Reads the layout as alpha, blue, green, red from high byte to low. The variable
            // named blue holds the lowest byte and is passed as the red argument of FromRgb and
            // FromArgb.
            byte blue, green, red, alfa;
            if (color != 0)
            {
                blue = (byte)color;
                green = (byte)(color >> 8);
                red = (byte)(color >> 16);
                alfa = (byte)(color >> 24);

                // A number up to 0xFFFFFF has a zero alpha byte and is read as fully opaque, so
                // 0x0000FF is opaque red. 0x800000FF is red at alpha 0x80.
                if (color <= 16777215)
                {
                    return Color.FromRgb(blue, green, red);
                }
                
                return Color.FromArgb(alfa, blue, green, red);
            }

            // Reached only for zero. These fallbacks match those in CreateSolidColorBrush.
            switch (element_type)
            {
                case ElementType.Page:
                    return ThemeManager.Default.ContentBackgroundColor;
                case ElementType.Font:
                    return Colors.Black;
                case ElementType.Button:
                    return ThemeManager.Default.ItemMusicColor;
                case ElementType.ButtonTextForeground:
                    return ThemeManager.Default.PrimaryShaderColor;
                default:
                    return Color.FromRgb(0, 0, 0);
            }
        }

        public static uint CreateColorUint(Color color)
        {
            // Example: opaque red (A 255, R 255) packs to 0xFF0000FF, which CreateColor reads back
            // as the same color.
            var c = ((uint)color.A << 24) + ((uint)color.B << 16) + ((uint)color.G << 8) + color.R;
            return c;
        }
    }
}
