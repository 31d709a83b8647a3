/*
 * Shows an element only when the bound value is false.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToInvertedVisibilityConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Non-bool input, including null and UnsetValue, collapses the element the same way
            // true does.
            return !(value is bool) || (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
