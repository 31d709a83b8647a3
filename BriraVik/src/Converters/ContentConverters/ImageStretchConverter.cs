/*
 * Maps the model's picture stretch setting one-to-one onto the WPF Stretch of the same name,
 * falling back to Fill.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using NJM.Model;

namespace BriraVik.Converters.ContentConverters
{
    public class ImageStretchConverter : IValueConverter
    {
        private const Stretch _defaultVal = Stretch.Fill;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The nullable cast yields null both for a null value and for a value of any other
            // type, so both get the Fill default.
            var v = value as PictStretch?;
            if(v == null)
                return _defaultVal;

            switch(v.Value) 
            {
                case PictStretch.Fill:
                    return Stretch.Fill;
                case PictStretch.None:
                    return Stretch.None;
                case PictStretch.Uniform:
                    return Stretch.Uniform;
                case PictStretch.UniformToFill:
                    return Stretch.UniformToFill;
                // A PictStretch number outside the named members also ends here as Fill.
                default:
                    return Stretch.Fill;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
