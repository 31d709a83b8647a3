/*
 * Supplies a single, lazily built database engine for picture links and picture counts. When no
 * ADO.NET connection string is available, it uses a fallback engine that stores nothing. The first
 * read of DbEngine chooses the engine and registers the "picture" link type, and every later read
 * returns that same instance. The fallback answers reads with empty arrays, null, zero or false
 * and ignores writes, so callers see no pictures instead of an error.
 */
using D3Model;
using Solrovan.Sys;
using NDB;
using NDBAPI;
using IMdbEngine = NDBAPI.IMdbEngine;

namespace ImagePane.Plugin.Model
{
	/// <summary>
	/// Owns the process-wide database engine shared by all picture properties.
	/// </summary>
	class ImagePaneModel
	{
		public static readonly string PictureProperty = @"picture";

		public ImagePaneModel()
		{

		}

		/// <summary>
		/// Once assigned, this engine stays in place for the life of the process, even when it is
		/// the fallback.
		/// </summary>
		private static IMdbEngine _dbEngine;
		static object _lockObj = new object();
		public static IMdbEngine DbEngine
		{
			get
			{
				// Double-checked lock so only one engine is created and the link type check runs
				// once.
				if (_dbEngine != null) return _dbEngine;
				lock (_lockObj)
				{
					if (_dbEngine != null) return _dbEngine;

					var connStr = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
					if (string.IsNullOrEmpty(connStr))
					{
						// A null or empty connection string selects the fallback. Its
						// ExistLinkTypeItem returns false, so the link type step below calls its
						// UpdateLinkTypeItems, which does nothing.
						_dbEngine = new BadMdbEngine();
					}
					else
					{
						_dbEngine = new DBEngine { ConnectionString = connStr };
					}

					// Makes sure the "picture" link type exists before any link is written.
					if (!_dbEngine.ExistLinkTypeItem(PictureProperty))
					{
						var newLinkTypeItem = new LinkTypeItem { Str_id = PictureProperty, Name = PictureProperty };
						_dbEngine.UpdateLinkTypeItems(new ILinkTypeItem[] {newLinkTypeItem});
					}
				}
				return _dbEngine;
			}
		}
	}

	internal class BadMdbEngine : IMdbEngine, IMdbLinkTypeOperations
	{
		#region Overrides of IMdbLinkOperations

		public IDbLink[] GetLinkedMediaItems(IDbItem source_item)
		{
			return _linkedMediaItems;
		}

		/// <summary>
		/// Writes are dropped without throwing, so SaveExternal still marks linked entries
		/// NotChanged.
		/// </summary>
		public void UpdateLinkedMediaItems(IDbItem source_item, System.Collections.Generic.IEnumerable<IDbLink> linked_items)
		{
		}

		public void RemoveLinkedMediaItems(IDbItem source_item, System.Collections.Generic.IEnumerable<IDbItem> linked_items)
		{
		}
		#endregion

		#region Implementation of IMdbItemSearch

		public System.Collections.Generic.IEnumerable<IMediaItem> GetRelatedMediaItems(System.Collections.Generic.IEnumerable<IDbItem> source_ids)
		{
			// ImagePanePropertyInfo treats null here as an empty picture list.
			return null;
		}

		public int GetCountRelatedMediaItems(System.Collections.Generic.IEnumerable<IDbItem> source_ids)
		{
			// A zero count shows as an empty cell in the count property.
			return 0;
		}

		public System.Collections.Generic.IEnumerable<IMediaItem> GetMediaItems(int[] ids)
		{
			return _mediaItems;
		}

		#endregion

		#region Implementation of IMdbLinkTypeOperations

		public ILinkTypeItem[] GetLinkTypeItems()
		{
			return _linkTypeItems;
		}

		public bool ExistLinkTypeItem(string str_id)
		{
			return false;
		}

		public uint GetLinkTypeItemID(string str_id)
		{
			return 0;
		}

		public bool UpdateLinkTypeItems(ILinkTypeItem[] linkTypeItems)
		{
			return false;
		}

		public bool RemoveLinkTypeItems(IDbItem[] items)
		{
			return false;
		}
		#endregion

		private IDbLink[] _linkedMediaItems = new IDbLink[0];
		private IMediaItem[] _mediaItems = new IMediaItem[0];
		private ILinkTypeItem[] _linkTypeItems = new ILinkTypeItem[0];
	}
}
