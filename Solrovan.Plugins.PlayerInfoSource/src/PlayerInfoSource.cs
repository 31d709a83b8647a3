/*
 * Holds setting items made of a value name, schedule, player address and value-server address, and
 * shows them in a list view that a host drives through the plugin interfaces. The host needs
 * SetSite first, then ProcessConfig for each config line, which parses items flagged FromVid.
 * ConfigFinished then appends items saved in the persistent container, starts the domain object
 * and fills the list. Add, edit, copy and delete go through EditSettingItem and the domain
 * object's item collection, after which UpdateList rebuilds the whole view. DestroyWindow saves
 * the items back to the container before disposing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using D3API.Common;
using D3API.Generic;
using Solrovan.Unisex;

namespace Solrovan.Plugins
{
    /// <summary>
    /// <see cref="D3API.Generic.ISettingItem"/> の実装
    /// </summary>
    public class SettingItem : ISettingItem
    {
        /// <summary>
        /// Falls back to the fixed name "ValueServer" when no value-server address is set;
        /// otherwise the event address comes from the module ID parsed from that address.
        /// </summary>
        public string GetValueServerEventAddress()
        {
            if ( string.IsNullOrEmpty( this.valueServerAddress ) )
            {
                return "ValueServer";
            }
            
            return this.ValueServerAddressMID.EventAddress;
        }

        /// <summary>
        /// 設定値名（ISettingItem メンバー）
        /// </summary>
        public string ValueName { get; set; }

        // プレイヤー監視先
        public SolrovanModuleId PlayerAddressMID = new SolrovanModuleId();
        private string playerAddress;
        /// <summary>
        /// プレイヤー監視先（ISettingItem メンバー、this.PlayerAddressMID のモジュール ID 文字列）
        /// </summary>
        public string PlayerAddress 
        {
            get
            {
                return this.playerAddress;
            }

            set
            {
                // Skipping an unchanged value keeps the existing module ID object instead of
                // rebuilding it.
                if (this.playerAddress == value) return;

                this.playerAddress = value;
                // An empty or null address maps to a default module ID, so the setter never leaves
                // PlayerAddressMID null.
                if (string.IsNullOrEmpty(this.playerAddress))
                {
                    this.PlayerAddressMID = new SolrovanModuleId();
                }
                else
                {
                    this.PlayerAddressMID = new SolrovanModuleId(this.playerAddress);
                }
            }
        }

        private string schedule;
        /// <summary>
        /// 定期スケジュール（ISettingItem メンバー）
        /// </summary>
        public string Schedule 
        {
            get
            {
                return this.schedule;
            }

            set
            {
                if (this.schedule == value) return;

                this.schedule = value;
            }
        }

        // バリューサーバーの Address
        public SolrovanModuleId ValueServerAddressMID = new SolrovanModuleId();
        private string valueServerAddress;
        /// <summary>
        /// バリューサーバーのアドレス（ISettingItem メンバー、this.ValueServerAddressMID のモジュール ID 文字列）
        /// </summary>
        public string ValueServerAddress 
        {
            get
            {
                return this.valueServerAddress;
            }

            set
            {
                // Same rule as PlayerAddress: an unchanged value keeps the module ID, and an empty
                // one resets it to the default, which makes GetValueServerEventAddress fall back.
                if (this.valueServerAddress == value) return;

                this.valueServerAddress = value;
                if (string.IsNullOrEmpty(this.valueServerAddress))
                {
                    this.ValueServerAddressMID = new SolrovanModuleId();
                }
                else
                {
                    this.ValueServerAddressMID = new SolrovanModuleId(this.valueServerAddress);
                }
            }
        }

        /// <summary>
        /// vid から由来の設定時は true にセット（ISettingItem メンバー）
        /// </summary>
        public bool FromVid { get; set; }

        /// <summary>
        /// "$(ValueName);$(PlayerAddress);$(Schedule);$(ValueServerAddress)" 形式の文字列取得
        /// </summary>
        public override string ToString()
        {
            // Null fields format as empty text, so an item with only name A and schedule S gives
            // "A;;S;", which Parse turns back into nulls.
            return string.Format("{0};{1};{2};{3}", this.ValueName, this.PlayerAddress, this.Schedule, this.ValueServerAddress);
        }

        /// <summary>
        /// $(ValueName);$(PlayerAddress);$(Schedule);$(ValueServerAddress) 形式の文字列（this.ToString の結果等）
        /// の解析
        /// </summary>
        public void Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            try
            {
                // Fields are split on ';' alone, so a field containing ';' would shift the later
                // fields; parts past the fourth are ignored.
                var s = value.Split(new[]{';'});
                // 要素数は 4 だが、足りない場合は足りない要素を null で埋める
                if (s.Length < 4)
                {
                    // For example "A;P" splits into two parts and is padded to four, which leaves
                    // Schedule and ValueServerAddress null.
                    Array.Resize(ref s, 4);
                }
                
                this.ValueName          = string.IsNullOrEmpty(s[0]) ? null : s[0];
                this.PlayerAddress      = string.IsNullOrEmpty(s[1]) ? null : s[1];
                this.Schedule           = string.IsNullOrEmpty(s[2]) ? null : s[2];
                this.ValueServerAddress = string.IsNullOrEmpty(s[3]) ? null : s[3];
            }
            catch
            {
                // 解析中の例外は無視する
            }
        }

        /// <summary>
        /// ディープコピー
        /// </summary>
        public ISettingItem Clone()
        {
            // Copies the four strings through the property setters, so the module IDs are rebuilt
            // from them. FromVid is not copied, and the clone starts with false.
            return new SettingItem
            {
                ValueName = this.ValueName,
                PlayerAddress = this.PlayerAddress,
                Schedule = this.Schedule,
                ValueServerAddress = this.ValueServerAddress
            };
        }
    }

    /// <summary>
    /// プレイヤーの再生情報取得 (ビューコントローラーの UI)
    /// </summary>
    public class PlayerInfoSource : UserControl, IBasePlugin, IWindowPlugin, IConfigMember
    {
        // サイトへの参照
        private IPluginSite PluginSite;

        // 設定値コンテナと、設定値一覧のコンテナ
        private IValueContainer settingsContainer, settingItemsContainer;

        // ドメインオブジェクト
        private DoPlayerInfoSource _do;

        // ログ ID
        private string LogEventID = "PLAYER_INFO_SOURCE";
        
        public PlayerInfoSource()
        {
            InitializeComponent();
        }

        #region IBasePlugin 実装

        public void SetSite(IPluginSite site)
        {
            // settingsContainer stays null when the site offers no persistence, which turns
            // SaveSettings and the container read in ConfigFinished into no-ops.
            this.PluginSite = site;
            if (this.PluginSite is IPluginSitePersist)
            {
                var siteWithPersist = (IPluginSitePersist)this.PluginSite;
                this.settingsContainer = siteWithPersist.GetSettingsNode(SettingsScope.PluginPersonal);
            }
            
            // The domain object is created here, so every other member that uses _do needs SetSite
            // to have run first.
            this._do = new DoPlayerInfoSource(site.UniqueId, this.LogEventID, this);
        }

        public void Shutdown()
        {
            // After this, UpdateList returns early because _do is null.
            this._do.Shutdown();
            this._do = null;
            this.PluginSite = null;
        }

        #endregion


        #region IWindowPlugin 実装

        public bool CanDestroyWindow()
        {
            return true;
        }

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                // The handle is created before parenting; an exception from either step is
                // reported to the host as false.
                this.CreateControl();

                // 親ウインドウが指定された場合には親子関係を作る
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
            this.Location = new Point(x, y);
            this.Size = new Size(cx, cy);

            // Passing true repaints the child controls too, not only this control.
            this.Invalidate(true);
        }

        public void DestroyWindow()
        {
            // Settings are written before Dispose tears the control down.
            this.SaveSettings();
            this.Dispose();
        }

        #endregion

        /// <summary>
        /// 現在の設定を設定値コンテナに保存
        /// </summary>
        private void SaveSettings()
        {
            if (this.settingsContainer == null)
            {
                return;
            }

            if(this.settingItemsContainer == null)
            {
                // The "SettingItems" node is created on the first save and reused on later ones.
                this.settingItemsContainer = this.settingsContainer.CreateNode("SettingItems", null);
            }

            this._do.Items.SaveToContainer(this.settingItemsContainer);
        }

        #region IConfigMember 実装

        /// <summary>
        /// A null line is accepted. strings[0] is the key and strings[1] the serialized item. A
        /// line with a SettingItem key but no second element throws and returns false, and keys not
        /// starting with "SettingItem" are ignored.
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
                    var item = new SettingItem();
                    item.Parse(strings[1]);
                    // The flag marks the item as coming from configuration; UpdateList shows such
                    // items with a grey background, and Data keeps the flag through edits.
                    item.FromVid = true;
                    this._do.Add(item);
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
            if (this.settingsContainer != null)
            {
                // Items from the config lines are already in the domain object, so persisted items
                // are appended after them.
                var items = this.settingsContainer.FindNode("SettingItems");
                this._do.Items.AppendFromContainer(items);
            }

            // Starting happens only after both sources are loaded, and the list is filled last
            // with no item to scroll to.
            this._do.Start();
            this.UpdateList(null);
        }

        #endregion

        /// <summary>
        /// 設定値の一覧を更新表示する
        /// </summary>
        /// <param name="focused_item">最後に編集された設定値</param>
        private void UpdateList(SettingItem focused_item)
        {
            // はじめは何もない状態にする
            this.lstSettings.Items.Clear();

            // 設定値のリストがない場合は終了
            if (this._do == null || this._do.Items == null)
            {
                return;
            }

            // ビュー更新開始宣言
            this.lstSettings.BeginUpdate();

            // The item to scroll to is matched by value name, not by reference, because the
            // dialog's Data returns new instances; if several items share that name, the last one
            // wins.
            ListViewItem focused = null;
            foreach (var item in this._do.Items)
            {
                var li = this.lstSettings.Items.Add(item.ValueName);
                // Tag carries the item so the edit, copy and delete handlers can get back to it.
                li.Tag = item;

                if (item.FromVid)
                {
                    li.BackColor = Color.LightGray;
                }

                // Sub-items follow the column order: schedule, player address, value-server
                // address.
                li.SubItems.Add(item.Schedule);
                li.SubItems.Add(item.PlayerAddress);
                li.SubItems.Add(item.ValueServerAddress);

                // 更新前に最後に編集されていた設定値だったら
                if (focused_item != null && item.ValueName == focused_item.ValueName)
                {
                    focused = li;
                }
            }

            // ビュー更新完了
            this.lstSettings.EndUpdate();

            // 最後に編集された設定値があった場合は、
            // その設定値リストが見えるところまでスクロールする
            if (focused != null)
            {
                // This only scrolls; the selection is not changed.
                focused.EnsureVisible();
            }
        }

        private void lstSettings_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The event fires per item, so the last event of a selection change decides the state;
            // Add stays enabled throughout.
            this.tlsEdit.Enabled = e.IsSelected;
            this.tlsDel.Enabled = e.IsSelected;
            this.toolStripMenuCopy.Enabled = e.IsSelected;
            this.toolStripMenuEdit.Enabled = e.IsSelected;
            this.toolStripMenuDel.Enabled = e.IsSelected;
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // With items present, the menu keeps the state set by the selection handler; only an
            // empty list forces copy, edit and delete off.
            if (this.lstSettings.Items.Count > 0)
            {
                return;
            }
            this.toolStripMenuCopy.Enabled = false;
            this.toolStripMenuEdit.Enabled = false;
            this.toolStripMenuDel.Enabled = false;
        }

        #region ビューコントローラーの UI 部品のイベントハンドラ

        private void tlsAdd_Click(object sender, EventArgs e)
        {
            // 新規設定値入力ダイアログ表示
            var edit_dlg = new EditSettingItem(this._do.Items.Fixed, null);

            // キャンセル時は抜ける
            if (edit_dlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // 入力された値を保存
            var data = edit_dlg.Data;
            // The dialog has already checked this data against Fixed, the array it was given, for
            // a missing name or schedule and for a duplicate name.
            this._do.Items.Add(data);
            this.UpdateList(data);
        }

        private void tlsEdit_Click(object sender, EventArgs e)
        {
            // FocusedItem, not the selection, picks the item, and this handler also runs on a
            // double click on the list.
            if (this.lstSettings.FocusedItem == null)
            {
                return;
            }

            // 選択された設定値を設定値の編集ダイアログに渡す
            var orgSource = (SettingItem)this.lstSettings.FocusedItem.Tag;
            var edit_dlg = new EditSettingItem(this._do.Items.Fixed, orgSource);

            // キャンセル時は抜ける
            if (edit_dlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            var data = edit_dlg.Data;
            // Data is a new instance, so the original object from Tag is what identifies the entry
            // passed to Replace.
            this._do.Items.Replace(orgSource, data);
            this.UpdateList(data);
        }

        private void toolStripMenuCopy_Click(object sender, EventArgs e)
        {
            if (this.lstSettings.FocusedItem == null)
            {
                return;
            }

            // Cloning keeps the dialog's Source outside the array, so the copy must get a
            // different value name to pass the duplicate check, and its FromVid starts false.
            var newSource = ((SettingItem)this.lstSettings.FocusedItem.Tag).Clone() as SettingItem;
            var edit_dlg = new EditSettingItem(this._do.Items.Fixed, newSource);

            // キャンセル時は抜ける
            if (edit_dlg.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            var data = edit_dlg.Data;
            this._do.Items.Add(data);
            this.UpdateList(data);
        }

        private void tlsDel_Click(object sender, EventArgs e)
        {
            // 何も選択されていないときは抜ける
            if (this.lstSettings.SelectedItems.Count == 0)
            {
                return;
            }

            // 確認をメッセージボックスで行い、「いいえ」だったら抜ける
            if (MessageBox.Show(Properties.Resources.msg_DeleteSelectedItems,
                Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.No)
            {
                return;
            }

            // 選択された設定値一括削除
            foreach( ListViewItem li in this.lstSettings.SelectedItems )
            {
                // Removing from the domain collection rather than the list view keeps
                // SelectedItems unchanged during the loop; the view is rebuilt afterwards.
                this._do.Items.Remove((SettingItem)li.Tag);
            }

            // 設定値一覧の表示を更新
            this.UpdateList(null);
        }

        private void lstSettings_KeyDown(object sender, KeyEventArgs e)
        {
            // Insert で新規追加
            if (e.KeyValue == 45)
            {
                // Both handlers ignore sender and args, so the key handler can call them directly.
                this.tlsAdd_Click(sender, new EventArgs());
            }

            // Delete で削除
            if(e.KeyValue == 46)
            {
                this.tlsDel_Click(sender, new EventArgs());
            }
        }
        #endregion

        #region Windows フォーム デザイナで生成されたコード

        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        // 基本部分のコード　変更禁止

        private IContainer components;
        private ListView lstSettings;
        private ColumnHeader colHValueName;
        private ColumnHeader colHSchedule;
        private ColumnHeader colHPlayerAddress;
        private ColumnHeader colHValueServerAddress;
        private ToolStrip toolStrip;
        private ToolStripButton tlsAdd;
        private ToolStripButton tlsEdit;
        private ToolStripButton tlsDel;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuAdd;
        private ToolStripMenuItem toolStripMenuEdit;
        private ToolStripMenuItem toolStripMenuDel;
        private ToolStripMenuItem toolStripMenuCopy;

        /// <summary>
        /// Besides layout, this wires the handlers: the context menu items reuse the toolbar
        /// handlers, a double click on the list edits, and the context menu's Opening event adjusts
        /// its items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerInfoSource));
            this.lstSettings = new System.Windows.Forms.ListView();
            this.colHValueName = new System.Windows.Forms.ColumnHeader();
            this.colHSchedule = new System.Windows.Forms.ColumnHeader();
            this.colHPlayerAddress = new System.Windows.Forms.ColumnHeader();
            this.colHValueServerAddress = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tlsAdd = new System.Windows.Forms.ToolStripButton();
            this.tlsEdit = new System.Windows.Forms.ToolStripButton();
            this.tlsDel = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstSettings
            // 
            resources.ApplyResources(this.lstSettings, "lstSettings");
            this.lstSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHValueName,
            this.colHSchedule,
            this.colHPlayerAddress,
            this.colHValueServerAddress});
            this.lstSettings.ContextMenuStrip = this.contextMenuStrip;
            this.lstSettings.FullRowSelect = true;
            this.lstSettings.GridLines = true;
            this.lstSettings.HideSelection = false;
            this.lstSettings.Name = "lstSettings";
            this.lstSettings.ShowItemToolTips = true;
            this.lstSettings.UseCompatibleStateImageBehavior = false;
            this.lstSettings.View = System.Windows.Forms.View.Details;
            this.lstSettings.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstSettings_ItemSelectionChanged);
            this.lstSettings.DoubleClick += new System.EventHandler(this.tlsEdit_Click);
            this.lstSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstSettings_KeyDown);
            // 
            // colHValueName
            // 
            resources.ApplyResources(this.colHValueName, "colHValueName");
            // 
            // colHSchedule
            // 
            resources.ApplyResources(this.colHSchedule, "colHSchedule");
            // 
            // colHPlayerAddress
            // 
            resources.ApplyResources(this.colHPlayerAddress, "colHPlayerAddress");
            // 
            // colHValueServerAddress
            // 
            resources.ApplyResources(this.colHValueServerAddress, "colHValueServerAddress");
            // 
            // contextMenuStrip
            // 
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuAdd,
            this.toolStripMenuEdit,
            this.toolStripMenuCopy,
            this.toolStripMenuDel});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // toolStripMenuAdd
            // 
            resources.ApplyResources(this.toolStripMenuAdd, "toolStripMenuAdd");
            this.toolStripMenuAdd.Name = "toolStripMenuAdd";
            this.toolStripMenuAdd.Click += new System.EventHandler(this.tlsAdd_Click);
            // 
            // toolStripMenuEdit
            // 
            resources.ApplyResources(this.toolStripMenuEdit, "toolStripMenuEdit");
            this.toolStripMenuEdit.Name = "toolStripMenuEdit";
            this.toolStripMenuEdit.Click += new System.EventHandler(this.tlsEdit_Click);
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
            this.toolStripMenuDel.Click += new System.EventHandler(this.tlsDel_Click);
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsAdd,
            this.tlsEdit,
            this.tlsDel});
            this.toolStrip.Name = "toolStrip";
            // 
            // tlsAdd
            // 
            resources.ApplyResources(this.tlsAdd, "tlsAdd");
            this.tlsAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsAdd.Name = "tlsAdd";
            this.tlsAdd.Click += new System.EventHandler(this.tlsAdd_Click);
            // 
            // tlsEdit
            // 
            resources.ApplyResources(this.tlsEdit, "tlsEdit");
            this.tlsEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsEdit.Name = "tlsEdit";
            this.tlsEdit.Click += new System.EventHandler(this.tlsEdit_Click);
            // 
            // tlsDel
            // 
            resources.ApplyResources(this.tlsDel, "tlsDel");
            this.tlsDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsDel.Name = "tlsDel";
            this.tlsDel.Click += new System.EventHandler(this.tlsDel_Click);
            // 
            // PlayerInfoSource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstSettings);
            this.Controls.Add(this.toolStrip);
            this.Name = "PlayerInfoSource";
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
