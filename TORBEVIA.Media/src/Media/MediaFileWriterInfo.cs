/*
 * Describes a file writer by its BaseInfo identity, the file info it writes and the formats it
 * accepts; both of those must be non-null.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    public class MediaFileWriterInfo : BaseInfo, IMediaFileWriterInfo
    {
        public MediaFileWriterInfo(string id, string name, string description, IMediaFileInfo fileInfo, IEnumerable<IMediaFormatInfo> formats)
            : base(id, name, description)
        {
            // Short-circuit: when fileInfo is null, Formats is never assigned before the throw.
            if ((FileInfo = fileInfo) == null || (Formats = formats) == null)
                throw new ArgumentNullException();
        }

        /// <summary>
        /// The short form leaves the name and description empty.
        /// </summary>
        public MediaFileWriterInfo(string id, IMediaFileInfo fileInfo, IEnumerable<IMediaFormatInfo> formats)
            : this(id, string.Empty, string.Empty, fileInfo, formats)
        { }

        public IMediaFileInfo FileInfo { get; private set; } 

        public IEnumerable<IMediaFormatInfo> Formats { get; private set; } 
    }
}
