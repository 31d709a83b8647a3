/*
 * Gets an image from the image factory, with both the image name and the packed color number
 * supplied by bindings.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using BriraVik.NewDesign.Utils.ImageUtils;

    public class NameColorToIconMultiConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // Exactly two values are required, name first and color second. A wrong count or an
            // unset binding returns null.
            if ((values.Length != 2) || (values[0] == DependencyProperty.UnsetValue) ||
                (values[1] == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // The first value must be a string or null; any other type throws
            // InvalidCastException.
            var image_name = (string)values[0];
            // A null color converts to 0, and a negative number throws OverflowException.
            var color_value = System.Convert.ToUInt32(values[1]);
            var image = ImageFactory.Instance.GetBitmapImage(image_name, color_value);

            return image;
        }

        public object[] ConvertBack(object value, Type[] target_types, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
