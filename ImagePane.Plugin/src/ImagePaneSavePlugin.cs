/*
 * Exposes two extended properties on media elements, the list of related images and their count,
 * and writes edits to that list back to the database. GetProperty builds each property on first
 * request and caches it in the element's DynamicData, so later reads and the save step see the
 * same object the pane edits. SaveInternal drops the cached count so it is recomputed.
 * SaveExternal applies deletions, inserts new files as media elements, then rewrites the ordered
 * link list. Item states decide each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.ExtProperty;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Helpers;
using ImagePane.Plugin.Helper;
using ImagePane.Plugin.Model;
using ImagePane.Plugin.Properties;
using NDB;
using D3API.Common.Helpers;

namespace ImagePane.Plugin
{
	[Extender("MediaElemFields")]
	[DependsFrom(typeof(ImagePanePlugin))]
	public class ImagePaneSavePlugin : BasePlugin, IExtPropertyProvider
	{
		const string _saveExternal = "SaveExternal";

		public ImagePaneSavePlugin()
		{
			DebugLog.Register(ImagePanePlugin.ImagePaneProperty, Resources.ComponentTitle, true);
		}

		#region IExtPropertyProvider implementation

		private IEnumerable<IExtPropertyInfo> _properties;

		/// <summary>
		/// Holds the EmptyItem descriptors, which supply UID and name only; the array is built
		/// once.
		/// </summary>
		public IEnumerable<IExtPropertyInfo> Properties => _properties ?? (_properties = new IExtPropertyInfo[]
		{
			ImagePanePropertyInfo.EmptyItem, ImagePaneCountPropertyInfo.EmptyItem,
		});

		public object GetProperty(object target, IExtPropertyInfo prop_info)
		{
			IExtPropertyInfo currentProperty = null;
			// Returns null for a target that is not a media element or a missing descriptor.
			if (!MediaElemHelper.TryValidateMediaItem(target, out var media) || prop_info == null)
				return currentProperty;
			// A cached instance wins, so the database is queried once per element until the cache
			// is cleared.
			if ((currentProperty = media.DynamicData.GetProperty(prop_info.UID) as IExtPropertyInfo) != null)
				return currentProperty;

			if (prop_info.UID == ImagePaneCountPropertyInfo.UIDProperty)
			{
				currentProperty = new ImagePaneCountPropertyInfo(media);
			}
			else if (prop_info.UID == ImagePanePropertyInfo.UIDProperty)
			{
				currentProperty = new ImagePanePropertyInfo(media);
			}

			// An unknown UID caches null and returns it; because null counts as a cache miss, the
			// next call checks again.
			media.DynamicData.SetProperty(prop_info.UID, currentProperty);
			return currentProperty;
		}

		/// <summary>
		/// Stores the value as given, with no type check, replacing any cached property.
		/// </summary>
		public void SetProperty(object target, IExtPropertyInfo prop_info, object value)
		{
			if (MediaElemHelper.TryValidateMediaItem(target, out var media) && prop_info != null)
			{
				media.DynamicData.SetProperty(prop_info.UID, value);
			}
		}

		public void Load(object target)
		{
		}

		#endregion // IExtPropertyProvider implementation

		#region Other

		/// <summary>
		/// True only when the target is a media element whose cached list has at least one item not
		/// in NotChanged; elements whose list was never built or never edited are skipped by
		/// SaveExternal.
		/// </summary>
		private bool TryValidateMediaItem(object target, out IMediaElem mediaTarget, out ImagePanePropertyInfo propertyInfo)
		{
			var isValid = MediaElemHelper.TryValidateMediaItem(target, out mediaTarget);
			if (isValid)
			{
				propertyInfo = mediaTarget.DynamicData.GetProperty(ImagePanePropertyInfo.UIDProperty) as ImagePanePropertyInfo;
				isValid = propertyInfo != null && propertyInfo.Items.Any(o => o.State != MediaItemState.NotChanged);
			}
			else
			{
				propertyInfo = null;
			}

			return isValid;
		}

		#endregion // Other

		#region Save

		public void SaveInternal(object target, ISerializeOptions opt)
		{
			if (MediaElemHelper.TryValidateMediaItem(target, out IMediaElem media))
			{
				// Dropping the cached count makes the next GetProperty rebuild it from the
				// database, so it reflects the links just saved.
				media.DynamicData.SetProperty(ImagePaneCountPropertyInfo.UIDProperty, null);
			}
		}

		public void SaveExternal(object target)
		{
			if (!TryValidateMediaItem(target, out var media, out var propertyInfo))
				return;

			// ToList takes a snapshot, because these items are removed from the same list below.
			var deletedItems = propertyInfo.Items.Where(o => o.State == MediaItemState.Deleted).ToList();
			if (deletedItems.Any())
			{
				try
				{
					ImagePaneModel.DbEngine.RemoveLinkedMediaItems(propertyInfo.CurrentDbItem, deletedItems.Select(o => o.DbItem));
				}
				catch (Exception ex)
				{
					var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
					DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, _saveExternal, exceptionOutput,
						EVT_LOG_TYPE.DL_ERROR);
				}

				// Deleted items leave the list even when the database call failed; the failure is
				// only logged.
				deletedItems.ForEach(o => propertyInfo.Items.Remove(o));
			}

			// Inserted items become Updated. Those with DbIdentity 0 are first stored as new media
			// elements built from their file, with the owner's MediaType and the item's
			// categories.
			foreach (var item in propertyInfo.Items.Where(o => o.State == MediaItemState.Inserted))
			{
				item.State = MediaItemState.Updated;
				if (item.DbItem.DbIdentity == 0)
				{
					IMediaElem imageElem = null;
					try
					{
						imageElem = MdbEngine.CreateMediaElemFromFile(item.Location.LocationPath);
						imageElem.Type = propertyInfo.MediaType;
						imageElem.Category = item.Categories;

						imageElem = MdbEngine.MdbInsert(imageElem);
					}
					catch (Exception ex)
					{
						var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
						DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, _saveExternal, $"{ImagePanePlugin.ImagePaneProperty}: {exceptionOutput}",
							EVT_LOG_TYPE.DL_ERROR);
						item.State = MediaItemState.Faulted;
					}

					// Covers both an exception and a null result; Faulted items are left out of
					// the link list below.
					if (imageElem == null)
					{
						var msg = $"{ImagePanePlugin.ImagePaneProperty}: IMediaElem can not be a null";
						DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, _saveExternal, msg, EVT_LOG_TYPE.DL_ERROR);
						item.State = MediaItemState.Faulted;
					}
					else
					{
						// Writes through the wrapper into the wrapped item's DbItem.
						item.DbItem.DbIdentity = imageElem.DbId;
					}
				}
			}

			var linkedItems = propertyInfo.Items.Where(o => o.State != MediaItemState.Faulted).ToList();
			// Links are rewritten only when some non-faulted item is Updated, such as those
			// promoted above; a deletion alone ends here.
			if (!linkedItems.Any(o => o.State == MediaItemState.Updated))
				return;

			var len = linkedItems.Count;
			var links = new DbLink[len];
			for (var index = 0; index < len; index++)
			{
				// The link order is the list position; for example, three items get indices 0, 1
				// and 2 under PictureProperty, so the pane's order becomes the stored order.
				links[index] = new DbLink(linkedItems[index].DbItem.DbIdentity, ImagePaneModel.PictureProperty, index);
			}

			try
			{
				ImagePaneModel.DbEngine.UpdateLinkedMediaItems(propertyInfo.CurrentDbItem, links);
				// States reset to NotChanged only on success; on failure they stay Updated, so a
				// later save tries again.
				linkedItems.ForEach(o => o.State = MediaItemState.NotChanged);
			}
			catch (Exception ex)
			{
				var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
				DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, _saveExternal, exceptionOutput, EVT_LOG_TYPE.DL_ERROR);
			}
		}
		#endregion
	}
}
