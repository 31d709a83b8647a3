/*
 * A WinForms user control works as a plugin that keeps a list of setting items inside a
 * DoValueXMLWriter, shows them in a list view and lets the user add, edit, copy and delete them.
 * SetSite must run first, because it stores the site, connects to the event manager and creates
 * _do, which every later step uses. ProcessConfig then adds items from configuration lines, and
 * ConfigFinished appends items from the persisted "SettingItems" node and fills the list. Incoming
 * events whose type starts with SET_VALUE go to _do, and DestroyWindow writes the items back
 * before disposing the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Events;
using Solrovan.Helpers;
using Solrovan.Plugins.Properties;
using NetHelpers.Localized;
using Solrovan.Unisex;

namespace Solrovan.Plugins
{
	[LocalizedCategory(@"txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources))]
	[ResourceImage(@"ValueXmlWriterIcon", typeof(Solrovan.Plugins.Properties.Resources))]
	[LocalizedHelpURI(@"url_ValueXmlWriterHelp", typeof(Solrovan.Plugins.Properties.Resources))]
	[LocalizedDescription(@"txt_ValueXmlWriter_desc", typeof(Solrovan.Plugins.Properties.Resources))]
	[LocalizedDisplayName(@"txt_ValueXmlWriter", typeof(Solrovan.Plugins.Properties.Resources))]
	public partial class ValueXMLWriter : UserControl, IBasePlugin, IWindowPlugin, IConfigMember, IEventEndPoint
	{
		/// <summary>
		/// Set only after CreateChildWnd succeeds; until then UpdateList returns at once, so items
		/// loaded earlier appear only on a later UpdateList call.
		/// </summary>
		bool inWindow = false;
		IPluginSite PluginSite = null;
		IEventServerConnection EventSubscription = null;

		/// <summary>
		/// Stays null when the site is not an IPluginSitePersist; SaveSettings and ConfigFinished
		/// then skip persistence.
		/// </summary>
		IValueContainer settingsContainer = null;
		IValueContainer settingItemsContainer = null;

		DoValueXMLWriter _do;

		#region IBasePlugin
		public void SetSite(IPluginSite site)
		{
			PluginSite = site;

			if (PluginSite is IPluginSitePersist)
			{
				IPluginSitePersist persistent = (IPluginSitePersist)PluginSite;

				settingsContainer = persistent.GetSettingsNode(SettingsScope.PluginShared);
			}

			EventSubscription = EventManager.Connect(this, site.UniqueId);

			// EventEndPointName reads PluginSite.UniqueId, so PluginSite must already be assigned
			// when this runs.
			_do = new DoValueXMLWriter(EventEndPointName, EventSubscription);
		}

		public void Shutdown()
		{
			EventSubscription.Disconnect();
			EventSubscription = null;

			PluginSite = null;
		}

		#endregion

		#region IWindow
		public bool CanDestroyWindow()
		{
			return true;
		}

		public bool CreateChildWnd(object parent_window)
		{
			try
			{
				CreateControl();
				inWindow = true;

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
			Location = new Point(x, y);
			Size = new Size(cx, cy);
			Invalidate(true);
		}

		public void DestroyWindow()
		{
			// Saving comes before Dispose so the current item list is persisted when the window is
			// torn down.
			SaveSettings();
			Dispose();
		}
		#endregion

		void SaveSettings()
		{
			if (settingsContainer == null)
			{
				return;
			}

			// Reuses the node found by ConfigFinished; a new node is created only when none was
			// found.
			if (settingItemsContainer == null)
			{
				settingItemsContainer = settingsContainer.CreateNode("SettingItems");
			}

			_do.Items.SaveToContainer(settingItemsContainer);
		}

		#region IConfigPart
		/// <summary>
		/// A null array is accepted as true. Only entries whose first string starts with
		/// "SettingItem" are used, and their second string is parsed. An array with fewer than two
		/// entries throws inside the try, so the method returns false.
		/// </summary>
		public bool ProcessConfig(string[] strings)
		{
			if (strings == null)
			{
				return true;
			}

			try
			{
				if (strings[0].StartsWith("SettingItem"))
				{
					SettingItem newItem = new SettingItem();
					newItem.Parse(strings[1]);
					// Marks the item as coming from configuration; UpdateList paints such rows
					// light gray.
					newItem.FromVid = true;
					_do.Add(newItem);
				}
			}
			catch
			{
				return false;
			}

			return true;

		}
		public void ConfigFinished()
		{
			if (settingsContainer != null)
			{
				settingItemsContainer = settingsContainer.FindNode("SettingItems");
				_do.Items.AppendFromContainer(settingItemsContainer);
			}

			UpdateList(null);
		}
		#endregion

		/// <summary>
		/// Rebuilds every row from _do.Items. The focused item is matched by ValueName, so with
		/// duplicate names the last match is scrolled into view; it is only made visible, not
		/// selected.
		/// </summary>
		void UpdateList(SettingItem focused_item)
		{
			if (!inWindow)
			{
				return;
			}

			lstSettings.Items.Clear();

			if (_do == null || _do.Items == null)
			{
				return;
			}

			lstSettings.BeginUpdate();
			ListViewItem newFocusedItem = null;

			foreach (SettingItem item in _do.Items)
			{
				ListViewItem newItem = lstSettings.Items.Add(item.ValueName);
				newItem.Tag = item;
				if (item.FromVid)
				{
					newItem.BackColor = Color.LightGray;
				}
				
				newItem.SubItems.Add(item.FileName);
				newItem.SubItems.Add(item.Codepage);
				newItem.SubItems.Add(item.ExecuteApp);
				newItem.SubItems.Add(item.Arguments);
				newItem.SubItems.Add(item.WorkPath);
				newItem.SubItems.Add(getWaitOptionName(item.WaitOption));
				newItem.SubItems.Add(item.ValueServerAddress);

				if (focused_item != null && item.ValueName == focused_item.ValueName)
				{
					newFocusedItem = newItem;
				}
			}
			lstSettings.EndUpdate();

			if (newFocusedItem != null)
			{
				newFocusedItem.EnsureVisible();
			}
		}

		/// <summary>
		/// Maps 0 to no wait and -1 to wait indefinitely, and formats a positive count, such as 5,
		/// into msg_WaitOptionFormat; any other negative, such as -2, yields an empty string.
		/// </summary>
		string getWaitOptionName(int value)
		{
			if (value == 0)
			{
				return Resources.msg_WaitOptionNotWait;
			}
			if (value == -1)
			{
				return Resources.msg_WaitOptionWaitIndefinitely;
			}
			if (value > 0)
			{
				return string.Format(Resources.msg_WaitOptionFormat, value);
			}

			return string.Empty;
		}

		#region handlers
		#region IEventEndPoint Members
		public string EventEndPointName
		{
			get
			{
				return PluginSite.UniqueId;
			}
		}

		public bool OnAcceptEvent(IEvent evt)
		{
			return true;
		}

		public IEvent OnEvent(IEvent incoming)
		{
			// Prefix match, so any type beginning with SET_VALUE goes to _do; no reply event is
			// ever returned.
			if (incoming.Type.StartsWith("SET_VALUE"))
			{
				_do.EventSetValue(incoming);
			}

			return null;
		}
		#endregion
		#endregion
		#region handlers
		private void toolStripMenuAdd_Click(object sender, EventArgs e)
		{
			// A null item opens the dialog for a new entry; Fixed is passed through to the dialog.
			EditSettingItem dlg = new EditSettingItem(_do.Items.Fixed, null);
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
			{
				return;
			}

			SettingItem savedItem = dlg.Data;

			_do.Items.Add(savedItem);
			UpdateList(savedItem);
		}

		private void toolStripMenuEdit_Click(object sender, EventArgs e)
		{
			if (lstSettings.FocusedItem == null)
			{
				return;
			}

			SettingItem itemTobeEdited = (SettingItem)lstSettings.FocusedItem.Tag;

			EditSettingItem dlg = new EditSettingItem(_do.Items.Fixed, itemTobeEdited);
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
			{
				return;
			}

			SettingItem editedItem = dlg.Data;

			// The Tag object of the focused row is swapped for the instance the dialog returns.
			_do.Items.Replace(itemTobeEdited, editedItem);
			UpdateList(editedItem);
		}

		private void toolStripMenuCopy_Click(object sender, EventArgs e)
		{
			if (lstSettings.FocusedItem == null)
			{
				return;
			}

			// Cloning keeps dialog changes off the original row's item; the result is added as a
			// separate entry.
			SettingItem itemTobeCopied = ((SettingItem)lstSettings.FocusedItem.Tag).Clone() as SettingItem;

			EditSettingItem dlg = new EditSettingItem(_do.Items.Fixed, itemTobeCopied);

			if (dlg.ShowDialog(this) == DialogResult.Cancel)
			{
				return;
			}

			SettingItem copiedItem = dlg.Data;

			_do.Items.Add(copiedItem);
			UpdateList(copiedItem);
		}

		private void toolStripMenuDel_Click(object sender, EventArgs e)
		{
			if (lstSettings.SelectedItems.Count == 0)
			{
				return;
			}

			
			if (MessageBox.Show(Resources.msg_DeleteSelectedItems, Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// Each selected row's Tag object is removed from _do.Items before the list is rebuilt
			// once.
			foreach (ListViewItem item in lstSettings.SelectedItems)
			{
				_do.Items.Remove(((SettingItem)item.Tag));
			}
			UpdateList(null);
		}

		private void lstSettings_KeyDown(object sender, KeyEventArgs e)
		{
			// Insert and Delete reuse the menu handlers, including the delete confirmation.
			if (e.KeyValue == (Int32)Keys.Insert)
			{
				toolStripMenuAdd_Click(sender, new System.EventArgs());
			}
			if (e.KeyValue == (Int32)Keys.Delete)
			{
				toolStripMenuDel_Click(sender, new System.EventArgs());
			}
		}

		private void lstSettings_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Enabled state follows the most recent selection change reported by this event.
			toolStripMenuEdit.Enabled = e.IsSelected;
			toolStripMenuCopy.Enabled = e.IsSelected;
			toolStripMenuDel.Enabled = e.IsSelected;
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// With rows present, the state set by the selection handler is kept; with an empty
			// list, the item-specific entries are disabled and Add stays available.
			if (lstSettings.Items.Count > 0)
			{
				return;
			}
			else
			{
				toolStripMenuCopy.Enabled = false;
				toolStripMenuEdit.Enabled = false;
				toolStripMenuDel.Enabled = false;
			}
		}
		#endregion

		#region constructors
		public ValueXMLWriter()
        {
            InitializeComponent();
        }
		#endregion
	}

}
