/*
 * Two IMediaItem implementations. MediaItemLocal stands for a file picked from disk and known only
 * by its path. MediaItemWithState wraps any item with an edit state and optional categories, and
 * forwards DbItem and Location to the wrapped item.
 */
using System;
using D3Model;
using NDB;

namespace ImagePane.Plugin.Model
{
	internal class MediaItemLocal : IMediaItem
	{
		#region Implementation of IMediaItem

		/// <summary>
		/// Starts with a fresh DbItem and no MediaInfo; only the file path is set.
		/// </summary>
		public MediaItemLocal(string fullFilePath)
		{
			DbItem = new DbItem();
			Location = new FileLocation {LocationPath = fullFilePath};
		}

		public IDbItem DbItem { get; set; }
		public IFileLocation Location { get; set; }
		public IMediaInfo MediaInfo { get; set; }

		#endregion
	}

    #region Implementation of IMediaItem
	public class MediaItemWithState : IMediaItem
	{
		public readonly IMediaItem MediaItem;

		public readonly System.Collections.Generic.List<Solrovan.AttributeValue> Categories;

		public MediaItemWithState(IMediaItem item, MediaItemState state, System.Collections.Generic.List<Solrovan.AttributeValue> categories)
		{
			// A null item throws, because every forwarding member dereferences it.
			if ((MediaItem = item) == null) 
				throw new ArgumentNullException(@"IMediaItem can not be a null");
			State = state;
			// Categories may be null; SaveExternal assigns them to the new element's Category as
			// given.
			Categories = categories;
		}

		public MediaItemWithState(IMediaItem item, MediaItemState state)
			: this(item, state, null)
		{
		}

		public MediaItemWithState(IMediaItem item)
			: this(item, MediaItemState.NotChanged, null)
		{
		}

		public MediaItemState State { get; set; }

		#endregion

		/// <summary>
		/// The setter replaces the wrapped item's DbItem, so the change is seen through both
		/// objects.
		/// </summary>
		public IDbItem DbItem { get { return MediaItem.DbItem; } set { MediaItem.DbItem = value; } }

		public IFileLocation Location { get { return MediaItem.Location; } set { MediaItem.Location = value; } }

		public IMediaInfo MediaInfo { get { return MediaItem.MediaInfo; } }

		public override string ToString()
		{
			// Shows the file name only, for example "cat" for "C:\img\cat.png".
			return System.IO.Path.GetFileNameWithoutExtension(Location.LocationPath);
		}
	}
}
