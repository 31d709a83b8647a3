namespace TORBEVIA.Media
{
    /// <summary>
    /// String identifiers of video encodings; unlike AudioEncoding, Undefined and Unknown start
    /// with a capital letter, so comparisons must match case.
    /// </summary>
    public class VideoEncoding
    {
        /// <summary>
        /// Неопределенная кодировка
        /// </summary>
        public const string Undefined = "Undefined";

        /// <summary>
        /// Raw data video frame
        /// </summary>
        public const string RawVideo = "rawvideo";

        /// <summary>
        /// MPEG I video
        /// </summary>
        public const string Mpeg1Video = "mpeg1video";

        /// <summary>
        /// MPEG II video
        /// </summary>
        public const string Mpeg2Video = "mpeg2video";

        /// <summary>
        /// MPEG 4
        /// </summary>
        public const string Mpeg4Video = "mpeg4";

        /// <summary>
        /// MJPEG (JPEG 2000) video
        /// </summary>
        public const string MJpegVideo = "mjpeg";

        /// <summary>
        /// Неопределенная кодировка
        /// </summary>
        public const string Unknown = "Unknown";
    }
}
