/*
 * Turns a packed color number into a half-opacity SolidColorBrush by unpacking it with the shared
 * UintToColorConverter. Zero is replaced by a default chosen by the parameter: light grey for
 * "Page", black for "Font" and the theme's music item color for "Button". Any other parameter
 * keeps the color unpacked from zero. Values that are neither uint nor int give null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using UintToBrushConverter = Controls.Converters.UintToBrushConverter;
using UintToColorConverter = Controls.Converters.UintToColorConverter;

namespace NjmEditorModule.Converters
{
    public class UintToSemiTransparentBrushConverter : IValueConverter
    {
        public static readonly UintToBrushConverter Instance = new UintToBrushConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepts int as well as uint; a negative int keeps its bit pattern, alpha
            // included.
            if (value is uint || value is int)
            {
                var uint_val = value is int ? unchecked((uint)(int)value) : (uint)value;
                var zone_type = parameter as string;

                var clr = UintToColorConverter.ToColor(uint_val);
                // The test is on the whole number, so any nonzero value keeps its unpacked color,
                // whatever its channels.
                if (uint_val == 0)
                {
                    switch (zone_type)
                    {
                        case "Page":
                        {
                            clr = Color.FromRgb(228, 228, 228); //в левой таблице сетка клетки серая, а не белая как у кнопки
                        }
                            break;
                        case "Font":
                        {
                            clr = Colors.Black;
                        }
                            break;
                        case "Button":
                        {
                            clr = Controls.ThemeManager.Default.ItemMusicColor;
                        }
                            break;
                    }
                }

                // WPF multiplies brush Opacity by the color's own alpha, so a color that is
                // already translucent ends up fainter still.
                return new SolidColorBrush(clr) { Opacity = 0.5 };
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
