/*
 * Passes the source value through unchanged. On the way back, it turns edited text into a uint.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Solrovan.Practices.Prism.Extender.Converter {

    [ValueConversion(typeof(String), typeof(uint))]
    public class StringToUintConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            uint result = 0;
            var strValue = value as String;
            // Null, empty or non-string input gives 0.
            if (string.IsNullOrEmpty(strValue))
                return result;

            // Every non-digit is removed before parsing, so "$1,200" becomes 1200 and "-5" becomes
            // 5. A number too large for uint fails to parse and gives 0.
            var cleanStrValue = Regex.Replace(strValue, @"\D", String.Empty);
            UInt32.TryParse(cleanStrValue, out result);
            return result;
        }
    }

}
