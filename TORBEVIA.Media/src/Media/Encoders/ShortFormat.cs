namespace TORBEVIA.Media.Encoders
{
    /// <summary>
    /// The short description of a supported sample format
    /// </summary>
    struct ShortFormat
    {
        public string Encoding;
        public int BitsPerSample;

        public static readonly ShortFormat InvalidValue = new ShortFormat(null, 0);

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="encoding"></param>
        /// <param name="bitsPerSample"></param>
        public ShortFormat(string encoding, int bitsPerSample)
        {
            Encoding = encoding;
            BitsPerSample = bitsPerSample;
        }

        /// <summary>
        /// Check that this format differs from the invalid value
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // A format counts as valid when either field differs from InvalidValue, so a format
            // with a null encoding but nonzero bits still counts as valid.
            return InvalidValue.Encoding != Encoding || InvalidValue.BitsPerSample != BitsPerSample;
        }
    }
}
