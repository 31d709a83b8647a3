using System.Text;

namespace TORBEVIA.Media
{
    /// <summary>
    /// A set of VideoFormat Helpers
    /// </summary>
    public static class VideoFormatHelper
    {
        /// <summary>
        /// Are that video format internal
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsDefaultVideoFormat(this IVideoFormat fmt)
        {
            // Unlike the audio helpers, video encodings are compared as "rawvideo" lowercase, but
            // "Undefined" and "Unknown" are capitalised.
            return fmt.Encoding == "rawvideo" 
                && fmt.PixelRepresentation == EPixelRepresentation.YUYV422;
        }
        
        /// <summary>
        /// Check that this IVideoFormat is yuv format
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static EVideoFormatType VideoFormatType(this IVideoFormat fmt)
        {
            // A raw pixel layout that is in neither list falls through and is reported as
            // compressed.
            if (fmt.Encoding == "rawvideo")
            {
                if (fmt.PixelRepresentation == EPixelRepresentation.UYVY422 ||
                    fmt.PixelRepresentation == EPixelRepresentation.YUYV422 ||
                    fmt.PixelRepresentation == EPixelRepresentation.YUVJ444P ||
                    fmt.PixelRepresentation == EPixelRepresentation.YUV422P ||
                    fmt.PixelRepresentation == EPixelRepresentation.YUVJ422P ||
                    fmt.PixelRepresentation == EPixelRepresentation.YUVJ420P)
                {
                    return EVideoFormatType.YUV;
                }
                // Some entries in this list appear twice; removing a duplicate does not change the
                // result.
                if (fmt.PixelRepresentation == EPixelRepresentation.RGB24 ||
                    fmt.PixelRepresentation == EPixelRepresentation.BGR24 ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGBA ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGBX ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGB565LE ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGB24 ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGBX ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGBA ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGB48BE ||
                    fmt.PixelRepresentation == EPixelRepresentation.RGBPAL8)
                {
                    return EVideoFormatType.RGB;
                }
            }
            else if (fmt.Encoding == "Undefined" ||
                     fmt.Encoding == "Unknown")
            {
                return EVideoFormatType.Undefined;
            }
            return EVideoFormatType.Compressed;
        }

        /// <summary>
        /// Check that this IVideoFormat is compressed format
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsCompressedFormat(this IVideoFormat fmt)
        {
            EVideoFormatType res = VideoFormatType(fmt);
            return res == EVideoFormatType.Compressed;
        }

        /// <summary>
        /// Check that this IVideoFormat is rgb format.
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsRGBFormat(this IVideoFormat fmt)
        {
            EVideoFormatType res = VideoFormatType(fmt);
            return res == EVideoFormatType.RGB;
        }

        /// <summary>
        /// Check that this IVideoFormat is yuv format.
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsYUVFormat(this IVideoFormat fmt)
        {
            EVideoFormatType res = VideoFormatType(fmt);
            return res == EVideoFormatType.YUV;
        }

        /// <summary>
        /// Check that this IVideoFormat is undefined or unknown
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsUndefinedFormat(this IVideoFormat fmt)
        {
            EVideoFormatType res = VideoFormatType(fmt);
            return res == EVideoFormatType.Undefined;
        }

        /// <summary>
        /// Returns unique string which fully describe
        /// specified format
        /// </summary>
        /// <returns></returns>
        public static string FormatId(this IVideoFormat fmt)
        {
            // For example, 1920x1080 at period 1/25 in h264 gives "video.1920x1080.1/25.h264"; the
            // pixel layout is not part of the id.
            string res = "video."+fmt.Width+"x"+fmt.Height+"."
                                + fmt.SamplingPeriod.Num+"/"+fmt.SamplingPeriod.Den+"."
                                + fmt.Encoding;
            return res;
        }

		/// <summary>
		/// Calculate the expected size of formatted media
		/// </summary>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static uint FormatBlockingSize(this IVideoFormat fmt)
		{
			// Video is always handled one frame at a time.
			return 1;
		}
    }
}
