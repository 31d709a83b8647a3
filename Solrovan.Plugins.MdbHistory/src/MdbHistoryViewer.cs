/*
 * Shows one list view row per insertion or deletion lookup for a history item, read from
 * PH_HISTORY, PH and ATTRIB_VALS through Connection, which the caller must set and open first.
 * Each load method hands its SQL and a row handler to loadHistoryPH. That method binds the key to
 * @VPH_ID, lets the handler fold every returned row into one PhHistoryItem, and appends the item
 * with the struct kept in the row's Tag. CopySelectedToClipboard later reads those Tags back as
 * semicolon-separated text, and SetSite clears the list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;

using Solrovan.Sys;
using Solrovan.Unisex;

namespace Solrovan.Plugins
{
	public partial class MdbHistoryViewer : UserControl, IPropertyWnd
	{
		/// <summary>
		/// Values are cast straight from the PH.Type column; a number outside this range casts
		/// without error, and PHTypeToString gives an empty string for it, as for Unknown.
		/// </summary>
		public enum PHType : int
		{
			Unknown = 0,
			Commercials = 1,
			Jingles = 2,
			Music = 3,
			Broadcasts = 4,
			News = 5
		}

		private struct PhHistoryItem
		{

			/// <summary>
			/// Defaults to false and is set only when a header row was read; loadHistoryPH adds no
			/// row while it stays false.
			/// </summary>
			public bool NotEmpty;
			public string Operation;
			public int PH_ID;
			public PHType PH_Type;
			public string ID_Number;

			public string PH_Name;
			public string UserName;
			public string HostName;
			public DateTime ModifyDate;

			public List<string> Categories;

			internal string GetCategoriesString()
			{
				if ((Categories == null) || (Categories.Count == 0))
				{
					return string.Empty;
				}

				StringBuilder Res = new StringBuilder(Categories.Count);
				foreach (string cat in Categories)
				{
					// A comma precedes each entry once text exists, so ["Pop", "Rock"] yields
					// "Pop,Rock"; a null entry appends nothing but still gets its comma.
					if (Res.Length > 0)
					{
						Res.Append(',');
					}
					Res.Append(cat);
				}

				return Res.ToString();
			}

			internal string ToCSV()
			{
				// Field order matches the list view columns, and ModifyDate uses the current
				// culture's default date format.
				return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8}", ModifyDate, UserName, HostName, Operation, this.PH_ID, this.PHTypeToString(), PH_Name, GetCategoriesString(), ID_Number);
			}

			public string PHTypeToString()
			{
				switch (this.PH_Type)
				{
					case PHType.Commercials:
						return Properties.Resource.Str_PHType_Commercials;
					case PHType.Jingles:
						return Properties.Resource.Str_PHType_Jingles;
					case PHType.Music:
						return Properties.Resource.Str_PHType_Music;
					case PHType.Broadcasts:
						return Properties.Resource.Str_PHType_Broadcasts;
					case PHType.News:
						return Properties.Resource.Str_PHType_News;
					default:
						break;
				}

				return string.Empty;
			}
		}

		private IPluginSite PluginSite;
		/// <summary>
		/// Must hold an open connection before either load method runs; this control does not open,
		/// close or dispose it.
		/// </summary>
		public SqlConnection Connection;

		public MdbHistoryViewer()
		{
			this.InitializeComponent();
		}

		#region IBasePlugin
		public void SetSite(IPluginSite site)
		{
			this.PluginSite = site;

			lstPHHistory.Items.Clear();
		}

		public void Shutdown()
		{
			this.PluginSite = null;
		}
		#endregion

		#region IWindowPlugin interface implementation.

		public bool CreateChildWnd(object parent_window)
		{
			try
			{
				// The handle is created before reparenting; an exception from either step is
				// swallowed and reported as false.
				this.CreateControl();
				WindowRelator.SetParent(this, parent_window);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		public void SetWindowPosSize(int x, int y, int cx, int cy)
		{
			this.Location = new System.Drawing.Point(x, y);
			this.Size = new System.Drawing.Size(cx, cy);
		}

		/// <summary>
		/// Makes the calling plugin free window's resources.
		/// </summary>
		public void DestroyWindow()
		{
			this.Dispose();
		}

		#endregion IWindowPlugin interface implementation.

		public bool LoadHistoryByDeletedPH(int PH_ID)
		{
			// Anchors on the item's PH_HISTORY rows named 'Deleted' and takes every history row
			// for the same item logged from five seconds before up to that moment, keeping rows
			// with no attribute or attribute 1. For a deletion at 12:00:05, rows from 12:00:00 to
			// 12:00:05 are returned, ordered by category name.
			string sql = @"SELECT C.UserName, C.HostName, C.ModifyDate, C.Name AS HOName, C.PHName, C.PHType, C.ID_Number, D.Name As CategoryName, D.attr_id FROM 
  (SELECT A.*, B.Name AS PHName, B.Type AS PHType, B.ID_Number  
    FROM PH_HISTORY A INNER JOIN 
      (SELECT PH_HISTORY.ID, PH_HISTORY.ModifyDate, PH_HISTORY.PH_ID, PH.Name, PH.Type, PH.ID_Number
          FROM PH_HISTORY INNER JOIN PH 
             ON PH_HISTORY.PH_ID = PH.id WHERE PH_HISTORY.PH_ID = @VPH_ID AND PH_HISTORY.Name LIKE 'Deleted') B
      ON A.PH_ID = B.PH_ID WHERE A.ModifyDate <= B.ModifyDate AND DATEADD(second, 5, A.ModifyDate) >= B.ModifyDate) C 
  LEFT JOIN ATTRIB_VALS D ON C.AttrVal_ID = D.ID WHERE (D.attr_id = 1 OR D.attr_id IS NULL) ORDER BY CategoryName;";

			return this.loadHistoryPH(PH_ID, sql, this.getHPItem_Deleted);
		}

		private PhHistoryItem getHPItem_Deleted(SqlDataReader reader)
		{
			PhHistoryItem Item = new PhHistoryItem();
			// Every row is consumed: a row whose history name starts with "Deleted" fills the
			// header, with the last such row winning, and any other row with attr_id 1 adds its
			// category in query order.
			while (reader.Read())
			{
				object[] Values = new object[9];
				reader.GetValues(Values);

				int attr_id = (Values[8] is DBNull) ? 0 : (int)Values[8];

				var huid = (Values[3] is DBNull) ? null : (string)Values[3];
				if ((huid != null) && huid.StartsWith("Deleted"))
				{
					Item.UserName = (Values[0] is DBNull) ? null : (string)Values[0];
					Item.HostName = (Values[1] is DBNull) ? null : (string)Values[1];
					Item.ModifyDate = (Values[2] is DBNull) ? DateTime.MinValue : (DateTime)Values[2];
					Item.PH_Name = (Values[4] is DBNull) ? null : (string)Values[4];
					Item.PH_Type = (PHType)((Values[5] is DBNull) ? 0 : (int)Values[5]);
					Item.ID_Number = (Values[6] is DBNull) ? null : (string)Values[6];
					Item.Operation = Properties.Resource.OperationDelete;

					Item.NotEmpty = true;
				}
				else if (attr_id == 1)
				{
					if (Item.Categories == null)
					{
						 Item.Categories = new List<string>();
					}
					Item.Categories.Add((Values[7] is DBNull)? null : (string)Values[7]);
				}
			}

			return Item;
		}

		public bool LoadHistoryByInsertedPH(int PH_ID)
		{
			// Same shape as the deletion query, but anchored on rows named 'Type' with OP_Code 2,
			// and it looks forward from the anchor time to five seconds after it.
			string sql = @"SELECT C.UserName, C.HostName, C.ModifyDate, C.Name AS HOName, C.PHName, C.PHType, C.ID_Number, D.Name As CategoryName, D.attr_id FROM 
  (SELECT A.*, B.Name AS PHName, B.Type AS PHType, B.ID_Number   
    FROM PH_HISTORY A INNER JOIN 
      (SELECT PH_HISTORY.ID, PH_HISTORY.ModifyDate, PH_HISTORY.PH_ID, PH.Name, PH.Type, PH.ID_Number FROM PH_HISTORY INNER JOIN PH 
           ON PH_HISTORY.PH_ID = PH.id WHERE PH_HISTORY.PH_ID = @VPH_ID AND PH_HISTORY.Name LIKE 'Type' AND PH_HISTORY.OP_Code = 2) B
      ON A.PH_ID = B.PH_ID WHERE A.ModifyDate >= B.ModifyDate AND A.ModifyDate <= (DATEADD(second, 5, B.ModifyDate))) C 
   LEFT JOIN ATTRIB_VALS D ON C.AttrVal_ID = D.ID WHERE (D.attr_id = 1 OR D.attr_id IS NULL) ORDER BY CategoryName;";

			return this.loadHistoryPH(PH_ID, sql, this.getHPItem_Inserted);
		}

		private PhHistoryItem getHPItem_Inserted(SqlDataReader reader)
		{
			PhHistoryItem Item = new PhHistoryItem();
			while (reader.Read())
			{
				object[] Values = new object[9];
				reader.GetValues(Values);

				int attr_id = (Values[8] is DBNull) ? 0 : (int)Values[8];

				var huid = (Values[3] is DBNull) ? null : (string)Values[3];
				// Here the header comes from a row whose history name starts with "Name";
				// categories are gathered as for deletions.
				if ((huid != null) && huid.StartsWith("Name"))
				{
					Item.UserName = (Values[0] is DBNull) ? null : (string)Values[0];
					Item.HostName = (Values[1] is DBNull) ? null : (string)Values[1];
					Item.ModifyDate = (Values[2] is DBNull) ? DateTime.MinValue : (DateTime)Values[2];
					Item.PH_Name = (Values[4] is DBNull) ? null : (string)Values[4];
					Item.PH_Type = (PHType)((Values[5] is DBNull) ? 0 : (int)Values[5]);
					Item.ID_Number = (Values[6] is DBNull) ? null : (string)Values[6];
					Item.Operation = Properties.Resource.OperationInsert;
					Item.NotEmpty = true;
				}
				else if (attr_id == 1)
				{
					if (Item.Categories == null)
					{
						Item.Categories = new List<string>();
					}
					Item.Categories.Add((Values[7] is DBNull) ? null : (string)Values[7]);
				}
			}

			return Item;
		}

		public string PageId
		{
			get
			{
				// The host's identifier is used once SetSite has run, and a fixed name otherwise;
				// log entries are filed under this value.
				if (this.PluginSite != null)
				{
					return this.PluginSite.UniqueId;
				}
				return "MdbHistoryViewer";
			}
		}

		public string PageName
		{
			get { return Properties.Resource.PageName; }
		}

		public bool GuiToObject(object object_to_edit)
		{
			throw new NotImplementedException();
		}

		public void ObjectToGui(object object_to_edit)
		{
			throw new NotImplementedException();
		}

		public bool ValidateObject(object object_to_edit)
		{
			throw new NotImplementedException();
		}

		public bool CanDestroyWindow()
		{
			return true;
		}

		public void CopySelectedToClipboard()
		{
			StringBuilder txt = new StringBuilder();
			// With nothing selected every row is exported; the Tag cast holds because
			// loadHistoryPH is the only code here that adds rows.
			ICollection selectedItems = (this.lstPHHistory.SelectedItems.Count > 0)? (ICollection)this.lstPHHistory.SelectedItems : this.lstPHHistory.Items;

			foreach (ListViewItem item in selectedItems)
			{
				PhHistoryItem phHistoryItem = (PhHistoryItem)(item.Tag);
				txt.AppendLine(phHistoryItem.ToCSV());
			}

			// An empty list yields no text, and the clipboard is then left unchanged.
			if (txt.Length > 0)
			{
				Clipboard.SetText(txt.ToString());
			}
		}

		private delegate PhHistoryItem GetHPItemHandler(SqlDataReader reader);

		private bool loadHistoryPH(int PH_ID, string sql, GetHPItemHandler get_phitem_method)
		{
			if (get_phitem_method == null)
			{
				return false;
			}

			try
			{
				using (var cmd = new SqlCommand(sql, this.Connection))
				{
					cmd.Parameters.Add(new SqlParameter("VPH_ID", PH_ID));
					using (var reader = cmd.ExecuteReader())
					{
						var PhItem = get_phitem_method(reader);

						// No header row means nothing was found: false is returned and no row is
						// added, although the reader was fully read.
						if (!PhItem.NotEmpty)
						{
							return false;
						}

						// The queries do not return the key, so it is filled in from the argument
						// before display and CSV export.
						PhItem.PH_ID = PH_ID;

						// Cells follow the designer's column order: date, user, computer,
						// operation, ID, type, name, categories, ID number.
						var lvi = this.lstPHHistory.Items.Add(PhItem.ModifyDate.ToString());
						lvi.SubItems.Add(PhItem.UserName);
						lvi.SubItems.Add(PhItem.HostName);
						lvi.SubItems.Add(PhItem.Operation);
						lvi.SubItems.Add(PhItem.PH_ID.ToString());
						lvi.SubItems.Add(PhItem.PHTypeToString());
						lvi.SubItems.Add(PhItem.PH_Name);
						lvi.SubItems.Add(PhItem.GetCategoriesString());
						lvi.SubItems.Add(PhItem.ID_Number);

						lvi.Tag = PhItem;
					}
				}

				this.AutoColumnSize();
				return true;
			}
			catch (Exception ex)
			{
				// Query and reader errors, including a Connection that is unset or closed, are
				// logged under PageId and reported as false.
				DebugLog.DoDbgLog("MAIN", this.PageId, ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
				return false;
			}
		}

		private void AutoColumnSize()
		{
			foreach (ColumnHeader ch in this.lstPHHistory.Columns)
			{
				ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			}
		}
	}

}
