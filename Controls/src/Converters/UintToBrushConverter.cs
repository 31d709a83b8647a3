/*
 * Converters between packed uint colors and WPF colors and brushes. Red is in the low byte, then
 * green, then blue, with alpha in the top byte. A value up to 0xFFFFFF is read as opaque RGB. The
 * brush converter wraps the color in a SolidColorBrush and replaces zero with a fallback chosen by
 * the string parameter, while the color converter works in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Controls.Converters
{
    public class UintToBrushConverter : IValueConverter
    {
        public static readonly UintToBrushConverter Instance = new UintToBrushConverter();
        /// <summary>
        /// Only uint or int values are accepted; anything else returns null. A negative int keeps
        /// its bit pattern, alpha included.
        /// </summary>
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (!(value is uint) && !(value is int))
            {
                return null;
            }
            // For example, the int -1 becomes 0xFFFFFFFF, which ToColor turns into opaque white.
            uint uintCol = value is int ? unchecked((uint)(int)value) : (uint)value;
            string defaultReplacement = parameter as string;

            var color = UintToColorConverter.ToColor(uintCol);
            // Only exact zero uses the fallback. "Page" gives light gray, "Font" gives black, and
            // "Button" gives the default theme's ItemMusicColor. Any other parameter, or none,
            // gives fully transparent.
            if (uintCol == 0)
            {
                switch (defaultReplacement)
                {
                    case "Page":
                        color = Color.FromRgb(0xE4, 0xE4, 0xE4);
                        break;
                    case "Font":
                        color = Colors.Black;
                        break;
                    case "Button":
                        color = ThemeManager.Default.ItemMusicColor;
                        break;
                    default:
                        color = Color.FromArgb(0, 0, 0, 0);
                        break;
                }
            }
            return new SolidColorBrush(color);
        }
        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Brushes cannot be converted back, so null is returned.
            return null;
        }
    }

    public class UintToColorConverter : IValueConverter
    {
        public static Color ToColor(uint color)
        {
            // For example, 0x00FF8000 gives red 0x00, green 0x80 and blue 0xFF, and the color is
            // opaque because the value is at most 0xFFFFFF.
            var cr = ((byte)(color));
            var cg = ((byte)(color >> 8));
            var cb = ((byte)(color >> 16));
            var ca = ((byte)(color >> 24));

            // The alpha byte is used only when it is nonzero; a zero top byte means opaque, not
            // transparent.
            var color2 = (color > 0xFFFFFF) ? Color.FromArgb(ca, cr, cg, cb) : Color.FromRgb(cr, cg, cb);
            return color2;
        }

        public static uint FromColor(Color color)
        {
            // Alpha is dropped, so a round trip is lossy: 0x80FF0000 becomes ARGB(0x80, 0, 0,
            // 0xFF) and comes back as 0x00FF0000.
            return color.R | ((uint)color.G) << 8 | ((uint)color.B)<<16;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the brush converter, this accepts only uint and returns null for an int.
            if (value is uint)
            {
                return ToColor((uint)value);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color)
            {
                return FromColor((Color)value);
            }
            return null;
        }
    }
}
