/*
 * Describes a media decoder as BaseInfo identity plus a required format info and settable lists of
 * supported input and output formats.
 */
using System.Collections.Generic;

namespace TORBEVIA.Media.Info
{
    public class MediaDecoderInfo : BaseInfo, IMediaDecoderInfo
    {
        /// <summary>
        /// Reuses the id as the name, with an empty description.
        /// </summary>
        public MediaDecoderInfo(string id, IMediaFormatInfo formatInfo) : this(id, id, string.Empty, formatInfo)
        {
        }

        public MediaDecoderInfo(string id, string name, string description, IMediaFormatInfo formatInfo) : base(id, name, description)
        {
            // The base constructor validates id first, then a null formatInfo throws; the two
            // format lists are not set here and stay null until assigned.
            if (null == (FormatInfo = formatInfo))
            {
                throw new System.ArgumentNullException();
            }
        }

        #region IMediaDecoderInfo impl
		public IEnumerable<IMediaFormat> SupportedInputMediaFormats { get; set; }
        public IEnumerable<IMediaFormat> SupportedOutputMediaFormats { get; set; }
        public IMediaFormatInfo FormatInfo { get; private set; }
        #endregion // IMediaDecoderInfo impl
	}
}
