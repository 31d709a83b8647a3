/*
 * Gets an image from the image factory by the uid string in the bound value, with no color
 * argument.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BriraVik.NewDesign.Utils.ImageUtils;

    public class UidToImageFactoryConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var factoryUid = value as string;

            // A null or non-string value returns null without calling the factory.
            if (factoryUid == null)
            {
                return null;
            }

            var image = ImageFactory.Instance.GetBitmapImage(factoryUid);

            return image;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
