/*
 * Makes an element visible only when every bound value is a boolean true.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class LogicAndBoolToVisibilityConverted : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // A null array collapses the element.
            if (values == null)
            {
                return Visibility.Collapsed;
            }

            // Starts at true, so an empty array gives Visible.
            var b = true;

            foreach (var value in values)
            {
                // The first non-bool value, such as UnsetValue before a binding resolves,
                // collapses the element at once, whatever later values are.
                if (!(value is bool))
                {
                    return Visibility.Collapsed;
                }

                b &= (bool)value;
            }

            return b? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] target_types, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
