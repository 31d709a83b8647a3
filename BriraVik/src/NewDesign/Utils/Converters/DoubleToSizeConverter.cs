/*
 * Turns a near-zero size into NaN, which WPF width and height properties treat as automatic
 * sizing.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DoubleToSizeConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (!(value is double))
            {
                // Non-double input returns the int 0.
                return 0;
            }

            var size = (double)value;
            // Any magnitude under 0.1, such as 0.05 or -0.05, becomes NaN; 12.0 passes through
            // unchanged.
            return Math.Abs(size) < 0.1 ? double.NaN : size;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
