/*
 * Lists dayparts in a one-column grid bound to a list loaded from the data accessor, either for
 * the current tariff scale or for all scales depending on the checkbox. New, edit and remove go
 * through the data accessor and the bound list, and each change ends in InvalidateGrid, which
 * re-sorts by name. Sorting moves rows, so the selection is tracked by daypart id in
 * _selectedDaypartId: captured before each sort, restored by the Sorted handler and refreshed by
 * mouse clicks. The preselected daypart's id is held until Shown and then restored, and toolbar
 * buttons follow the selected row and its scale.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// Lists dayparts, optionally only those of the current tariff scale, and returns the row
    /// chosen with OK through SelectedDaypart; rows from other scales are shown grey and can be
    /// edited read-only but not removed.
    /// </summary>
    public class DaypartSelectionForm : Form
    {
        private readonly MediaPlan _mediaPlan;
        private readonly MediaPlannerControl _component;
        /// <summary>
        /// Scale id that the filter, new dayparts, grey colouring and delete permission are all
        /// compared against.
        /// </summary>
        private readonly int _currentTariffScale;
        /// <summary>
        /// Id of the preselected daypart, or -1; copied into _selectedDaypartId once the form is
        /// shown.
        /// </summary>
        private readonly int _currentDaypartId;

        /// <summary>
        /// Id of the row to reselect after a re-sort, or -1 for none; RememberSelectedDaypart and
        /// the Shown handler write it, and RestoreSelection reads it.
        /// </summary>
        private int _selectedDaypartId;
        /// <summary>
        /// Rebuilt on every filter change; adds and removes go through this list so the grid shows
        /// them without reloading from the store.
        /// </summary>
        private JesseJohnston.ObjectListView<Daypart> _dayparts;

        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton newDaypartStripButton;
        private ToolStripButton editDaypartStripButton;
        private ToolStripButton removeDaypartStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private Button cancelButton;
        private CheckBox onlyCurrentTariffSacleCheckBox;
        private DataGridView daypartsGrid;
        private Button _okButton;
        private storm.controls.DataGridViewTextBoxColumnEx NameColumn;

        /// <summary>
        /// Set only by OK, so it stays null after Cancel, and is also null if OK is pressed with no
        /// row selected.
        /// </summary>
        public Daypart SelectedDaypart { get; private set; }

        public DaypartSelectionForm(MediaPlan mediaplan, MediaPlannerControl component, int current_tariff_scale, Daypart selected_daypart)
        {
            _mediaPlan = mediaplan;
            _component = component;
            _currentTariffScale = current_tariff_scale;

            InitializeComponent();

            // Only the designer's Name column is wanted; with auto-generation on, the grid would
            // add a column for each public Daypart property.
            daypartsGrid.AutoGenerateColumns = false;

            // Show only the current scale unless the preselected daypart belongs to another one,
            // or it would not be in the list to select.
            onlyCurrentTariffSacleCheckBox.Checked = selected_daypart == null || selected_daypart.TariffScaleId == current_tariff_scale;

            // Loads the grid even when Checked stayed at its default false and so raised no
            // CheckedChanged.
            UpdateGridDataSource();

            // Selection is applied in the Shown handler, since rows are not laid out for selecting
            // until then; -1 means nothing to select.
            _currentDaypartId = selected_daypart == null ? -1 : selected_daypart.Id;
        }

        /// <summary>
        /// Reloads from the data accessor and rebinds; InvalidateGrid then keeps whichever row the
        /// rebinding left selected across the sort, and the buttons are refreshed for it.
        /// </summary>
        private void UpdateGridDataSource()
        {
            // A null scale id asks the data accessor for dayparts of all scales.
            var tsid = onlyCurrentTariffSacleCheckBox.Checked ? _currentTariffScale : (int?) null;
            _dayparts = new JesseJohnston.ObjectListView<Daypart>(_component.DataAccessor.GetDayparts(tsid));
            daypartsGrid.DataSource = _dayparts;
            InvalidateGrid();
            EnableEditButtons();
        }

        /// <summary>
        /// The grid is single-select with full-row selection, so the first selected row is the only
        /// one; null when nothing is selected.
        /// </summary>
        private Daypart GetSelectedDaypart()
        {
            if (daypartsGrid.SelectedRows.Count > 0)
                return (Daypart) daypartsGrid.SelectedRows[0].DataBoundItem;
            return null;
        }

        private void NewDaypartStripButton_Click(object sender, EventArgs e)
        {
            // No daypart is passed in, so the new object is read back from dlg.Daypart after OK.
            var dlg = new DaypartEditForm(_mediaPlan, null, false);
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            var daypart = dlg.Daypart;
            // New dayparts always join the current tariff scale, whatever the filter shows.
            daypart.TariffScaleId = _currentTariffScale;
            // The id from the store must be assigned before remembering it below, or the re-sort
            // could not find the new row.
            daypart.Id = _component.DataAccessor.AddDaypart(daypart);
            // The new row fits either filter setting, since it always belongs to the current
            // scale.
            _dayparts.Add(daypart);
            _selectedDaypartId = daypart.Id;
            InvalidateGrid();
            EnableEditButtons();
        }

        private void EditDaypartStripButton_Click(object sender, EventArgs e)
        {
            EditDaypart();
        }

        private void EditDaypart()
        {
            var daypart = GetSelectedDaypart();

            if (daypart == null)
                return;

            // The last argument marks dayparts of other scales, so the edit form can treat them as
            // read-only.
            var dlg = new DaypartEditForm(_mediaPlan, daypart, daypart.TariffScaleId != _currentTariffScale);
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            // The edit form changes the bound object itself, so only persisting and re-sorting
            // remain.
            _component.DataAccessor.UpdateDaypart(daypart);
            // Re-sort because the name, the sort key, may have changed.
            InvalidateGrid();
            EnableEditButtons();
        }

        private void RemoveDaypartStripButton_Click(object sender, EventArgs e)
        {
            Daypart daypart = GetSelectedDaypart();
            // Deleted from the store first, then from the bound list so the row disappears; the
            // button is enabled only for a selected daypart of the current scale.
            _component.DataAccessor.DeleteDaypart(daypart);
            _dayparts.Remove(daypart);
            // The grid moves the selection to another row after the removal; InvalidateGrid
            // remembers that row and keeps it through the sort.
            InvalidateGrid();
            EnableEditButtons();
        }

        private void OnlyCurrentTariffSacleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGridDataSource();
        }

        private void DaypartsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditDaypart();
        }


        private void DaypartsGrid_SelectionChanged(object sender, System.EventArgs e)
        {
            EnableEditButtons();
        }

        private void EnableEditButtons()
        {
            // Edit stays enabled for rows of other scales, which open read-only.
            var selectedDaypart = GetSelectedDaypart();
            editDaypartStripButton.Enabled = selectedDaypart != null;
            // Only dayparts of the current tariff scale may be deleted.
            removeDaypartStripButton.Enabled = selectedDaypart != null && selectedDaypart.TariffScaleId == _currentTariffScale;
        }

        /// <summary>
        /// Re-sorting after any change of the list moves rows, so the selection is captured first
        /// and put back by the Sorted handler.
        /// </summary>
        private void InvalidateGrid()
        {
            RememberSelectedDaypart();
            // Column 0 is the Name column, and its sort mode is Programmatic, so this is the only
            // place sorting happens; Sort raises Sorted, which reselects the remembered row.
            daypartsGrid.Sort(daypartsGrid.Columns[0], ListSortDirection.Ascending);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The selection is read before Close, while the grid still holds it; Close ends the
            // modal loop with OK.
            DialogResult = DialogResult.OK;
            SelectedDaypart = GetSelectedDaypart();
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void DaypartsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var row = daypartsGrid.Rows[e.RowIndex];
            var daypart = row.DataBoundItem as Daypart;
            if (daypart == null)
                return;

            // Marks dayparts from other tariff scales; the style is set per row and only ever to
            // grey.
            if (daypart.TariffScaleId != _currentTariffScale)
                row.DefaultCellStyle.BackColor = Color.LightGray;
        }

        private void DaypartsGrid_Sorted(object sender, EventArgs e)
        {
            RestoreSelection();
        }

        /// <summary>
        /// Clicks update the remembered id, so a later re-sort keeps the user's choice.
        /// </summary>
        private void DaypartsGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            RememberSelectedDaypart();
        }

        private void RestoreSelection()
        {
            // Cleared first so that if the id is not in the list, for example after the filter
            // dropped it, no row stays selected.
            daypartsGrid.ClearSelection();

            // -1 means no daypart is remembered; the grid stays without selection.
            if (_selectedDaypartId < 0)
                return;

            // Linear search by id; the first matching row is selected and the loop stops.
            for (int i = 0; i < daypartsGrid.RowCount; i++)
            {
                var row = daypartsGrid.Rows[i];
                var daypart = row.DataBoundItem as Daypart;
                if (daypart == null)
                    continue;
                if (daypart.Id == _selectedDaypartId)
                {
                    // Selecting the row raises SelectionChanged, which refreshes the toolbar
                    // buttons.
                    row.Selected = true;
                    break;
                }
            }
        }

        private void RememberSelectedDaypart()
        {
            // Reset first so an empty selection or an unbound row leaves -1 rather than a stale
            // id.
            _selectedDaypartId = -1;
            if (daypartsGrid.SelectedRows.Count == 0)
                return;
            var daypart = daypartsGrid.SelectedRows[0].DataBoundItem as Daypart;
            if (daypart == null)
                return;
            _selectedDaypartId = daypart.Id;
        }

        private void DaypartSelectionForm_Shown(object sender, EventArgs e)
        {
            // Shown comes after the constructor's sort has already captured the grid's default
            // row, so the preselected id replaces that value here.
            _selectedDaypartId = _currentDaypartId;
            RestoreSelection();
        }

        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed by base.Dispose through the form's Controls collection;
            // components holds only non-control parts.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler used above; texts, positions and sizes
        /// come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DaypartSelectionForm));
            this.toolStrip1 = new ToolStrip();
            this.newDaypartStripButton = new ToolStripButton();
            this.editDaypartStripButton = new ToolStripButton();
            this.removeDaypartStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.cancelButton = new Button();
            this.onlyCurrentTariffSacleCheckBox = new CheckBox();
            this.daypartsGrid = new DataGridView();
            this.NameColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this._okButton = new Button();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.daypartsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.newDaypartStripButton,
                this.editDaypartStripButton,
                this.removeDaypartStripButton,
                this.toolStripSeparator1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // newDaypartStripButton
            // 
            this.newDaypartStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.newDaypartStripButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
            resources.ApplyResources(this.newDaypartStripButton, "newDaypartStripButton");
            this.newDaypartStripButton.Name = "newDaypartStripButton";
            this.newDaypartStripButton.Click += new EventHandler(this.NewDaypartStripButton_Click);
            // 
            // editDaypartStripButton
            // 
            this.editDaypartStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editDaypartStripButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.editDaypartStripButton, "editDaypartStripButton");
            this.editDaypartStripButton.Name = "editDaypartStripButton";
            this.editDaypartStripButton.Click += new EventHandler(this.EditDaypartStripButton_Click);
            // 
            // removeDaypartStripButton
            // 
            this.removeDaypartStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removeDaypartStripButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
            resources.ApplyResources(this.removeDaypartStripButton, "removeDaypartStripButton");
            this.removeDaypartStripButton.Name = "removeDaypartStripButton";
            this.removeDaypartStripButton.Click += new EventHandler(this.RemoveDaypartStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // onlyCurrentTariffSacleCheckBox
            // 
            resources.ApplyResources(this.onlyCurrentTariffSacleCheckBox, "onlyCurrentTariffSacleCheckBox");
            this.onlyCurrentTariffSacleCheckBox.Name = "onlyCurrentTariffSacleCheckBox";
            this.onlyCurrentTariffSacleCheckBox.UseVisualStyleBackColor = true;
            this.onlyCurrentTariffSacleCheckBox.CheckedChanged += new EventHandler(this.OnlyCurrentTariffSacleCheckBox_CheckedChanged);
            // 
            // daypartsGrid
            // 
            this.daypartsGrid.AllowUserToAddRows = false;
            this.daypartsGrid.AllowUserToDeleteRows = false;
            this.daypartsGrid.AllowUserToResizeColumns = false;
            this.daypartsGrid.AllowUserToResizeRows = false;
            this.daypartsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.daypartsGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.NameColumn});
            resources.ApplyResources(this.daypartsGrid, "daypartsGrid");
            this.daypartsGrid.MultiSelect = false;
            this.daypartsGrid.Name = "daypartsGrid";
            this.daypartsGrid.ReadOnly = true;
            this.daypartsGrid.RowHeadersVisible = false;
            this.daypartsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.daypartsGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.DaypartsGrid_CellDoubleClick);
            this.daypartsGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(this.DaypartsGrid_CellFormatting);
            this.daypartsGrid.CellMouseUp += new DataGridViewCellMouseEventHandler(this.DaypartsGrid_CellMouseUp);
            this.daypartsGrid.SelectionChanged += new EventHandler(this.DaypartsGrid_SelectionChanged);
            this.daypartsGrid.Sorted += new EventHandler(this.DaypartsGrid_Sorted);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // DaypartSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._okButton);
            this.Controls.Add(this.daypartsGrid);
            this.Controls.Add(this.onlyCurrentTariffSacleCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DaypartSelectionForm";
            this.Shown += new EventHandler(this.DaypartSelectionForm_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)(this.daypartsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
