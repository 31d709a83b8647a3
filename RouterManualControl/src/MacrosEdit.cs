/*
 * Modal editor for one macro: it lets the user rename a MacrosItem and choose which presets it
 * holds, then hands the result to a subscriber to save. The constructor keeps Clone results of
 * every available preset and of the macro's own presets, syncs the macro's copies against the full
 * list by Id, and binds them to the grid. Add, Edit and Delete change only macrosPresetItems and
 * rebind the grid; the MacrosItem itself is changed only in ApplyBtn_Click. Saving is
 * asynchronous: ApplyBtn_Click passes asyncResult to OnTryToSaveMacros, and the form closes with
 * OK only when that object later reports a SuccessResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using D3API.Common.Generic;
using DataGridViewSelectedRow = System.Windows.Forms.DataGridViewRow;

namespace RouterManualControl
{
    /// <summary>
    /// Обработчик события - запрос на проверку имени макрос настроек
    /// </summary>
    public delegate bool CheckMacrosName(MacrosItem item);

    public class MacrosEdit : Form
    {
        /// <summary>
        /// The macro being edited; the constructor reads it, and ApplyBtn_Click writes the name and
        /// preset list back into this same instance.
        /// </summary>
        private MacrosItem macrosItem = null;
        /// <summary>
        /// Every preset offered for selection, as Clone results; instances picked in the dialogs
        /// come from this list, so the macro list and this list can hold the same objects.
        /// </summary>
        private List<ICustomItem> allPresetItems = new List<ICustomItem>();
        /// <summary>
        /// Working preset list for the macro, shown in the grid; it reaches macrosItem only on
        /// apply.
        /// </summary>
        private List<PresetItem> macrosPresetItems = new List<PresetItem>();

        /// <summary>
        /// Completion channel handed to the save subscriber; its event is subscribed in the
        /// constructor and decides whether the form closes.
        /// </summary>
        private IAcyncResult asyncResult = new AcyncResult();

        /// <summary>
        /// Обработчик события - запрос на проверку имени макрос настроек
        /// </summary>
        public event CheckMacrosName OnCheckMacrosName;

        /// <summary>
        /// Обработчик события - запрос на сохранение макроса
        /// </summary>
        public event TryToSaveMacros OnTryToSaveMacros;

        /// <summary>
        /// Форма редактирования макроса
        /// </summary>
        public MacrosEdit(MacrosItem item, ThreadSafeList<ICustomItem> presetItems)
        {
            InitializeComponent();

            // Nothing is selected yet, so edit and delete start disabled; OnSelectionChanged
            // updates them on each selection change.
            EditToolStripButton.Enabled = false;
            DeleteToolStripButton.Enabled = false;

            macrosItem = item;

            // Копируем список пресетов
            foreach (ICustomItem item2 in presetItems)
            {
                PresetItem presetItem = item2 as PresetItem;
                allPresetItems.Add((ICustomItem)presetItem.Clone());
            }

            foreach (PresetItem item2 in item.Presets)
            {
                macrosPresetItems.Add((PresetItem)item2.Clone());
            }

            // Синхронизируем значения в полях макроса
            SyncPresets(macrosPresetItems, allPresetItems);


            MacrosNameEditBox.Text = macrosItem.UserName;

            // Binding happens after the lists are filled and synced, so the grid shows the synced
            // values.
            UpdatePresetList(macrosPresetItems);

            asyncResult.OnAcyncResultEvent += OnAcyncResultEvent;
        }

        /// <summary>
        /// For each macro preset, finds the preset with the same Id in allPresets and calls
        /// SyncItem with it; presets with no match are left as they are. Example: macro presets
        /// with Ids 3 and 9 against a full list holding only 3 sync just the item with Id 3.
        /// </summary>
        private void SyncPresets(List<PresetItem> srcPresets, List<ICustomItem> allPresets)
        {
            foreach (PresetItem item in srcPresets)
            {
                ICustomItem destItem = allPresets.Find(delegate(ICustomItem preset)
                {
                    return preset.Id == item.Id;
                });

                if (destItem == null)
                {
                    continue;
                }

                item.SyncItem(destItem as PresetItem);
            }
        }

        /// <summary>
        /// Binds the grid to a new list holding the items, so later changes to the caller's list do
        /// not alter the bound source; the first selected row index is read before rebinding and
        /// reselected afterwards only when it is above 0.
        /// </summary>
        private void UpdatePresetList(List<PresetItem> items)
        {
            int selected = DataGridViewHelper.GetFirstSelectedItem(PresetDataGridView);

            List<PresetItem> array = new List<PresetItem>();
            array.AddRange(items);

            PresetDataGridView.DataSource = array;
            PresetDataGridView.Invalidate();

            if (selected > 0)
            {
                DataGridViewHelper.SelectRow(PresetDataGridView, selected);
            }
        }

        /// <summary>
        /// Returns the bound PresetItem of the first selected row, or null when no row is selected
        /// or the row is not bound to a PresetItem.
        /// </summary>
        private PresetItem GetSelectedPresetItem()
        {
            if (PresetDataGridView.SelectedRows.Count == 0)
            {
                return null;
            }

            return PresetDataGridView.SelectedRows[0].DataBoundItem as PresetItem;
        }

        private void AddToolStripButton_Click(object sender, EventArgs e)
        {
            // Выбираем все пресеты, которые еще не добавлены в список макроса
            List<ICustomItem> presets = allPresetItems.FindAll(delegate(ICustomItem presetItem)
            {
                // Offers only presets whose Id is not in the macro yet, so one Id can't be added
                // twice. Example: all Ids 1, 2, 3 with the macro holding 2 offers 1 and 3.
                return !macrosPresetItems.Exists(delegate(PresetItem macrosPreset)
                {
                    return macrosPreset.Id == presetItem.Id;
                });
            });

            SelectValueForm form = new SelectValueForm(presets);
            
            if (DialogResult.Cancel == form.ShowDialog(this))
            {
                return;
            }

            // The chosen object is one of the allPresetItems instances and is added as is.
            PresetItem item = (PresetItem)form.SelectedObject;
           
            macrosPresetItems.Add(item);

            UpdatePresetList(macrosPresetItems);
        }

        private void EditToolStripButton_Click(object sender, EventArgs e)
        {
            PresetItem oldPresetItem = GetSelectedPresetItem();

            if (oldPresetItem == null)
            {
                return;
            }

            // Выбираем все пресеты, которые еще не добавлены в список макроса и выбранный пресет
            List<ICustomItem> presets = allPresetItems.FindAll(delegate(ICustomItem presetItem)
            {
                // The edited preset's own Id stays selectable so the user can keep it; other Ids
                // already in the macro are excluded.
                return presetItem.Id == oldPresetItem.Id || !macrosPresetItems.Exists(delegate(PresetItem macrosPreset)
                {
                    return macrosPreset.Id == presetItem.Id;
                });
            });

            SelectValueForm form = new SelectValueForm(presets);
            // Preselects the full-list entry matching the edited preset so the dialog opens on the
            // current choice.
            form.SelectedObject = allPresetItems.Find(delegate(ICustomItem presetItem)
            {
                return presetItem.Id == oldPresetItem.Id;
            });
            
            if (DialogResult.Cancel == form.ShowDialog(this))
            {
                return;
            }

            // The old entry is removed only after a confirmed choice and the new one is appended,
            // so an edited preset moves to the end of the list.
            macrosPresetItems.Remove(oldPresetItem);

            oldPresetItem = (PresetItem)form.SelectedObject;

            macrosPresetItems.Add(oldPresetItem);
           
            UpdatePresetList(macrosPresetItems);
        }

        private void DeleteToolStripButton_Click(object sender, EventArgs e)
        {
            if (PresetDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            // Removes every selected row's item, skipping rows not bound to a PresetItem; the grid
            // is rebound once afterwards.
            foreach (DataGridViewSelectedRow row in PresetDataGridView.SelectedRows)
            {
                PresetItem item = row.DataBoundItem as PresetItem;

                if (item == null)
                {
                    continue;
                }

                macrosPresetItems.Remove(item);
            }

            UpdatePresetList(macrosPresetItems);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            int selectedCount = PresetDataGridView.SelectedRows.Count;

            // Delete works on any number of rows, Edit only on exactly one: with two rows selected
            // Delete is enabled and Edit is not. The context menu items mirror the toolbar
            // buttons.
            bool delete = !(selectedCount == 0);
            bool modify = selectedCount == 1;

            EditToolStripButton.Enabled = modify;
            DeleteToolStripButton.Enabled = delete;

            EditToolStripMenuItem.Enabled = EditToolStripButton.Enabled;
            RemoveToolStripMenuItem.Enabled = DeleteToolStripButton.Enabled;
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            // Whitespace around the name is trimmed before both the empty check and storing.
            string macrosName = MacrosNameEditBox.Text.Trim();
            
            // Имя макроса должно быть указано
            if (string.IsNullOrEmpty(macrosName))
            {
                MessageBox.Show(Properties.Resources.RequestToSpecifyMacroName, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The name check runs against a clone carrying the new name, so macrosItem stays
            // untouched if the name is rejected; a true return from the subscriber means the name
            // is already taken.
            MacrosItem item1 = (MacrosItem)macrosItem.Clone();
            item1.UserName = macrosName;

            if (OnCheckMacrosName != null && OnCheckMacrosName(item1))
            {
                MessageBox.Show(Properties.Resources.MacroWithNameExists, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // From here macrosItem itself is changed, before the save outcome is known; with no
            // save subscriber nothing is saved and the form stays open.
            macrosItem.UserName = macrosName;
            macrosItem.Presets.Clear();
            macrosItem.Presets.AddRange(macrosPresetItems);

            if (OnTryToSaveMacros != null)
            {
                OnTryToSaveMacros(this, macrosItem, asyncResult);
            }
        }

        /// <summary>
        /// Any result other than a SuccessResult leaves the form open so the user can correct and
        /// apply again.
        /// </summary>
        private void OnAcyncResultEvent(object result)
        {
            if (!(result is SuccessResult))
            {
                return;
            }

            // Закрываем форму
            CloseForm();
        }

        /// <summary>
        /// Закрыть форму редактрования и перейти к списку макросов
        /// </summary>
        private void CloseForm()
        {
            // Setting DialogResult on a modally shown form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void OnDoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a row runs the same path as the Edit button.
            EditToolStripButton_Click(sender, e);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // Right-clicking selects the row under the cursor so the context menu acts on that
            // row; hits outside rows give a negative index and are ignored.
            DataGridView.HitTestInfo hitTest = PresetDataGridView.HitTest(e.X, e.Y);

            if (hitTest.RowIndex < 0 || PresetDataGridView.Rows.Count <= hitTest.RowIndex)
            {
                return;
            }
            
            DataGridViewHelper.SelectRow(PresetDataGridView, hitTest.RowIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the Cancel button carries DialogResult.Cancel, the grid columns bind
        /// to the Id, UserName, State and Deleted properties, and toolbar buttons and context menu
        /// items share the same click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacrosEdit));
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.MacrosNameEditBox = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.PresetDataGridView = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeletedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PresetContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CommetationControlToolStrip = new System.Windows.Forms.ToolStrip();
            this.AddToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.EditToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.DeleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PresetDataGridView)).BeginInit();
            this.PresetContextMenuStrip.SuspendLayout();
            this.CommetationControlToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.MacrosNameEditBox);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // MacrosNameEditBox
            // 
            resources.ApplyResources(this.MacrosNameEditBox, "MacrosNameEditBox");
            this.MacrosNameEditBox.Name = "MacrosNameEditBox";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.PresetDataGridView);
            this.groupBox2.Controls.Add(this.CommetationControlToolStrip);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // PresetDataGridView
            // 
            this.PresetDataGridView.AllowUserToAddRows = false;
            this.PresetDataGridView.AllowUserToDeleteRows = false;
            this.PresetDataGridView.AllowUserToResizeColumns = false;
            resources.ApplyResources(this.PresetDataGridView, "PresetDataGridView");
            this.PresetDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.PresetDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.PresetDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.UserName,
            this.ItemState,
            this.DeletedColumn});
            this.PresetDataGridView.ContextMenuStrip = this.PresetContextMenuStrip;
            this.PresetDataGridView.Name = "PresetDataGridView";
            this.PresetDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.PresetDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            this.PresetDataGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.PresetDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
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
            // ItemState
            // 
            this.ItemState.DataPropertyName = "State";
            resources.ApplyResources(this.ItemState, "ItemState");
            this.ItemState.Name = "ItemState";
            // 
            // DeletedColumn
            // 
            this.DeletedColumn.DataPropertyName = "Deleted";
            resources.ApplyResources(this.DeletedColumn, "DeletedColumn");
            this.DeletedColumn.Name = "DeletedColumn";
            // 
            // PresetContextMenuStrip
            // 
            this.PresetContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripMenuItem,
            this.EditToolStripMenuItem,
            this.RemoveToolStripMenuItem});
            this.PresetContextMenuStrip.Name = "PresetContextMenuStrip";
            resources.ApplyResources(this.PresetContextMenuStrip, "PresetContextMenuStrip");
            // 
            // AddToolStripMenuItem
            // 
            this.AddToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
            this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
            resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
            this.AddToolStripMenuItem.Click += new System.EventHandler(this.AddToolStripButton_Click);
            // 
            // EditToolStripMenuItem
            // 
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
            this.EditToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditToolStripButton_Click);
            // 
            // RemoveToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            this.RemoveToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripButton_Click);
            // 
            // CommetationControlToolStrip
            // 
            resources.ApplyResources(this.CommetationControlToolStrip, "CommetationControlToolStrip");
            this.CommetationControlToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripButton,
            this.EditToolStripButton,
            this.DeleteToolStripButton,
            this.toolStripSeparator1});
            this.CommetationControlToolStrip.Name = "CommetationControlToolStrip";
            // 
            // AddToolStripButton
            // 
            this.AddToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddToolStripButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddToolStripButton, "AddToolStripButton");
            this.AddToolStripButton.Name = "AddToolStripButton";
            this.AddToolStripButton.Click += new System.EventHandler(this.AddToolStripButton_Click);
            // 
            // EditToolStripButton
            // 
            this.EditToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditToolStripButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditToolStripButton, "EditToolStripButton");
            this.EditToolStripButton.Name = "EditToolStripButton";
            this.EditToolStripButton.Click += new System.EventHandler(this.EditToolStripButton_Click);
            // 
            // DeleteToolStripButton
            // 
            this.DeleteToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.DeleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DeleteToolStripButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.DeleteToolStripButton, "DeleteToolStripButton");
            this.DeleteToolStripButton.Name = "DeleteToolStripButton";
            this.DeleteToolStripButton.Click += new System.EventHandler(this.DeleteToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // MacrosEdit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MacrosEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PresetDataGridView)).EndInit();
            this.PresetContextMenuStrip.ResumeLayout(false);
            this.CommetationControlToolStrip.ResumeLayout(false);
            this.CommetationControlToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Owns the context menu strip created with it; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox MacrosNameEditBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView PresetDataGridView;
        private System.Windows.Forms.ToolStrip CommetationControlToolStrip;
        private System.Windows.Forms.ToolStripButton AddToolStripButton;
        private System.Windows.Forms.ToolStripButton EditToolStripButton;
        private System.Windows.Forms.ToolStripButton DeleteToolStripButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemState;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeletedColumn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip PresetContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
    }
}
