namespace TORBEVIA.Media
{
	/// <summary>
	/// String identifiers of audio encodings; Undefined and Unknown are separate values and both
	/// are lowercase.
	/// </summary>
	public class AudioEncoding
	{
        /// <summary>
        /// Неопределенная кодировка
        /// </summary>
        public const string Undefined = "undefined";

        /// <summary>
        //Lineal PCM fixed-point little endian
        /// </summary>
        public const string PCM_Fixed_LE = "pcm.fixed.le";

        /// <summary>
        //Lineal PCM floating-point little endian
        /// </summary>
        public const string PCM_Float_LE = "pcm.float.le";

        /// <summary>
        //Lineal PCM fixed-point big endian
        /// </summary>
        public const string PCM_Fixed_BE = "pcm.fixed.be";

        /// <summary>
        //Lineal PCM floating-point big endian
        /// </summary>
        public const string PCM_Float_BE = "pcm.float.be";
        /// <summary>
        /// MPEG I Layer I (ISO/IEC 11172-3)
        /// </summary>
        public const string MPEG1Layer1 = "mp1";

        /// <summary>
        /// MPEG I Layer II (ISO/IEC 11172-3)
        /// </summary>
        public const string MPEG1Layer2 = "mp2";

        /// <summary>
        /// MPEG I Layer III (ISO/IEC 11172-3)
        /// </summary>
        public const string MPEG1Layer3 = "mp3";

        /// <summary>
        /// AC3
        /// </summary>
        public const string AC3 = "ac3";

        /// <summary>
        /// Enhanced AC3
        /// </summary>
        public const string EAC3 = "eac3";

        /// <summary>
        /// Digital Theater System
        /// </summary>
        public const string DTS = "dts";

        /// <summary>
        /// AAC
        /// </summary>
        public const string AAC = "aac";

        /// <summary>
        /// Vorbis
        /// </summary>
        public const string Vorbis = "vorbis";

        /// <summary>
        /// FLAC
        /// </summary>
        public const string Flac = "flac";

        /// <summary>
        /// Cooker
        /// </summary>
        public const string Cooker = "cook";

        /// <summary>
        /// Encoding that was examined but not recognised, as opposed to Undefined.
        /// </summary>
        public const string Unknown = "unknown";

	}
}
