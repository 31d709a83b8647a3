/*
 * Shows the macros of one matrix controller in a read-only grid sorted by user name, and lets the
 * user add, edit, copy and remove them. Add, edit and copy open a MacrosEdit dialog with the
 * matrix's presets, wired to a name-clash check and to OnTryToSaveMacros. Saves and removals each
 * run through a modal AsyncRequestForm against the macros manager and pass its reply to an
 * IAcyncResult. The form's own result object is wired to OnAcyncResultEvent, which reloads the
 * grid on a SuccessResult. Toolbar buttons and context-menu items share the same click handlers,
 * and their enabled state follows the grid selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using D3API;
using MatrixConfigurator;
using D3API.Common.Generic;
using MatrixTypes;
using RouterManualControl.CommonForms;

namespace RouterManualControl
{
    public class MacrosSettings : Form
    {
        #region Private Members
        /// <summary>
        /// Matrix whose MacrosManager and PresetManager back the grid, the edit dialogs and every
        /// request; set once in the constructor.
        /// </summary>
        private IMatrixControl activeMatrixCtrl = null;

        /// <summary>
        /// Result object handed to removal requests; the constructor subscribes OnAcyncResultEvent
        /// to it so a successful removal refreshes the grid.
        /// </summary>
        private IAcyncResult acyncResult = new AcyncResult();
        #endregion

        #region Designer Members
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.DataGridView MacrosGridView;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddMarcosToolStripButton;
        private System.Windows.Forms.ToolStripButton EditMacrosToolStripButton;
        private System.Windows.Forms.ToolStripButton RemoveMacrosToolStripButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemStateColumn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip MacrosContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton CopyMacrosToolStripButton;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls and disables Edit and Remove until a row is selected. It then fills
        /// the grid from the manager's current items and only then subscribes to result events.
        /// matrix is dereferenced at once, so it must not be null.
        /// </summary>
        public MacrosSettings(UserControl parent, IMatrixControl matrix)
        {
            InitializeComponent();

            this.activeMatrixCtrl = matrix;

            this.EditMacrosToolStripButton.Enabled = false;
            this.RemoveMacrosToolStripButton.Enabled = false;

            this.UpdateMacrosList(this.activeMatrixCtrl.MacrosManager.Items);

            this.acyncResult.OnAcyncResultEvent += new AcyncResultEvent(this.OnAcyncResultEvent);
        }
        #endregion

        #region Private Methods
        private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
        }
        #endregion

        #region Private Set of Actions to Macros
        /// <summary>
        /// Fills the grid with the given items sorted by name
        /// and restores the selected row
        /// </summary>
        /// <param name="customItems">Macros to show</param>
        private void UpdateMacrosList(ThreadSafeList<ICustomItem> customItems)
        {
            // Read before rebinding, because assigning a new DataSource rebuilds the rows and the
            // selection with them.
            int currentSelectedRowIndex = DataGridViewHelper.GetFirstSelectedItem(MacrosGridView);

            List<ICustomItem> usersList = new List<ICustomItem>();
            // Sorting happens on this local list, so the order shown is independent of the
            // manager's collection order.
            usersList.AddRange(customItems.Collections());
            usersList.Sort((ICustomItem item1, ICustomItem item2) =>
            {
                // string.CompareTo compares by the current culture, so "alpha" sorts before "Beta"
                // even though uppercase letters precede lowercase ones in ordinal order.
                return item1.UserName.CompareTo(item2.UserName);
            });

            this.MacrosGridView.DataSource = usersList;
            this.MacrosGridView.Invalidate();

            // A remembered index of 0 is not restored, and neither is -1 (no selection); only rows
            // 1 and up are reselected.
            if (currentSelectedRowIndex > 0)
            {
                DataGridViewHelper.SelectRow(MacrosGridView, currentSelectedRowIndex);
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Edit and Copy need exactly one selected row, while Remove accepts any non-zero
            // count; with three rows selected only Remove is enabled.
            int rowSelected = this.MacrosGridView.SelectedRows.Count;

            bool isRowSelected = rowSelected != 0;


            EditMacrosToolStripButton.Enabled = (rowSelected == 1);
            RemoveMacrosToolStripButton.Enabled = isRowSelected;

            CopyMacrosToolStripButton.Enabled = (rowSelected == 1);

            // Menu items take the button states at this point, before the single-row Removing
            // check below adjusts the Remove button.
            EditToolStripMenuItem.Enabled = EditMacrosToolStripButton.Enabled;
            RemoveToolStripMenuItem.Enabled = RemoveMacrosToolStripButton.Enabled;
            CopyToolStripMenuItem.Enabled = CopyMacrosToolStripButton.Enabled;

            if (rowSelected == 1)
            {
                MacrosItem macrosItem = (MacrosItem)MacrosGridView.SelectedRows[0].DataBoundItem;
                if (macrosItem == null)
                {
                    return;
                }

                // A lone selected macro that is already in the Removing state cannot be removed
                // again from the toolbar.
                RemoveMacrosToolStripButton.Enabled = (macrosItem.State != ItemState.Removing);
            }
        }

        private void AddMarcosToolStripButton_Click(object sender, EventArgs e)
        {
            // The new item gets a fresh GUID string as its Id and the Creating state, which
            // OnTryToSaveMacros maps to a SaveData request.
            MacrosEdit dlg = new MacrosEdit(new MacrosItem() { Id = Guid.NewGuid().ToString(), State = ItemState.Creating }, activeMatrixCtrl.PresetManager.Items);

            dlg.OnCheckMacrosName += new CheckMacrosName(OnMacrosNameExists);
            dlg.OnTryToSaveMacros += new TryToSaveMacros(this.OnTryToSaveMacros);
            // Cancel leaves the grid as it is; any other result reloads it from the manager.
            if (DialogResult.Cancel == dlg.ShowDialog(this))
            {
                return;
            }

            this.UpdateMacrosList(activeMatrixCtrl.MacrosManager.Items);
        }

        private void EditMacrosToolStripButton_Click(object sender, EventArgs e)
        {
            if (MacrosGridView.SelectedRows.Count == 0)
            {
                return;
            }
            MacrosItem macrosItem = (MacrosItem)MacrosGridView.SelectedRows[0].DataBoundItem;
            if (macrosItem == null)
            {
                return;
            }

            // The state is set on the bound item itself so the save path picks SaveData; on Cancel
            // it is reset to None.
            macrosItem.State = ItemState.Updating;

            MacrosEdit dlg = new MacrosEdit(macrosItem, activeMatrixCtrl.PresetManager.Items);
            dlg.OnCheckMacrosName += new CheckMacrosName(OnMacrosNameExists);
            dlg.OnTryToSaveMacros += new TryToSaveMacros(this.OnTryToSaveMacros);
            if (DialogResult.Cancel == dlg.ShowDialog(this))
            {
                macrosItem.State = ItemState.None;
                return;
            }

            this.UpdateMacrosList(activeMatrixCtrl.MacrosManager.Items);
        }

        private void RemoveMacrosToolStripButton_Click(object sender, EventArgs e)
        {
            // Each selected row is cloned and the clone is marked Removing, so the items bound to
            // the grid keep their own state.
            List<ICustomItem> removingMacrosCollection = new List<ICustomItem>();

            foreach (DataGridViewRow row in MacrosGridView.SelectedRows)
            {
                // Rows whose bound item is not a MacrosItem are skipped; if none remain, the
                // method returns before asking.
                MacrosItem presetStateItem = row.DataBoundItem as MacrosItem;
                if (presetStateItem != null)
                {
                    MacrosItem tmp = (MacrosItem)presetStateItem.Clone();
                    tmp.State = ItemState.Removing;

                    removingMacrosCollection.Add(tmp);
                }
            }

            if (removingMacrosCollection.Count == 0)
            {
                return;
            }

            {
                // With one item the prompt names it; with several it uses a general message.
                string msg = (removingMacrosCollection.Count == 1) ?
                        String.Format(Properties.Resources.DeleteMacroQuest, removingMacrosCollection[0].UserName) :
                        Properties.Resources.DeleteMacrosQuest;

                DialogResult dlgRes = MessageBox.Show(msg, Properties.Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (dlgRes == DialogResult.Cancel)
                {
                    return;
                }

                // Removal reports through the form's own acyncResult, whereas saves report through
                // whatever result object the edit dialog passes in.
                this.OnTryToRemoveMacros(this, removingMacrosCollection, this.acyncResult);
            }

        }

        private void CopyMacrosToolStripButton_Click(object sender, EventArgs e)
        {
            if (MacrosGridView.SelectedRows.Count == 0)
            {
                return;
            }
            MacrosItem macrosItem = (MacrosItem)MacrosGridView.SelectedRows[0].DataBoundItem;
            if (macrosItem == null)
            {
                return;
            }

            // The clone gets a new Id, a name suffix and the Creating state, so it is saved as a
            // separate macro; "Scene" becomes "Scene_" followed by the CopyText resource.
            MacrosItem newMacrosItem = (MacrosItem)macrosItem.Clone();

            newMacrosItem.Id = Guid.NewGuid().ToString();
            newMacrosItem.UserName = String.Format("{0}_{1}", newMacrosItem.UserName, Properties.Resources.CopyText);
            newMacrosItem.State = ItemState.Creating;

            MacrosEdit dlg = new MacrosEdit(newMacrosItem, activeMatrixCtrl.PresetManager.Items);
            dlg.OnCheckMacrosName += new CheckMacrosName(OnMacrosNameExists);
            dlg.OnTryToSaveMacros += new TryToSaveMacros(this.OnTryToSaveMacros);
            if (DialogResult.Cancel == dlg.ShowDialog(this))
            {
                return;
            }

            this.UpdateMacrosList(activeMatrixCtrl.MacrosManager.Items);
        }

        private bool OnMacrosNameExists(MacrosItem macrosItem)
        {
            // True only when a different macro (different Id) already has exactly this name.
            // Comparing Ids keeps an edited macro from clashing with its own stored copy. The ==
            // comparison is case-sensitive.
            return (this.activeMatrixCtrl.MacrosManager.Items.Exists((ICustomItem item) => item.UserName == macrosItem.UserName && item.Id != macrosItem.Id));
        }

        private void OnCellFormating(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void OnAcyncResultEvent(object result)
        {
            // Results of other types leave the grid unchanged.
            if (result is SuccessResult)
            {
                this.UpdateMacrosList(this.activeMatrixCtrl.MacrosManager.Items);
            }
        }

        #endregion

        #region Private Async Methods
        private void OnTryToSaveMacros(Form ownerForm, MacrosItem item, IAcyncResult asyncResult)
        {
            AsyncEventType asyncType = AsyncEventType.None;
            // Creating and Updating both become SaveData. Any other state, such as None, leaves
            // asyncType at None, which is still passed on.
            switch (item.State)
            {
                case ItemState.Creating:
                    {
                        asyncType = AsyncEventType.SaveData;
                    }
                    break;

                case ItemState.Updating:
                    {
                        asyncType = AsyncEventType.SaveData;
                    }
                    break;

                case ItemState.Removing:
                    {
                        asyncType = AsyncEventType.RemoveData;
                    }
                    break;
            }

            AsyncRequestForm dlg = new AsyncRequestForm(activeMatrixCtrl.MacrosManager, asyncType, item);

            // The call blocks until the request form closes; only then is its ReplyResult
            // forwarded.
            dlg.ShowDialog(ownerForm);

            asyncResult.ShowResult(dlg.ReplyResult);
        }

        private void OnTryToRemoveMacros(Form ownerForm, List<ICustomItem> items, IAcyncResult asyncResult)
        {
            // All items go in a single request rather than one request per macro.
            AsyncRequestForm dlg = new AsyncRequestForm(this.activeMatrixCtrl.MacrosManager, AsyncEventType.RemoveData, items);

            dlg.ShowDialog(ownerForm);

            asyncResult.ShowResult(dlg.ReplyResult);
        }
        #endregion

        #region Private Events
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Right-click selects the row under the pointer before the context menu opens, so the
            // menu acts on that row. Hits outside the rows give a negative index and are ignored.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hittestInfo = this.MacrosGridView.HitTest(e.X, e.Y);
                if (hittestInfo.RowIndex >= 0 && this.MacrosGridView.Rows.Count > hittestInfo.RowIndex)
                {
                    DataGridViewHelper.SelectRow(MacrosGridView, hittestInfo.RowIndex);
                }
            }
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            // Double-click reuses the Edit handler even when the Edit button is disabled, relying
            // on that handler's own row checks; with several rows selected it edits the first.
            this.EditMacrosToolStripButton_Click(sender, e);
        }
        #endregion

        #region Designer Methods
        /// <summary>
        /// Disposes designer components such as the context menu before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Texts and sizes come from resources. The grid columns bind to the Id,
        /// UserName and State properties, and the close button returns DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacrosSettings));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.MacrosGridView = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemStateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MacrosContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddMarcosToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.EditMacrosToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveMacrosToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.CopyMacrosToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.MacrosGridView)).BeginInit();
            this.MacrosContextMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // MacrosGridView
            // 
            this.MacrosGridView.AllowUserToAddRows = false;
            this.MacrosGridView.AllowUserToDeleteRows = false;
            this.MacrosGridView.AllowUserToResizeColumns = false;
            this.MacrosGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.MacrosGridView, "MacrosGridView");
            this.MacrosGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.MacrosGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.UserName,
            this.ItemStateColumn});
            this.MacrosGridView.ContextMenuStrip = this.MacrosContextMenuStrip;
            this.MacrosGridView.Name = "MacrosGridView";
            this.MacrosGridView.ReadOnly = true;
            this.MacrosGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.MacrosGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnCellFormating);
            this.MacrosGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            this.MacrosGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.MacrosGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // UserName
            // 
            this.UserName.DataPropertyName = "UserName";
            resources.ApplyResources(this.UserName, "UserName");
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            // 
            // ItemStateColumn
            // 
            this.ItemStateColumn.DataPropertyName = "State";
            resources.ApplyResources(this.ItemStateColumn, "ItemStateColumn");
            this.ItemStateColumn.Name = "ItemStateColumn";
            this.ItemStateColumn.ReadOnly = true;
            // 
            // MacrosContextMenuStrip
            // 
            this.MacrosContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripMenuItem,
            this.EditToolStripMenuItem,
            this.CopyToolStripMenuItem,
            this.RemoveToolStripMenuItem});
            this.MacrosContextMenuStrip.Name = "MacrosContextMenuStrip";
            resources.ApplyResources(this.MacrosContextMenuStrip, "MacrosContextMenuStrip");
            // 
            // AddToolStripMenuItem
            // 
            this.AddToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
            this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
            resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
            this.AddToolStripMenuItem.Click += new System.EventHandler(this.AddMarcosToolStripButton_Click);
            // 
            // EditToolStripMenuItem
            // 
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
            this.EditToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditMacrosToolStripButton_Click);
            // 
            // CopyToolStripMenuItem
            // 
            resources.ApplyResources(this.CopyToolStripMenuItem, "CopyToolStripMenuItem");
            this.CopyToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.copy;
            this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            this.CopyToolStripMenuItem.Click += new System.EventHandler(this.CopyMacrosToolStripButton_Click);
            // 
            // RemoveToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            this.RemoveToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveMacrosToolStripButton_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddMarcosToolStripButton,
            this.EditMacrosToolStripButton,
            this.RemoveMacrosToolStripButton,
            this.CopyMacrosToolStripButton,
            this.toolStripSeparator1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddMarcosToolStripButton
            // 
            this.AddMarcosToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddMarcosToolStripButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddMarcosToolStripButton, "AddMarcosToolStripButton");
            this.AddMarcosToolStripButton.Name = "AddMarcosToolStripButton";
            this.AddMarcosToolStripButton.Click += new System.EventHandler(this.AddMarcosToolStripButton_Click);
            // 
            // EditMacrosToolStripButton
            // 
            this.EditMacrosToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditMacrosToolStripButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditMacrosToolStripButton, "EditMacrosToolStripButton");
            this.EditMacrosToolStripButton.Name = "EditMacrosToolStripButton";
            this.EditMacrosToolStripButton.Click += new System.EventHandler(this.EditMacrosToolStripButton_Click);
            // 
            // RemoveMacrosToolStripButton
            // 
            this.RemoveMacrosToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RemoveMacrosToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveMacrosToolStripButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveMacrosToolStripButton, "RemoveMacrosToolStripButton");
            this.RemoveMacrosToolStripButton.Name = "RemoveMacrosToolStripButton";
            this.RemoveMacrosToolStripButton.Click += new System.EventHandler(this.RemoveMacrosToolStripButton_Click);
            // 
            // CopyMacrosToolStripButton
            // 
            this.CopyMacrosToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyMacrosToolStripButton.Image = global::RouterManualControl.Properties.Resources.copy;
            resources.ApplyResources(this.CopyMacrosToolStripButton, "CopyMacrosToolStripButton");
            this.CopyMacrosToolStripButton.Name = "CopyMacrosToolStripButton";
            this.CopyMacrosToolStripButton.Click += new System.EventHandler(this.CopyMacrosToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // MacrosSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.MacrosGridView);
            this.Controls.Add(this.toolStrip1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MacrosSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.MacrosGridView)).EndInit();
            this.MacrosContextMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// Holds an error message for IReplyError. The text is fixed by the constructor and read
    /// through Text; it defaults to an empty string.
    /// </summary>
    public class ReplyError : IReplyError
    {
        private string errorText = string.Empty;
        public ReplyError(string errText)
        {
            errorText = errText;
        }

        public string Text
        {
            get
            {
                return errorText;
            }
        }
    }
}
