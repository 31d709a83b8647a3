/*
 * A WPF value converter that passes values through unchanged going to the view and turns edited
 * text back into a double.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MatrixConfigurator.Converter
{
    [ValueConversion(typeof(string), typeof(double))]
    class StringToDoubleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double res = 0.0;
            string val = value as string;
            // Both null and non-string values become null after the "as string" cast, so they
            // yield 0.0, as empty text does.
            if (string.IsNullOrEmpty(val))
                return res;
            string val1 = val.Trim();
            // This overload parses with the current culture. Text that fails to parse leaves res
            // at 0, so the result is 0.0 rather than an exception.
            double.TryParse(val1, out res);
            return res;
        }

        #endregion
    }
}
