/*
 * Produces a brush for a color given either as a Color or as a packed uint, which
 * UintToColorConverter first turns into a Color. Brushes come from the shared BrushFactory, and
 * any other value type gives null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

using Controls.Converters;

namespace BriraVik.Converters
{
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, 
                              object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Color)
            {
                return NewDesign.Buttons.Utils.BrushFactory.Instance.Get((Color)value);
            }
            else if (value is uint)
            {
                return NewDesign.Buttons.Utils.BrushFactory.Instance.Get(UintToColorConverter.ToColor((uint)value));
            }
            return null;
        }

        public object ConvertBack(object value, Type target_type, 
                                  object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is not supported and yields null rather than throwing.
            return null;
        }
    }
}
