/*
 * Lists the presets held by the matrix control's preset manager in a grid sorted by user name, and
 * lets the user add, edit, copy or remove them. Add, edit and copy each open a PresetEdit dialog
 * and wire its name-check and save callbacks back to this form. The save callback sends a request
 * through a modal AsyncRequestForm and passes the reply to the result object it was given. Removal
 * sends its own request and reports to this form's acyncResult, whose event rebuilds the grid on
 * success. The grid is also rebuilt after any edit dialog closes without Cancel.
 */
using MatrixTypes;
using RouterManualControl.CommonForms;
using RouterManualControl.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RouterManualControl
{
  public class PresetSettings : Form
  {
    private IMatrixControl activeMatrixCtrl;
    /// <summary>
    /// Removal replies are shown through this object; the constructor subscribes OnAcyncResultEvent
    /// to it, which refreshes the grid only for a SuccessResult.
    /// </summary>
    private IAcyncResult acyncResult = new AcyncResult();
    private IContainer components = null;
    private ToolStrip toolStrip1;
    private DataGridView PresetGridView;
    private Button CancelBtn;
    private ToolStripButton AddPresetToolStripButton;
    private ToolStripButton EditPresetToolStripButton;
    private ToolStripButton RemovePresetToolStripButton;
    private DataGridViewTextBoxColumn Id;
    private DataGridViewTextBoxColumn UserName;
    private DataGridViewTextBoxColumn ItemStateColumn;
    private ToolStripSeparator toolStripSeparator1;
    private ContextMenuStrip PresetEditContextMenu;
    private ToolStripMenuItem AddToolStripMenuItem;
    private ToolStripMenuItem EditToolStripMenuItem;
    private ToolStripMenuItem RemoveToolStripMenuItem;
    private ToolStripButton CopyPresetToolStripButton;
    private ToolStripMenuItem CopyToolStripMenuItem;

    public PresetSettings(UserControl parent, IMatrixControl matrixCtrl)
    {
      this.InitializeComponent();
      // No row is selected yet, so these start disabled; OnSelectionChanged enables them as rows
      // are picked.
      this.EditPresetToolStripButton.Enabled = false;
      this.RemovePresetToolStripButton.Enabled = false;
      this.activeMatrixCtrl = matrixCtrl;
      // Needs activeMatrixCtrl assigned on the line before.
      this.UpdatePresetsList(this.activeMatrixCtrl.PresetManager.Items);
      this.acyncResult.OnAcyncResultEvent += new AcyncResultEvent(this.OnAcyncResultEvent);
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
    }

    private void AddPresetToolStripButton_Click(object sender, EventArgs e)
    {
      PresetItem presetItem = new PresetItem();
      // A fresh Id keeps OnPresetNameExists from matching the item against itself, and the
      // Creating state makes OnTryToSavePreset send a SaveData request.
      presetItem.Id = Guid.NewGuid().ToString();
      presetItem.State = ItemState.Creating;
      PresetEdit presetEdit = new PresetEdit(this.activeMatrixCtrl, presetItem);
      presetEdit.OnCheckPresetName += new CheckPresetName(this.OnPresetNameExists);
      presetEdit.OnTryToSavePreset += new TryToSavePreset(this.OnTryToSavePreset);
      if (presetEdit.ShowDialog(this) == DialogResult.Cancel)
        return;
      this.UpdatePresetsList(this.activeMatrixCtrl.PresetManager.Items);
    }

    /// <summary>
    /// True only when a different item (different Id) has the same user name. For example, editing
    /// item A named "Main" matches A itself but with the same Id, so it gives false and the name
    /// can be kept.
    /// </summary>
    private bool OnPresetNameExists(PresetItem presetItem)
    {
      return this.activeMatrixCtrl.PresetManager.Items.Exists(item =>
      {
        if (item.UserName == presetItem.UserName)
          return item.Id != presetItem.Id;
        return false;
      });
    }

    private void UpdatePresetsList(D3API.Common.Generic.ThreadSafeList<ICustomItem> presetItems)
    {
      int lowestIndex = -1;
      // Rebinding the DataSource resets the selection, so the lowest selected index is saved
      // first; rows 3 and 5 selected give 3, no selection leaves -1.
      foreach (DataGridViewRow selectedRow in (IEnumerable) this.PresetGridView.SelectedRows)
        lowestIndex = Math.Min(lowestIndex < 0 ? selectedRow.Index : lowestIndex, selectedRow.Index);
      List<ICustomItem> customItemList = new List<ICustomItem>();
      customItemList.AddRange(presetItems.Collections());
      customItemList.Sort((item1, item2) => item1.UserName.CompareTo(item2.UserName));
      this.PresetGridView.DataSource = customItemList;
      this.PresetGridView.Invalidate();
      // Restores nothing when there was no selection (-1) or row 0 was the lowest.
      if (lowestIndex <= 0)
        return;
      DataGridViewHelper.SelectRow(this.PresetGridView, lowestIndex);
    }

    private void EditPresetToolStripButton_Click(object sender, EventArgs e)
    {
      if (this.PresetGridView.SelectedRows.Count == 0)
        return;
      PresetItem dataBoundItem = (PresetItem) this.PresetGridView.SelectedRows[0].DataBoundItem;
      if (dataBoundItem == null)
        return;
      // The state is set on the bound item itself, so the State column shows it while the dialog
      // is open; Cancel puts it back to None.
      dataBoundItem.State = ItemState.Updating;
      PresetEdit presetEdit = new PresetEdit(this.activeMatrixCtrl, dataBoundItem);
      presetEdit.OnCheckPresetName += new CheckPresetName(this.OnPresetNameExists);
      presetEdit.OnTryToSavePreset += new TryToSavePreset(this.OnTryToSavePreset);
      if (presetEdit.ShowDialog(this) == DialogResult.Cancel)
      {
        dataBoundItem.State = ItemState.None;
      }
      else
      {
        this.UpdatePresetsList(this.activeMatrixCtrl.PresetManager.Items);
      }
    }

    private void RemovePresetToolStripButton_Click(object sender, EventArgs e)
    {
      // Each selected item is cloned, and only the clones are marked Removing and sent, so the
      // bound items keep their state.
      List<ICustomItem> items = new List<ICustomItem>();
      foreach (DataGridViewRow selectedRow in (IEnumerable) this.PresetGridView.SelectedRows)
      {
        PresetItem presetItem = selectedRow.DataBoundItem as PresetItem;
        if (presetItem != null)
        {
          PresetItem presetItem1 = presetItem.Clone() as PresetItem;
          if (presetItem1 != null)
          {
            presetItem1.State = ItemState.Removing;
            items.Add(presetItem1);
          }
        }
      }
      if (items.Count == 0)
        return;
      // One item gets a message with its name; several get the general message. Cancel stops
      // before any request.
      if (MessageBox.Show(items.Count == 1 ? string.Format(Resources.RemovePresetQuest, items[0].UserName) : Resources.RemovePresetsQuest, Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
        return;
      this.OnTryToRemovePresets(this, items, this.acyncResult);
    }

    private void CopyPresetToolStripButton_Click(object sender, EventArgs e)
    {
      if (this.PresetGridView.SelectedRows.Count == 0)
        return;
      PresetItem dataBoundItem = (PresetItem) this.PresetGridView.SelectedRows[0].DataBoundItem;
      if (dataBoundItem == null)
        return;
      // The copy gets a new Id and a suffixed name, e.g. "Studio" becomes "Studio_" followed by
      // the CopyText resource, then is saved as a new item.
      PresetItem presetItem = (PresetItem) dataBoundItem.Clone();
      presetItem.Id = Guid.NewGuid().ToString();
      presetItem.UserName = string.Format("{0}_{1}", presetItem.UserName, Resources.CopyText);
      presetItem.State = ItemState.Creating;
      PresetEdit presetEdit = new PresetEdit(this.activeMatrixCtrl, presetItem);
      presetEdit.OnCheckPresetName += new CheckPresetName(this.OnPresetNameExists);
      presetEdit.OnTryToSavePreset += new TryToSavePreset(this.OnTryToSavePreset);
      if (presetEdit.ShowDialog(this) == DialogResult.Cancel)
        return;
      this.UpdatePresetsList(this.activeMatrixCtrl.PresetManager.Items);
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      int count = this.PresetGridView.SelectedRows.Count;
      // Edit and copy need exactly one selected row; remove works on any nonzero count. The menu
      // items mirror the toolbar buttons.
      this.EditPresetToolStripButton.Enabled = count == 1;
      this.RemovePresetToolStripButton.Enabled = count != 0;
      this.CopyPresetToolStripButton.Enabled = count == 1;
      this.EditToolStripMenuItem.Enabled = this.EditPresetToolStripButton.Enabled;
      this.RemoveToolStripMenuItem.Enabled = this.RemovePresetToolStripButton.Enabled;
      this.CopyToolStripMenuItem.Enabled = this.CopyPresetToolStripButton.Enabled;
      if (count != 1)
        return;
      PresetItem dataBoundItem = (PresetItem) this.PresetGridView.SelectedRows[0].DataBoundItem;
      if (dataBoundItem == null)
        return;
      // A single selected row already marked Removing cannot be removed again.
      this.RemovePresetToolStripButton.Enabled = dataBoundItem.State != ItemState.Removing;
      this.RemoveToolStripMenuItem.Enabled = dataBoundItem.State != ItemState.Removing;
    }

    private void OnTryToSavePreset(Form ownerForm, PresetItem item, IAcyncResult asyncResult)
    {
      // A state other than Creating, Updating or Removing leaves the type None, which is passed on
      // as is.
      AsyncEventType asyncReqType = AsyncEventType.None;
      switch (item.State)
      {
        case ItemState.Creating:
        case ItemState.Updating:
          asyncReqType = AsyncEventType.SaveData;
          break;
        case ItemState.Removing:
          asyncReqType = AsyncEventType.RemoveData;
          break;
      }
      AsyncRequestForm asyncRequestForm = new AsyncRequestForm(this.activeMatrixCtrl.PresetManager, asyncReqType, item);
      // ShowDialog blocks until the request form closes, so ReplyResult is read only after that.
      asyncRequestForm.ShowDialog(ownerForm);
      asyncResult.ShowResult(asyncRequestForm.ReplyResult);
    }

    private void OnTryToRemovePresets(Form ownerForm, List<ICustomItem> items, IAcyncResult asyncResult)
    {
      AsyncRequestForm asyncRequestForm = new AsyncRequestForm(this.activeMatrixCtrl.PresetManager, AsyncEventType.RemoveData, items);
      asyncRequestForm.ShowDialog(ownerForm);
      asyncResult.ShowResult(asyncRequestForm.ReplyResult);
    }

    private void OnAcyncResultEvent(object result)
    {
      // Only a SuccessResult rebuilds the grid; any other result leaves it unchanged.
      if (!(result is SuccessResult))
        return;
      this.UpdatePresetsList(this.activeMatrixCtrl.PresetManager.Items);
    }

    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
        return;
      DataGridView.HitTestInfo hitTestInfo = this.PresetGridView.HitTest(e.X, e.Y);
      // HitTest gives -1 outside the rows, so clicks on headers or empty space are ignored.
      // Otherwise the clicked row is selected so the context menu acts on it.
      if (hitTestInfo.RowIndex < 0 || this.PresetGridView.Rows.Count <= hitTestInfo.RowIndex)
        return;
      DataGridViewHelper.SelectRow(this.PresetGridView, hitTestInfo.RowIndex);
    }

    private void OnDoubleClick(object sender, EventArgs e)
    {
      // The edit handler returns when no row is selected, so double-clicking an empty area does
      // nothing.
      this.EditPresetToolStripButton_Click(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the context menu created in InitializeComponent.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout. The context menu items share the toolbar click handlers, and CancelBtn
    /// closes the form with DialogResult.OK.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof (PresetSettings));
      this.toolStrip1 = new ToolStrip();
      this.AddPresetToolStripButton = new ToolStripButton();
      this.EditPresetToolStripButton = new ToolStripButton();
      this.RemovePresetToolStripButton = new ToolStripButton();
      this.CopyPresetToolStripButton = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.PresetGridView = new DataGridView();
      this.Id = new DataGridViewTextBoxColumn();
      this.UserName = new DataGridViewTextBoxColumn();
      this.ItemStateColumn = new DataGridViewTextBoxColumn();
      this.PresetEditContextMenu = new ContextMenuStrip(this.components);
      this.AddToolStripMenuItem = new ToolStripMenuItem();
      this.EditToolStripMenuItem = new ToolStripMenuItem();
      this.CopyToolStripMenuItem = new ToolStripMenuItem();
      this.RemoveToolStripMenuItem = new ToolStripMenuItem();
      this.CancelBtn = new Button();
      this.toolStrip1.SuspendLayout();
      ((ISupportInitialize) this.PresetGridView).BeginInit();
      this.PresetEditContextMenu.SuspendLayout();
      this.SuspendLayout();
      this.toolStrip1.Items.AddRange(new ToolStripItem[5]
      {
        this.AddPresetToolStripButton,
        this.EditPresetToolStripButton,
        this.RemovePresetToolStripButton,
        this.CopyPresetToolStripButton,
        this.toolStripSeparator1
      });
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Name = "toolStrip1";
      this.AddPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.AddPresetToolStripButton.Image = Resources.add_mp;
      resources.ApplyResources(this.AddPresetToolStripButton, "AddPresetToolStripButton");
      this.AddPresetToolStripButton.Name = "AddPresetToolStripButton";
      this.AddPresetToolStripButton.Click += new EventHandler(this.AddPresetToolStripButton_Click);
      this.EditPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.EditPresetToolStripButton.Image = Resources.edit_mp;
      resources.ApplyResources(this.EditPresetToolStripButton, "EditPresetToolStripButton");
      this.EditPresetToolStripButton.Name = "EditPresetToolStripButton";
      this.EditPresetToolStripButton.Click += new EventHandler(this.EditPresetToolStripButton_Click);
      this.RemovePresetToolStripButton.Alignment = ToolStripItemAlignment.Right;
      this.RemovePresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.RemovePresetToolStripButton.Image = Resources.delete_mp;
      resources.ApplyResources(this.RemovePresetToolStripButton, "RemovePresetToolStripButton");
      this.RemovePresetToolStripButton.Name = "RemovePresetToolStripButton";
      this.RemovePresetToolStripButton.Click += new EventHandler(this.RemovePresetToolStripButton_Click);
      this.CopyPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.CopyPresetToolStripButton.Image = Resources.copy;
      resources.ApplyResources(this.CopyPresetToolStripButton, "CopyPresetToolStripButton");
      this.CopyPresetToolStripButton.Name = "CopyPresetToolStripButton";
      this.CopyPresetToolStripButton.Click += new EventHandler(this.CopyPresetToolStripButton_Click);
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      this.PresetGridView.AllowUserToAddRows = false;
      this.PresetGridView.AllowUserToDeleteRows = false;
      this.PresetGridView.AllowUserToResizeColumns = false;
      this.PresetGridView.AllowUserToResizeRows = false;
      resources.ApplyResources(this.PresetGridView, "PresetGridView");
      this.PresetGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.PresetGridView.Columns.AddRange(new DataGridViewColumn[3]
      {
        this.Id,
        this.UserName,
        this.ItemStateColumn
      });
      this.PresetGridView.ContextMenuStrip = this.PresetEditContextMenu;
      this.PresetGridView.Name = "PresetGridView";
      this.PresetGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.PresetGridView.SelectionChanged += new EventHandler(this.OnSelectionChanged);
      this.PresetGridView.DoubleClick += new EventHandler(this.OnDoubleClick);
      this.PresetGridView.MouseDown += new MouseEventHandler(this.OnMouseDown);
      this.Id.DataPropertyName = "Id";
      resources.ApplyResources(this.Id, "Id");
      this.Id.Name = "Id";
      this.Id.ReadOnly = true;
      this.UserName.DataPropertyName = "UserName";
      resources.ApplyResources(this.UserName, "UserName");
      this.UserName.Name = "UserName";
      this.UserName.ReadOnly = true;
      this.ItemStateColumn.DataPropertyName = "State";
      resources.ApplyResources(this.ItemStateColumn, "ItemStateColumn");
      this.ItemStateColumn.Name = "ItemStateColumn";
      this.PresetEditContextMenu.Items.AddRange(new ToolStripItem[4]
      {
        this.AddToolStripMenuItem,
        this.EditToolStripMenuItem,
        this.CopyToolStripMenuItem,
        this.RemoveToolStripMenuItem
      });
      this.PresetEditContextMenu.Name = "PresetEditContextMenu";
      resources.ApplyResources(this.PresetEditContextMenu, "PresetEditContextMenu");
      this.AddToolStripMenuItem.Image = Resources.add_mp;
      this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
      resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
      this.AddToolStripMenuItem.Click += new EventHandler(this.AddPresetToolStripButton_Click);
      resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
      this.EditToolStripMenuItem.Image = Resources.edit_mp;
      this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
      this.EditToolStripMenuItem.Click += new EventHandler(this.EditPresetToolStripButton_Click);
      resources.ApplyResources(this.CopyToolStripMenuItem, "CopyToolStripMenuItem");
      this.CopyToolStripMenuItem.Image = Resources.copy;
      this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
      this.CopyToolStripMenuItem.Click += new EventHandler(this.CopyPresetToolStripButton_Click);
      resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
      this.RemoveToolStripMenuItem.Image = Resources.delete_mp;
      this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
      this.RemoveToolStripMenuItem.Click += new EventHandler(this.RemovePresetToolStripButton_Click);
      resources.ApplyResources(this.CancelBtn, "CancelBtn");
      this.CancelBtn.DialogResult = DialogResult.OK;
      this.CancelBtn.Name = "CancelBtn";
      this.CancelBtn.UseVisualStyleBackColor = true;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.PresetGridView);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.CancelBtn);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PresetSettings";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((ISupportInitialize) this.PresetGridView).EndInit();
      this.PresetEditContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
