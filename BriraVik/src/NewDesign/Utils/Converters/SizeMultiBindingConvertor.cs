/*
 * Scales a bound size by a bound fraction whose divisor is an integer converter parameter.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class SizeMultiBindingConvertor : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // Both values must be boxed doubles and the parameter a string. Otherwise the int 0 is
            // returned.
            if ((values.Length != 2) || !(values[0] is double) || !(values[1] is double) || !(parameter is string))
            {
                return 0;
            }

            int div;
            if (!int.TryParse(parameter.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out div))
            {
                return 0;
            }

            // A zero divisor returns 0 instead of dividing by zero.
            if (div == 0)
            {
                return 0;
            }

            var size = (double)values[0];
            var padding = (double)values[1];
            // Example: size 200, padding 3 and parameter "4" give 3 / 4 * 200 = 150.
            var unpadded_size = padding/div*size;

            return unpadded_size;
        }

        public object[] ConvertBack(object value, Type[] target_types, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
