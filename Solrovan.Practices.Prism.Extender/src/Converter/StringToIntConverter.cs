/*
 * Passes the source value through unchanged. On the way back, it trims the text and parses it as
 * an int. Text that fails to parse yields 0, because TryParse sets result to 0 on failure; for
 * example, " 42 " gives 42 and "abc" gives 0.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Solrovan.Practices.Prism.Extender.Converter {

    [ValueConversion(typeof(String), typeof(int))]
    public class StringToIntConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            int result = 0;
            String intValue = ((String)value).Trim();
            Int32.TryParse(intValue, out result);
            return result;
        }
    }

}
