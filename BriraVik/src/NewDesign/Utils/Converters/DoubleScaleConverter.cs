/*
 * Multiplies a bound double by a double converter parameter.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DoubleScaleConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Both values must already be boxed doubles; a parameter given as text is a string and
            // fails this test. Failure returns the int 0, not a double.
            if (!(value is double) || !(parameter is double))
            {
                return 0;
            }

            // Example: value 20.0 with parameter 1.5 gives 30.0.
            var scaled = (double)value * (double)parameter;
            return scaled;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
