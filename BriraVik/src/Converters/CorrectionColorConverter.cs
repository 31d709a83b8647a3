/*
 * Derives a darker brush from a solid color brush by scaling each color channel toward black while
 * keeping alpha.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

using BriraVik.NewDesign.Buttons.Utils;
using System.Globalization;

namespace BriraVik.Converters
{
    internal class CorrectionColorConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var src_brush = value as SolidColorBrush;
            if(src_brush == null)
                return Brushes.Purple;
            // Fixed at -0.5, so only the first branch runs: the factor becomes 0.5 and (200, 100,
            // 51) turns into (100, 50, 25), with the byte cast dropping the fraction.
            float correction = -0.5f;
            float r = src_brush.Color.R;
            float g = src_brush.Color.G;
            float b = src_brush.Color.B;
            if (correction < 0)
            {
                correction = 1 + correction;
                r *= correction;
                g *= correction;
                b *= correction;
            }
            else
            {
                // For a positive correction, each channel would move that fraction of the way
                // toward 255.
                r = (255 - r) * correction + r;
                g = (255 - g) * correction + g;
                b = (255 - b) * correction + b;
            }
            var c = Color.FromArgb(src_brush.Color.A, (byte)r, (byte)g, (byte)b);
            return BrushFactory.Instance.Get(c);
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
