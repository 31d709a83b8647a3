/*
 * Decoder description that stores the input formats a decoder accepts and returns them, in the
 * order added, through SupportedInputMediaFormats.
 */
using System;
using System.Collections.Generic;
using NetHelpers;
using TORBEVIA;

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 649
namespace TORBEVIA.Media
{
    // Only used in factory class
    public class MediaDecoderInfoFfmpeg : BaseInfo, IMediaDecoderInfo
    {
        private List<IMediaFormat> _SupportedMediaFormats;

        public MediaDecoderInfoFfmpeg(String id, String name, String desc) : base(id, name, desc) {
            _SupportedMediaFormats = new List<IMediaFormat>();
        }

        public void AddMediaFormat(IMediaFormat ext) {
            // No checks are made, so duplicates and null entries are kept as given.
            _SupportedMediaFormats.Add(ext);
        }

        public virtual IEnumerable<IMediaFormat> SupportedInputMediaFormats {
            get {
                // Returns the live list, so later AddMediaFormat calls show up to existing
                // readers.
                return _SupportedMediaFormats;
            }
        }
    }
}

#pragma warning restore 169
#pragma warning restore 414
#pragma warning restore 649
