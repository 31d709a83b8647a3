/*
 * Shows a plugin's list of SettingItem entries, held by a DoGPI object, in a detail list, and lets
 * the user add, edit, copy and delete them through a context menu, a double-click, Ins and Del.
 * The host calls SetSite first, which builds the DoGPI and looks up the personal settings node.
 * ProcessConfig then adds items read from config lines, and ConfigFinished appends the items
 * stored under the "SettingItems" node, fills the list and calls Subscribe. DestroyWindow writes
 * the items back before disposing, and Shutdown drops the DoGPI.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solrovan.Plugins.Properties;
using Solrovan.Unisex;
using D3API;

namespace Solrovan.Plugins
{
    public class ValueGPI : UserControl, IBasePlugin, IWindowPlugin, IConfigMember
    {
        IPluginSite PluginSite = null;
        /// <summary>
        /// Stays null when the site does not implement IPluginSitePersist, and then nothing is
        /// loaded or saved.
        /// </summary>
        IValueContainer settingsContainer = null;
        /// <summary>
        /// Found in ConfigFinished, or created by the first save when no such node exists.
        /// </summary>
        IValueContainer settingItemsContainer = null;
        /// <summary>
        /// Set in SetSite and cleared in Shutdown; every member that reads it depends on SetSite
        /// having run first.
        /// </summary>
        DoGPI _do = null;
        private IContainer components = null;
        private ListView lstSettings;
        private ColumnHeader colDescription;
        private ColumnHeader colValueName;
        private ColumnHeader colValueServerAddress;
        private ColumnHeader colSourceAddress;
        private ColumnHeader colDuGPICOMName;
        private ColumnHeader colDuGPIBitNum;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuAdd;
        private ToolStripMenuItem toolStripMenuEdit;
        private ToolStripMenuItem toolStripMenuDel;
        private ColumnHeader colIndID;
        private ColumnHeader colDuGPIBitValue;
        private ToolStripMenuItem toolStripMenuCopy;
        private string LogEventID = "VALUE_GPI";

        public ValueGPI()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Without a settings node this does nothing; otherwise it writes every item into the
		/// SettingItems child and creates that child if needed.
		/// </summary>
		void SaveSettings()
		{
			if(settingsContainer == null)
				return;
			
			if(settingItemsContainer == null)
				settingItemsContainer = settingsContainer.CreateNode("SettingItems", null);
            
			_do.Items.SaveToContainer(settingItemsContainer);
		}

        /// <summary>
        /// Rebuilds every row from _do.Items, so it runs after each change. Each row's Tag keeps
        /// its SettingItem so the menu handlers can map a row back to its item. The row whose
        /// ValueName matches focused_item is scrolled into view, and if names repeat the last match
        /// wins.
        /// </summary>
        void UpdateList(SettingItem focused_item)
        {
			lstSettings.Items.Clear();
			
			if(_do == null || _do.Items == null)
				return;
			
			lstSettings.BeginUpdate();
			
			ListViewItem focused_lvi = null; // demanded item
			
			foreach(SettingItem item in _do.Items)
			{
				// Sub-items follow the column order set in InitializeComponent: address, name,
				// description, source host, COM name, bit number, bit value, ID.
				ListViewItem lvi = lstSettings.Items.Add(item.ValueServerAddress);
                
				lvi.Tag = item;
				
				// Items that came from ProcessConfig are shaded gray.
				if(item.FromVid)
					lvi.BackColor = System.Drawing.Color.LightGray;
                
				lvi.SubItems.Add(item.ValueName);
                lvi.SubItems.Add(item.Description);
                lvi.SubItems.Add(item.SourceHost);

                lvi.SubItems.Add(item.DuGPI_COMName);
                // A bit number of 0 leaves the cell empty, while 3 shows "3".
                lvi.SubItems.Add(item.DuGPIBitNum == 0 ? null : item.DuGPIBitNum.ToString());
                lvi.SubItems.Add((item.DuGPIBitVal ? 1 : 0).ToString());

                lvi.SubItems.Add(item.IndID);
				if(focused_item != null && item.ValueName == focused_item.ValueName)
                    focused_lvi = lvi;
			}
			
			lstSettings.EndUpdate();

            if (focused_lvi != null)
                focused_lvi.EnsureVisible();
		}

        #region IBasePlugin Members

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;

            if (site is IPluginSitePersist)
            {
                IPluginSitePersist psp = (IPluginSitePersist)PluginSite;
                settingsContainer = psp.GetSettingsNode(SettingsScope.PluginPersonal);
            }

            _do = new DoGPI(site.UniqueId, LogEventID);
        }

        public void Shutdown()
        {
            _do.Shutdown();
            _do = null;

            PluginSite = null;
        }

        #endregion

        #region IWindow Members

        public bool CanDestroyWindow()
        {
            return true;
        }

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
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
            this.Invalidate(true);
        }

        public void DestroyWindow()
        {
            // Saving happens before Dispose, while _do still holds the items.
            SaveSettings();
			
            this.Dispose();
        }

        #endregion

        #region IConfigPart Members

		/// <summary>
		/// Only the first entry's prefix is checked, and the second entry is parsed into a new
		/// item. A null array or a line without that prefix returns true, while an empty or
		/// one-entry array, or a parse exception, returns false.
		/// </summary>
		public bool ProcessConfig(string[] strings)
        {
            if (strings == null)
                return true;

            try
            {
                if (strings[0].StartsWith("SettingItem"))
                {
    				SettingItem item = new SettingItem();
    				item.Parse(strings[1]);
                    item.FromVid = true;
    				_do.Add(item);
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
				// The stored items are added to those already added by ProcessConfig.
				_do.Items.AppendFromContainer(settingItemsContainer);
			}

            UpdateList(null);

            // Subscribe runs only after both item sources are loaded.
            _do.Subscribe();
        }

        #endregion
		
		private void toolStripMenuAdd_Click(object sender, EventArgs e)
		{
            EditSettingItem f = new EditSettingItem(_do.Items.Fixed, null);
			
            // Cancel leaves the collection unchanged; any other result adds the dialog's Data.
            if(f.ShowDialog(this) == DialogResult.Cancel)
				return;
			
            SettingItem item = f.Data;
			
            _do.Items.Add(item);
			
            UpdateList(item);
		}
		
		private void toolStripMenuEdit_Click(object sender, EventArgs e)
		{
			if(lstSettings.FocusedItem == null)
				return;
			
            SettingItem item = (SettingItem)lstSettings.FocusedItem.Tag;
			
            EditSettingItem f = new EditSettingItem(_do.Items.Fixed, item);
			
            if(f.ShowDialog(this) == DialogResult.Cancel)
				return;
			
            SettingItem editedItem = f.Data;
            // The original object is replaced by the dialog's result, so the list is rebuilt so
            // that the Tags point at the new item.
            _do.Items.Replace(item, editedItem);
            UpdateList(editedItem);
        }
		
		private void toolStripMenuCopy_Click(object sender, EventArgs e)
		{
			if(lstSettings.FocusedItem == null)
				return;
			
            // The dialog gets the result of Clone, and its Data is added as a new entry while the
            // focused item stays in place.
            SettingItem item = ((SettingItem)lstSettings.FocusedItem.Tag).Clone() as SettingItem;
			
            EditSettingItem f = new EditSettingItem(_do.Items.Fixed, item);
			
            if(f.ShowDialog(this) == DialogResult.Cancel)
				return;
			
            SettingItem editedItem = f.Data;
			
            _do.Items.Add(editedItem);
            UpdateList(editedItem);
		}
		
		private void toolStripMenuDel_Click(object sender, EventArgs e)
		{
			if(lstSettings.SelectedItems.Count == 0)
				return;
			
			if(MessageBox.Show(Resources.msg_DeleteSelectedItems,
					Resources.Question,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			
			// Items leave _do.Items only; the rows stay until UpdateList rebuilds the list.
			foreach(ListViewItem lvi in lstSettings.SelectedItems)
			{
                _do.Items.Remove((SettingItem)lvi.Tag);
			}
			
			UpdateList(null);
		}

        private void lstSettings_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Edit, Copy and Delete follow the IsSelected flag of the latest selection-change
			// event.
			toolStripMenuEdit.Enabled = e.IsSelected;
			toolStripMenuCopy.Enabled = e.IsSelected;
			toolStripMenuDel.Enabled = e.IsSelected;
		}
		
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// When rows exist the menu opens as it stands; on an empty list the three item-based
			// entries are disabled, and Add is never touched.
			if(lstSettings.Items.Count > 0)
				return;
			
			toolStripMenuCopy.Enabled = false;
			toolStripMenuEdit.Enabled = false;
			toolStripMenuDel.Enabled = false;
		}

        private void lstSettings_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyValue == 45) // Ins
			{
                // The key runs the same handler as the menu entry.
                toolStripMenuAdd_Click(sender, new EventArgs());
			}
			
			if(e.KeyValue == 46) // Del
			{
                toolStripMenuDel_Click(sender, new EventArgs());
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns the context menu, so disposing it also frees the menu.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double-click is wired to the Edit handler; texts and layout come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueGPI));
            this.lstSettings = new System.Windows.Forms.ListView();
            this.colValueServerAddress = new System.Windows.Forms.ColumnHeader();
            this.colValueName = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.colSourceAddress = new System.Windows.Forms.ColumnHeader();
            this.colDuGPICOMName = new System.Windows.Forms.ColumnHeader();
            this.colDuGPIBitNum = new System.Windows.Forms.ColumnHeader();
            this.colDuGPIBitValue = new System.Windows.Forms.ColumnHeader();
            this.colIndID = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuDel = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstSettings
            // 
            this.lstSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colValueServerAddress,
            this.colValueName,
            this.colDescription,
            this.colSourceAddress,
            this.colDuGPICOMName,
            this.colDuGPIBitNum,
            this.colDuGPIBitValue,
            this.colIndID});
            this.lstSettings.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.lstSettings, "lstSettings");
            this.lstSettings.FullRowSelect = true;
            this.lstSettings.GridLines = true;
            this.lstSettings.HideSelection = false;
            this.lstSettings.Name = "lstSettings";
            this.lstSettings.ShowItemToolTips = true;
            this.lstSettings.UseCompatibleStateImageBehavior = false;
            this.lstSettings.View = System.Windows.Forms.View.Details;
            this.lstSettings.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstSettings_ItemSelectionChanged);
            this.lstSettings.DoubleClick += new System.EventHandler(this.toolStripMenuEdit_Click);
            this.lstSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstSettings_KeyDown);
            // 
            // colValueServerAddress
            // 
            resources.ApplyResources(this.colValueServerAddress, "colValueServerAddress");
            // 
            // colValueName
            // 
            resources.ApplyResources(this.colValueName, "colValueName");
            // 
            // colDescription
            // 
            resources.ApplyResources(this.colDescription, "colDescription");
            // 
            // colSourceAddress
            // 
            resources.ApplyResources(this.colSourceAddress, "colSourceAddress");
            // 
            // colDuGPICOMName
            // 
            resources.ApplyResources(this.colDuGPICOMName, "colDuGPICOMName");
            // 
            // colDuGPIBitNum
            // 
            resources.ApplyResources(this.colDuGPIBitNum, "colDuGPIBitNum");
            // 
            // colDuGPIBitValue
            // 
            resources.ApplyResources(this.colDuGPIBitValue, "colDuGPIBitValue");
            // 
            // colIndID
            // 
            resources.ApplyResources(this.colIndID, "colIndID");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuAdd,
            this.toolStripMenuEdit,
            this.toolStripMenuCopy,
            this.toolStripMenuDel});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // toolStripMenuAdd
            // 
            this.toolStripMenuAdd.Name = "toolStripMenuAdd";
            resources.ApplyResources(this.toolStripMenuAdd, "toolStripMenuAdd");
            this.toolStripMenuAdd.Click += new System.EventHandler(this.toolStripMenuAdd_Click);
            // 
            // toolStripMenuEdit
            // 
            resources.ApplyResources(this.toolStripMenuEdit, "toolStripMenuEdit");
            this.toolStripMenuEdit.Name = "toolStripMenuEdit";
            this.toolStripMenuEdit.Click += new System.EventHandler(this.toolStripMenuEdit_Click);
            // 
            // toolStripMenuCopy
            // 
            resources.ApplyResources(this.toolStripMenuCopy, "toolStripMenuCopy");
            this.toolStripMenuCopy.Name = "toolStripMenuCopy";
            this.toolStripMenuCopy.Click += new System.EventHandler(this.toolStripMenuCopy_Click);
            // 
            // toolStripMenuDel
            // 
            resources.ApplyResources(this.toolStripMenuDel, "toolStripMenuDel");
            this.toolStripMenuDel.Name = "toolStripMenuDel";
            this.toolStripMenuDel.Click += new System.EventHandler(this.toolStripMenuDel_Click);
            // 
            // ValueGPI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstSettings);
            this.Name = "ValueGPI";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
