/*
 * Makes a frozen BitmapImage from any BitmapSource by encoding it as PNG in memory and decoding
 * those bytes again.
 */
namespace BriraVik.NewDesign.Utils.ImageUtils.Converters
{
    using System.IO;
    using System.Windows.Media.Imaging;

    public static class BitmapSourceConverter
    {
        #region Public Methods and Operators

        public static BitmapImage ToBitmapImage(this BitmapSource source)
        {
            using (var memory = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                var bitmapImage = new BitmapImage();

                // PNG keeps the pixels lossless and keeps transparency.
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(memory);

                bitmapImage.BeginInit();
                // Decoding reads a copy of the bytes, so the image does not depend on the memory
                // stream disposed at the end of the using block.
                bitmapImage.StreamSource = new MemoryStream(memory.ToArray());
                bitmapImage.EndInit();
                // Freezing makes the result read-only and shareable across threads.
                bitmapImage.Freeze();
                memory.Close();
                return bitmapImage;
            }
        }

        #endregion
    }
}
