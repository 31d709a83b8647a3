/*
 * Converts encoded image bytes to a GDI+ Bitmap and a GDI+ Bitmap to a frozen WPF BitmapImage,
 * both through memory streams.
 */
namespace BriraVik.NewDesign.Utils.Extentions
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Media.Imaging;

    public static class BitmapExtentions
    {
        #region Public Methods and Operators

        public static Bitmap ToBitmap(this byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                using (var image = Image.FromStream(stream))
                {
                    // Copying into a new Bitmap detaches the result from the stream, which GDI+
                    // needs kept open for an Image made by FromStream, so both can be disposed.
                    var bitmap = new Bitmap(image);
                    stream.Close();
                    return bitmap;
                }
            }
        }

        public static BitmapImage ToBitmapImage(this Bitmap bitmap, ImageFormat format)
        {
            using (var memory = new MemoryStream())
            {
                // Re-encodes in the given format, which decides how the pixels reach the WPF
                // image, for example lossless with PNG.
                bitmap.Save(memory, format);
                memory.Position = 0;
                var bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream, which is what allows the memory
                // stream to be disposed right after.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();
                // Freezing makes the image read-only and usable from other threads.
                bitmapimage.Freeze();
                memory.Close();
                return bitmapimage;
            }
        }

        #endregion
    }
}
