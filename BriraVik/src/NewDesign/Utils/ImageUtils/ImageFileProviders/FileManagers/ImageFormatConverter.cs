/*
 * Maps file extensions to the image format enum used by the file managers, and maps that enum to
 * System.Drawing formats for raster decoding.
 */
using System.Drawing.Imaging;

namespace BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers
{
    public static class ImageFormatConverter
    {
        /// <summary>
        /// Expects the extension with its leading dot, as Path.GetExtension returns it; matching
        /// ignores case, so .JPG and .jpeg both give Jpeg. A null or unknown extension gives None.
        /// </summary>
        public static ImageFormat ToImageFormat(this string extension)
        {
            if (extension == null)
            {
                return ImageFormat.None;
            }

            switch (extension.ToLower())
            {
                case ".svg":
                    return ImageFormat.Svg;

                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;

                case ".png":
                    return ImageFormat.Png;

                default:
                    return ImageFormat.None;
            }
        }

        /// <summary>
        /// Only Jpeg and Png have a counterpart here; Svg and None return null, which callers treat
        /// as not decodable.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat ToSystemImageFormat(this ImageFormat format)
        {
            switch (format)
            {
                case ImageFormat.Jpeg:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;

                case ImageFormat.Png:
                    return System.Drawing.Imaging.ImageFormat.Png;

                default:
                    return null;
            }
        }
    }
}
