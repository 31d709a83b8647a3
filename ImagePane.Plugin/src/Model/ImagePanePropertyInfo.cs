/*
 * Holds the editable list of images related to a media element, together with the owner's database
 * item and media type. The pane edits this list, and the save plugin writes its changes back. The
 * media constructor loads the related items and wraps each as NotChanged, while the list
 * constructor takes a caller's collection.
 */
using D3API.Common.Helpers;
using Solrovan;
using Solrovan.ExtProperty;
using Solrovan.Helpers;
using ImagePane.Plugin.Helper;
using ImagePane.Plugin.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using NDB;
using Solrovan.Sys;
using D3Model;

namespace ImagePane.Plugin.Model
{
	class ImagePanePropertyInfo : IExtPropertyInfo
	{
		#region Public members
		public const string UIDProperty = "ImagePanePropertyInfo";
		public readonly IDbItem CurrentDbItem;

		///<summary>
		/// Тип владельца
		///</summary>
		public readonly MediaType MediaType;
		/// <summary>
		/// Null for EmptyItem and for elements that are not database items; ToString checks for
		/// this.
		/// </summary>
		public readonly IList<MediaItemWithState> Items;
		#endregion

		#region Constructor
		private ImagePanePropertyInfo() { }

		public ImagePanePropertyInfo(IMediaElem media)
		{
			// For an element that is not a database item, CurrentDbItem and Items stay null and
			// MediaType keeps its default.
			if(!MediaElemHelper.IsDbItem(media)) return;

			MediaType = media.Type;
			CurrentDbItem = new DbItem(media.DbId);

			IEnumerable<IMediaItem> mediaItems = null;
			try
			{
				mediaItems = ImagePaneModel.DbEngine.GetRelatedMediaItems(new IDbItem[] { CurrentDbItem });
			}
			catch (Exception ex)
			{
				var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
				DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, UIDProperty, exceptionOutput, EVT_LOG_TYPE.DL_ERROR);
			}
			// A failed query and an empty result both give an empty list the pane can add to.
			if (mediaItems != null && mediaItems.Any())
			{
				Items = new List<MediaItemWithState>(mediaItems.Select(o=> new MediaItemWithState(o)));
			}
			else
			{
				Items = new List<MediaItemWithState>();
			}
		}

		public ImagePanePropertyInfo(IList<MediaItemWithState> collection, MediaType mediaType, IDbItem currentDbItem)
		{
			MediaType = mediaType;
			CurrentDbItem = currentDbItem;
			// Kept by reference, so changes made through the caller's list show up here.
			Items = collection;
		}
		#endregion //Constructor

		private string _userName = Resources.RelatedImages;

		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		/// <summary>
		/// IUnique.UID
		/// </summary>
		public string UID => UIDProperty;


		public override string ToString()
		{
		    var result = string.Empty;
            if (Items != null && Items.Any())
            {
                // Joins full paths, for example "dir\a.png, dir\b.png" for two items.
                result = string.Join(@", ", Items.Select(o=>o.Location.LocationPath));
            }
            return result;
        }

        public static readonly ImagePanePropertyInfo EmptyItem = new ImagePanePropertyInfo();
	}
}
