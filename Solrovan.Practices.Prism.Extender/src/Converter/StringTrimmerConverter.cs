/*
 * Passes the source value through unchanged. On the way back, it strips leading and trailing
 * whitespace from the edited string before it reaches the bound source.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Solrovan.Practices.Prism.Extender.Converter {

    [ValueConversion(typeof(String), typeof(String))]
    public class StringTrimmerConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return ((String)value).Trim();
        }
    }
}
