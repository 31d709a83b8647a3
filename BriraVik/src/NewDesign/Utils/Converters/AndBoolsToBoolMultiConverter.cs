/*
 * Combines several bindings into one boolean with a logical AND; ConvertBack is not supported and
 * returns null.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class AndBoolsToBoolMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // A null array gives false, and an empty array gives true. Any value that is not a
            // boxed bool counts as false, so UnsetValue makes the result false.
            var b =
                values != null &&
                values.Select(value => value as bool?).All(b1 => b1 != null && b1.Value);
            return b;
        }

        public object[] ConvertBack(object value, Type[] target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
