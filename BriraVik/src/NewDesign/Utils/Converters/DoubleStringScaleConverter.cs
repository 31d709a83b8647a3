/*
 * Multiplies a bound number by a converter parameter, parsing both from their string forms so that
 * text parameters and numeric values both work.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DoubleStringScaleConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Null input or an unparsable value or parameter returns null instead of throwing.
            if (value == null || parameter == null)
            {
                return null;
            }

            double size;
            // Parsing uses the invariant culture, so the decimal separator is a dot. Example:
            // value 20 with parameter "0.5" gives 10.0.
            if (!double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out size))
            {
                return null;
            }

            double scale;
            if (!double.TryParse(parameter.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out scale))
            {
                return null;
            }

            var scaled = size * scale;
            return scaled;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
