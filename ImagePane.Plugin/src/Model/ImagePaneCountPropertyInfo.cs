/*
 * Holds the number of images linked to a media element, queried from the database when the object
 * is built, and shows it as text. The save plugin creates and caches it on demand, and EmptyItem
 * serves as its descriptor.
 */
using D3API.Common.Helpers;
using Solrovan;
using Solrovan.ExtProperty;
using Solrovan.Helpers;
using ImagePane.Plugin.Helper;
using ImagePane.Plugin.Properties;
using System;
using NDB;
using Solrovan.Sys;
using D3Model;

namespace ImagePane.Plugin.Model
{
	class ImagePaneCountPropertyInfo : IExtPropertyInfo
	{
		#region Public members
		public const string UIDProperty = "ImagePaneCountPropertyInfo";

		/// <summary>
		/// Stays 0 for elements not stored in the database and when the query fails.
		/// </summary>
		public int Count;
		#endregion

		#region Constructor
		private ImagePaneCountPropertyInfo() { }

		public ImagePaneCountPropertyInfo(IMediaElem media)
		{
			SetCount(media);
		}
		#endregion //Constructor

		#region Implementation

		public void SetCount(IMediaElem mediaElem)
		{
			// Reset first, so a failed query leaves zero rather than an old count.
			Count = 0;
			if (!MediaElemHelper.IsDbItem(mediaElem)) return;

			// Wraps the query in a duration log under the Performance tag.
			using (DebugLog.LogDuration(ImagePanePlugin.ImagePaneProperty, @"Performance", @"GetCountRelatedMediaItems", EVT_LOG_TYPE.DL_TEXT, TimeSpan.Zero)) {
				var item = new DbItem(mediaElem.DbId);
				try {
					Count = ImagePaneModel.DbEngine.GetCountRelatedMediaItems(new IDbItem[] { item });
				}
				catch (Exception ex) {
					var exceptionOutput = ExceptionToStringExpander.GetExpandedException(ex);
					DebugLog.DoDbgLog(ImagePanePlugin.ImagePaneProperty, "ImagePaneCountPropertyInfo.SetCount", exceptionOutput, EVT_LOG_TYPE.DL_ERROR);
				}
			}
		}

		#endregion //Implementation

		private string _userName = Resources.ImagesCount;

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
			// A zero count shows as blank text rather than "0".
			return Count != 0 ? Count.ToString() : string.Empty;
		}

		/// <summary>
		/// Descriptor listed by the save plugin's Properties; its Count is 0.
		/// </summary>
		public static readonly ImagePaneCountPropertyInfo EmptyItem = new ImagePaneCountPropertyInfo();
	}
}
