/*
 * Describes a media file kind by a non-empty extension and whether it has a header; a null or
 * empty extension throws.
 */
using System;

namespace TORBEVIA.Media
{
    public class MediaFileInfo : IMediaFileInfo
    {
        public MediaFileInfo(string extension, bool hashd)
        {
            HasHeader = hashd;
            if (string.IsNullOrEmpty(Extension = extension))
                throw new ArgumentNullException();
        }

        public string Extension { get; private set; }
        public bool HasHeader   { get; private set; }
    }
}
