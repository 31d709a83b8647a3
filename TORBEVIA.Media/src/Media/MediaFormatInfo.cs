/*
 * Pairs a media format type with a non-empty encoding string; a null or empty encoding throws
 * before the type is set.
 */
using System;

namespace TORBEVIA.Media
{
    public class MediaFormatInfo : IMediaFormatInfo
    {
        public MediaFormatInfo(EMediaFormatType formatType, string encoding)
        {
            if (string.IsNullOrEmpty(Encoding = encoding))
                throw new ArgumentNullException();

            FormatType = formatType;
        }

        public EMediaFormatType FormatType { get; private set; }
        public string   Encoding   { get; private set; }
    }
}
