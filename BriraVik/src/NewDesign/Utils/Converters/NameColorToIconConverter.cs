/*
 * Gets an image from the image factory, using the converter parameter as the image name and the
 * bound value as a packed color number.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using BriraVik.NewDesign.Utils.ImageUtils;

    public class NameColorToIconConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // A value that is still unset or a parameter that is not a string returns null.
            if (value == DependencyProperty.UnsetValue || parameter == null || !(parameter is string))
            {
                return null;
            }

            var name = (string)parameter;
            // Convert.ToUInt32 gives 0 for a null value. A negative number throws
            // OverflowException, and a non-numeric string throws FormatException.
            var color = System.Convert.ToUInt32(value);

            var image = ImageFactory.Instance.GetBitmapImage(name, color);
            return image;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
