/*
 * Negates a bound boolean.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class InvertBoolConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var b = value as bool?;
            // Non-bool input, including null, returns null and not false.
            return b == null ? b : !b.Value;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
