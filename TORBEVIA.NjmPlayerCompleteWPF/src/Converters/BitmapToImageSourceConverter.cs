namespace TORBEVIA.NjmPlayerCompleteWPF.Converters
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Конвертирует System.Drawing.Bitmap to System.Windows.Media.ImageSource
    /// </summary>
    public class BitmapToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Convert bitmap в System.Windows.Media.ImageSource.
        /// Если переданный параметр не являетсяя Bitmap или равен null возвращается DependencyProperty.UnsetValue
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null value or any value that is not a Bitmap yields UnsetValue, so the target
            // property falls back to its default.
            var bitmap = value as Bitmap;
            if (bitmap == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return BitmapToImageSourceConverter.FromBitmap(bitmap);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Convert bitmap в System.Windows.Media.ImageSource.
        /// </summary>
        /// <param name="bmp">
        /// Bitmap объект
        /// </param>
        /// <returns>
        /// Возвращает System.Windows.Media.ImageSource
        /// </returns>
        public static ImageSource FromBitmap(Bitmap bmp)
        {
            // The bitmap is re-encoded as PNG into memory because WPF cannot display a
            // System.Drawing.Bitmap directly.
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // The stream must be rewound after Save, or the decoder would start reading at the
                // end and find no data.
                ms.Position = 0;
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.StreamSource = ms;
                // OnLoad decodes the whole image during EndInit. That is what allows the using
                // block to dispose the stream before the image is shown.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
                return bi;
            }
        }
    }
}
