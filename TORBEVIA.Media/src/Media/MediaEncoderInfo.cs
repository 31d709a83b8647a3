/*
 * Describes an encoder: the id, name and description go to BaseInfo, and a format info is
 * required. The input and output format lists are settable and start null.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    public class MediaEncoderInfo : BaseInfo, IMediaEncoderInfo
    {
        /// <summary>
        /// The short form uses the id as the name too, with an empty description.
        /// </summary>
        public MediaEncoderInfo(string id, IMediaFormatInfo formatInfo)
            : this(id, id, string.Empty, formatInfo)
        { }

        public MediaEncoderInfo(string id, string name, string description, IMediaFormatInfo formatInfo)
            : base(id, name, description)
        {
            if ((FormatInfo = formatInfo) == null)
                throw new ArgumentNullException();
        }

        public IEnumerable<IMediaFormat> SupportedInputMediaFormats { get; set; }
        public IEnumerable<IMediaFormat> SupportedOutputMediaFormats { get; set; }

        public IMediaFormatInfo FormatInfo { get; private set; }
    }
}
