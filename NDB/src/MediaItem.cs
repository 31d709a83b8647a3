/*
 * Pairs a row id with a file path. Both constructors create DbItem and Location, so the engine can
 * fill them in place. The internal constructor casts the int id to uint. MediaInfo returns null in
 * every case.
 */
using System;

using D3Model;


namespace NDB
{
    [Serializable]
    public class MediaItem : IMediaItem
    {
        public MediaItem()
        {
            DbItem = new DbItem();
            Location = new FileLocation();
        }

        internal MediaItem(int dbId, string fullFilePath)
        {
            DbItem = new DbItem((uint)dbId);
            Location = new FileLocation(fullFilePath);
        }

        #region Implementation of IMediaItem

        public IDbItem DbItem
        {
            get;
            set;
        }

        public IFileLocation Location
        {
            get;
            set;
        }

        public IMediaInfo MediaInfo
        {
            get { return null; }
        }

        #endregion

    }
}
