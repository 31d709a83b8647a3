/*
 * Returns an image from the image factory by the uid in the converter parameter, tinted with the
 * theme's primary shader color at partial opacity. The bound value is ignored.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Controls;

    using BriraVik.NewDesign.Utils.ImageUtils;

    public class FactorySystemIconConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            var uid = (string)parameter;

            var c = ThemeManager.Default.PrimaryShaderColor;
            // Color is a struct, so changing alpha on this local copy leaves the theme color
            // untouched.
            c.A = 122; 
            // Packs the color as alpha, blue, green, red from high byte to low, the same layout
            // UintToBrushConverter.CreateColorUint writes.
            var col = ((uint)c.A << 24) + ((uint)c.B << 16) + ((uint)c.G << 8) + c.R;

            var image = ImageFactory.Instance.GetBitmapImage(uid, col);

            return image;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
