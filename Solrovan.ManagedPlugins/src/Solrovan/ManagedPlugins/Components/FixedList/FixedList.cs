/*
 * Hosts a read-only DataGridView whose rows mirror the Values dictionary. Each row is keyed by an
 * id held in the first column, followed by name and value text. The grid's mouse, keyboard,
 * context menu and buttons, or callers directly, set SelectedElementId first. Edit, Delete and
 * MoveElement then act on that id, updating the dictionary and the grid together and raising the
 * matching event. The UI add and edit actions only raise AddElement and EditElement and change no
 * data themselves. Row locks and background colors are kept in separate id-keyed collections that
 * are consulted by Delete, the menu and cell formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Solrovan.ManagedPlugins.Components.FixedList
{
    public class FixedList : UserControl
    {
        #region Classes

        /// <summary>
        /// Row record built by FixedListRowCollection; new rows start unlocked and editable, with
        /// BackgroundColor left at its default.
        /// </summary>
        public class FixedListRow
        {
            public string Id { get; private set; }
            public string[] Values { get; set; }
            public bool IsLocked { get; set; }
            public bool IsEditable { get; set; }
            public Color BackgroundColor { get; set; }

            public FixedListRow(string id, string[] vals)
            {
                Id = id;
                Values = vals;
                IsLocked = false;
                IsEditable = true;
            }
        }

        /// <summary>
        /// Accumulates FixedListRow objects in Rows; adding a row here does not touch the owning
        /// control's grid or its Values dictionary.
        /// </summary>
        public class FixedListRowCollection
        {
            public List<FixedListRow> Rows { get; private set; }

            private FixedList MainList;

            public FixedListRowCollection(FixedList list)
            {
                MainList = list;
                Rows = new List<FixedListRow>();
            }

            public void AddRow(string id, string[] element)
            {
                AddRow(id, element, false);
            }

            public void AddRow(string id, string[] element, bool locked)
            {
                var row = new FixedListRow(id, element);
                row.IsLocked = locked;

                Rows.Add(row);
            }

            /// <summary>
            /// Assigns a generated id from MPluginsCommon.ShortId; uniqueness against rows already
            /// in the list is not checked.
            /// </summary>
            public void AddRow(string[] element)
            {
                AddRow(MPluginsCommon.ShortId(), element);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id-keyed row data whose enumeration order is the display order MoveElement rebuilds the
        /// grid from; each array holds the cells that come after the Id column.
        /// </summary>
        public Dictionary<string, string[]> Values { get; private set; }

        private bool _UseValueColumn;
        public bool UseValueColumn
        {
            get { return _UseValueColumn; }
            set
            {
                // Only a real change reconfigures the columns, so assigning the same value again
                // does nothing.
                if (_UseValueColumn != value)
                {
                    _UseValueColumn = value;
                    ChangeValueColumnSettings();
                }
            }
        }

        private bool _CanMove;
        public bool CanMove
        {
            get { return _CanMove; }
            set
            {
                _CanMove = value;

                // Hides or shows the move buttons; arrow-key moves in ValuesDgv_KeyDown also check
                // this flag.
                UpBtn.Visible = _CanMove;
                DownBtn.Visible = _CanMove;
            }
        }

        public bool UseBtn
        {
            // BtnPanel is null until InitializeComponent runs, so before then the getter reports
            // false and the setter is ignored.
            get { return BtnPanel != null && BtnPanel.Visible; }
            set { if (BtnPanel != null) BtnPanel.Visible = value; }
        }

        /// <summary>
        /// Replacing the grid through this setter redirects every method here to the new instance,
        /// which has none of this control's event wiring unless the caller adds it.
        /// </summary>
        public DataGridView MainDgv { get { return ValuesDgv; } set { ValuesDgv = value; } }

        #endregion

        #region Events

        /// <summary>
        /// Each backing delegate is seeded in the constructor with the matching protected virtual
        /// On... handler, so the Invoke calls below have a target even with no external subscriber;
        /// public add and remove combine with that seed.
        /// </summary>
        private EventHandler _ADD_EVENT;
        public event EventHandler AddElement
        {
            add { _ADD_EVENT += value; }
            remove { _ADD_EVENT -= value; }
        }

        private EventHandler _EDIT_EVENT;
        public event EventHandler EditElement
        {
            add { _EDIT_EVENT += value; }
            remove { _EDIT_EVENT -= value; }
        }

        private EventHandler _ADDED_EVENT;
        public event EventHandler AddedElement
        {
            add { _ADDED_EVENT += value; }
            remove { _ADDED_EVENT -= value; }
        }

        private EventHandler _EDITED_EVENT;
        public event EventHandler EditedElement
        {
            add { _EDITED_EVENT += value; }
            remove { _EDITED_EVENT -= value; }
        }

        private EventHandler _DELETED_EVENT;
        public event EventHandler DeletedElement
        {
            add { _DELETED_EVENT += value; }
            remove { _DELETED_EVENT -= value; }
        }

        private EventHandler _MOVED_EVENT;
        public event EventHandler MovedElement
        {
            add { _MOVED_EVENT += value; }
            remove { _MOVED_EVENT -= value; }
        }
        #endregion

        /// <summary>
        /// Per-id background overrides applied by ValuesDgv_CellFormatting; ids without an entry
        /// keep the grid's default colors.
        /// </summary>
        private Dictionary<string, Color> RowsColors = new Dictionary<string, Color>();
        /// <summary>
        /// Ids that Delete and the context menu's Edit and Delete items refuse to act on;
        /// Edit(string[]) and MoveElement do not consult it.
        /// </summary>
        private List<string> LockedRows = new List<string>();
        /// <summary>
        /// Id the next Edit, Delete or MoveElement acts on; an empty string means no selection and
        /// makes each of those return early.
        /// </summary>
        public string SelectedElementId = "";

        #region Constructors

        public FixedList()
        {
            Values = new Dictionary<string, string[]>();

            InitializeComponent();

            // Seeding the delegates here lets every raise site call Invoke without a null check.
            _ADD_EVENT = new EventHandler(OnAddElement);
            _ADDED_EVENT = new EventHandler(OnAddedElement);
            _EDIT_EVENT = new EventHandler(OnEditElement);
            _EDITED_EVENT = new EventHandler(OnEditedElement);
            _DELETED_EVENT = new EventHandler(OnDeletedElement);
            _MOVED_EVENT = new EventHandler(OnMovedElement);
        }

        #endregion

        #region Public Methods

        public void Add(string id, string[] element)
        {
            // Dictionary.Add throws ArgumentException on a duplicate id before any grid row is
            // created, so the dictionary and grid stay in step.
            Values.Add(id, element);
            // GetRowVals pads or trims the element to the grid's column count.
            ValuesDgv.Rows.Add(GetRowVals(id, element));
            // Marks only the row carrying the new id as selected and scrolls so that row is the
            // first one displayed.
            for (int i = 0; i < ValuesDgv.Rows.Count; i++)
            {
                ValuesDgv.Rows[i].Selected = ValuesDgv.Rows[i].Cells["Id"].Value.ToString() == id;
                if (ValuesDgv.Rows[i].Selected)
                    ValuesDgv.FirstDisplayedScrollingRowIndex = i;
            }

            _ADDED_EVENT.Invoke(this, EventArgs.Empty);
        }

        public void Add(string id, string[] element, bool locked)
        {
            // The lock is recorded before the row is added; Delete and the context menu check
            // LockedRows by id.
            if (locked)
                LockedRows.Add(id);

            Add(id, element);
        }

        public void Add(string[] element)
        {
            Add(MPluginsCommon.ShortId(), element);
        }


        public void Edit(string[] element)
        {
            // Without a selection nothing changes and EditedElement is not raised.
            if (string.IsNullOrEmpty(SelectedElementId))
                return;

            // An unknown id leaves both data and grid unchanged but still raises EditedElement
            // below.
            if (Values.ContainsKey(SelectedElementId))
            {
                Values[SelectedElementId] = element;
                for (int i = 0; i < ValuesDgv.Rows.Count; i++)
                {
                    if (ValuesDgv.Rows[i].Cells["Id"].Value.ToString() == SelectedElementId)
                    {
                        // Column 0 is the id, so cells 1 onward take element[0], element[1], and
                        // so on, and a hidden value column is left untouched. Example: three
                        // columns, UseValueColumn false and element ["a","b"] give numberOfColumns
                        // 2, so only the name cell becomes "a" while the dictionary stores both
                        // strings.
                        int numberOfColumns = (UseValueColumn ? ValuesDgv.Columns.Count : ValuesDgv.Columns.Count - 1);
                        // Capping at element.Length + 1 keeps element[j - 1] inside the array when
                        // fewer values than columns are given.
                        if (numberOfColumns > element.Length + 1)
                            numberOfColumns = element.Length + 1;

                        for (int j = 1; j < numberOfColumns; j++)
                        {
                            ValuesDgv.Rows[i].Cells[j].Value = element[j - 1];
                        }
                        break;
                    }
                }
            }

            // Raised with null EventArgs, whereas Add passes EventArgs.Empty.
            _EDITED_EVENT.Invoke(this, null);
        }

        public void Edit(string id, string[] element)
        {
            SelectedElementId = id;

            Edit(element);
        }


        public void Delete()
        {
            // Locked rows and an empty selection are ignored silently, with no DeletedElement
            // event.
            if (string.IsNullOrEmpty(SelectedElementId) || LockedRows.Contains(SelectedElementId))
                return;

            Values.Remove(SelectedElementId);
            // Values is replaced by a fresh dictionary of the remaining entries, so a caller
            // holding the old Values reference no longer sees later changes.
            Values = Values.ToDictionary(x => x.Key, x => x.Value);
            for (int i = 0; i < ValuesDgv.Rows.Count; i++)
            {
                if (ValuesDgv.Rows[i].Cells["Id"].Value.ToString() == SelectedElementId)
                {
                    // Only the first grid row with the id is removed, and the id stays in
                    // SelectedElementId.
                    ValuesDgv.Rows.RemoveAt(i);
                    break;
                }
            }

            _DELETED_EVENT.Invoke(this, null);
        }

        public void Delete(string id)
        {
            SelectedElementId = id;

            Delete();
        }


        /// <summary>
        /// Builds one cell per grid column: the id in slot 0, then element values, with missing or
        /// empty entries as "". Example: three columns and element ["x"] yield [id, "x", ""];
        /// entries beyond the column count are dropped.
        /// </summary>
        private object[] GetRowVals(string id, string[] element)
        {
            var res = new object[ValuesDgv.Columns.Count];
            res[0] = id;
            for (int i = 1; i < res.Length; i++)
            {
                if (element.Length > i - 1 && !string.IsNullOrEmpty(element[i - 1]))
                    res[i] = element[i - 1];
                else
                    res[i] = "";
            }
            return res;
        }

        /// <summary>
        /// Only acts when both named columns exist. With the value column shown, the name column
        /// stops filling and the value column, set to Fill in the designer, takes the spare width;
        /// when hidden, the name column fills the row.
        /// </summary>
        private void ChangeValueColumnSettings()
        {
            if (ValuesDgv.Columns.Contains("NameColumn") && ValuesDgv.Columns.Contains("ValueColumn"))
            {
                if (_UseValueColumn)
                    ValuesDgv.Columns["NameColumn"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                else
                    ValuesDgv.Columns["NameColumn"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                ValuesDgv.Columns["ValueColumn"].Visible = _UseValueColumn;
            }
        }

        #region Move

        /// <summary>
        /// Moves the selected entry by offset positions in Values' enumeration order, then rebuilds
        /// every grid row from the reordered dictionary. A move that would leave the range 0 to
        /// Count-1 does nothing and raises no event.
        /// </summary>
        public void MoveElement(int offset)
        {
            if (string.IsNullOrEmpty(SelectedElementId) || !Values.ContainsKey(SelectedElementId))
                return;

            // Position of the selected key in the current enumeration order.
            int currentIndex = Values.ToList().IndexOf(Values.First(x => x.Key == SelectedElementId));
            int newIndex = offset + currentIndex;

            if (newIndex < 0 || newIndex >= Values.Count)
                return;

            var selectedValue = Values[SelectedElementId];
            var newDiv = new Dictionary<string, string[]>();
            int i = 0;
            // Copies every other entry in order, counting i only for those, and inserts the
            // selected entry just before the entry that lands at newIndex. Example: A,B,C,D with B
            // selected and offset 1 gives newIndex 2; copying C makes i 2, so B is inserted before
            // D, giving A,C,B,D.
            foreach (var kvp in Values)
            {
                if (newIndex == i) //Inject the selected value at the desired position
                    newDiv.Add(SelectedElementId, selectedValue);

                if (kvp.Key != SelectedElementId)
                {
                    newDiv.Add(kvp.Key, kvp.Value);
                    i++;
                }
            }
            // Example: A,B,C,D with C moved down gives newIndex 3; the loop ends with i at 3
            // without inserting, so C is appended, giving A,B,D,C.
            if (newDiv.Count != Values.Count) //If count mismatch, the new element was not injected (it is at the end of the list)
                newDiv.Add(SelectedElementId, selectedValue);

            Values = newDiv; //Display values now match new list
            // Rows are recreated with the id first and the raw value arrays after it, not through
            // GetRowVals, so the arrays are not padded to the column count. Colors and locks
            // follow their rows because both are keyed by id.
            ValuesDgv.Rows.Clear();
            foreach (var kvp in Values)
            {
                var arr = new string[kvp.Value.Length + 1];
                arr[0] = kvp.Key;
                kvp.Value.CopyTo(arr, 1);
                ValuesDgv.Rows.Add(arr);
            }

            // The moved row now sits at newIndex, so reselecting it there lets repeated key
            // presses or button clicks keep moving the same entry.
            ValuesDgv.Rows[newIndex].Selected = true;

            _MOVED_EVENT.Invoke(this, null);
        }

        public void MoveElement(string id, int offset)
        {
            SelectedElementId = id;

            MoveElement(offset);
        }

        #endregion


        /// <summary>
        /// Only rows and Values are cleared; SelectedElementId, LockedRows and RowsColors keep
        /// their ids, and no event is raised.
        /// </summary>
        public void Clear()
        {
            Values.Clear();
            ValuesDgv.Rows.Clear();
        }


        /// <summary>
        /// The color is read during cell formatting, so it shows the next time the grid formats
        /// that row's cells.
        /// </summary>
        public void SetElementColor(string id, Color color)
        {
            if (RowsColors.ContainsKey(id))
                RowsColors[id] = color;
            else
                RowsColors.Add(id, color);
        }

        public void SetDefaultElementColor(string id)
        {
            if (RowsColors.ContainsKey(id))
                RowsColors.Remove(id);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Empty hooks seeded into the event delegates by the constructor; subclasses override them
        /// to react without subscribing.
        /// </summary>
        protected virtual void OnAddElement(object sender, EventArgs e)
        {
        }

        protected virtual void OnAddedElement(object sender, EventArgs e)
        {
        }

        protected virtual void OnEditElement(object sender, EventArgs e)
        {
        }

        protected virtual void OnEditedElement(object sender, EventArgs e)
        {
        }

        protected virtual void OnDeletedElement(object sender, EventArgs e)
        {
        }

        protected virtual void OnMovedElement(object sender, EventArgs e)
        {
        }

        #endregion

        #region Context Menu

        private void AddMenuItem_Click(object sender, System.EventArgs e)
        {
            _ADD_EVENT.Invoke(this, e);
        }

        private void EditMenuItem_Click(object sender, System.EventArgs e)
        {
            _EDIT_EVENT.Invoke(this, e);
        }

        /// <summary>
        /// Goes through Delete, which refuses locked rows regardless of the menu item's state.
        /// </summary>
        private void DeleteMenuItem_Click(object sender, System.EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Runs when ElementsMenu.Show is called and overrides the Enabled values set by the mouse
        /// handler, additionally disabling Edit and Delete for locked rows. Add stays available
        /// with or without a selection.
        /// </summary>
        private void ElementsMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool hasSelections = !string.IsNullOrEmpty(SelectedElementId);

            EditMenuItem.Enabled = hasSelections && !LockedRows.Contains(SelectedElementId);
            DeleteMenuItem.Enabled = hasSelections && !LockedRows.Contains(SelectedElementId);
            AddMenuItem.Enabled = true;
        }


        private void ValuesDgv_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The selection is cleared first so a right-click outside any cell leaves no id
                // for the menu's Edit and Delete.
                SelectedElementId = "";
                var hitTest = ValuesDgv.HitTest(e.Location.X, e.Location.Y);

                var locationIsACell = hitTest.Type == DataGridViewHitTestType.Cell;

                DeleteMenuItem.Enabled = locationIsACell;
                EditMenuItem.Enabled = locationIsACell;

                foreach (DataGridViewRow row in ValuesDgv.Rows)
                    row.Selected = false;

                if (locationIsACell && hitTest.RowIndex >= 0)
                {
                    ValuesDgv.Rows[hitTest.RowIndex].Selected = true;
                    // The id comes from the Id column, not the row index, because indexes shift
                    // after moves and deletes.
                    SelectedElementId = ValuesDgv.Rows[hitTest.RowIndex].Cells["Id"].Value.ToString();
                }

                // Control.MousePosition is in screen coordinates, which this Show overload takes,
                // unlike e.Location, which is relative to the grid.
                Point cursorPosition = Control.MousePosition;
                ElementsMenu.Show(cursorPosition.X, cursorPosition.Y);
            }
        }

        private void ValuesDgv_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click will enable edit on click on row
            SelectedElementId = "";
            var hitTest = ValuesDgv.HitTest(e.Location.X, e.Location.Y);

            var locationIsACell = hitTest.Type == DataGridViewHitTestType.Cell;

            DeleteMenuItem.Enabled = locationIsACell;
            EditMenuItem.Enabled = locationIsACell;

            foreach (DataGridViewRow row in ValuesDgv.Rows)
                row.Selected = false;

            if (locationIsACell && hitTest.RowIndex >= 0)
            {
                ValuesDgv.Rows[hitTest.RowIndex].Selected = true;
                SelectedElementId = ValuesDgv.Rows[hitTest.RowIndex].Cells["Id"].Value.ToString();
            }

            // EditElement is raised even when the double-click missed a cell, in which case
            // SelectedElementId is empty.
            _EDIT_EVENT.Invoke(this, e);
        }
        #endregion

        #region Buttons

        private void UpBtn_Click(object sender, EventArgs e)
        {
            // The move acts on the row currently selected in the grid; with no selected row the id
            // stays empty and MoveElement does nothing.
            SelectedElementId = "";
            if (ValuesDgv.SelectedRows.Count > 0 && ValuesDgv.SelectedRows[0].Cells["Id"].Value != null)
                SelectedElementId = ValuesDgv.SelectedRows[0].Cells["Id"].Value.ToString();

            MoveElement(-1);
        }

        private void DownBtn_Click(object sender, EventArgs e)
        {
            SelectedElementId = "";
            if (ValuesDgv.SelectedRows.Count > 0 && ValuesDgv.SelectedRows[0].Cells["Id"].Value != null)
                SelectedElementId = ValuesDgv.SelectedRows[0].Cells["Id"].Value.ToString();

            MoveElement(1);
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            _ADD_EVENT.Invoke(this, e);
        }
        #endregion

        #region Inputs

        private void ValuesDgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (ValuesDgv.SelectedRows.Count > 0)
            {
                // Every key press over a selected row updates SelectedElementId, not only Delete
                // and the arrow keys.
                SelectedElementId = ValuesDgv.SelectedRows[0].Cells["Id"].Value.ToString();
                if (e.KeyCode == Keys.Delete)
                    Delete();
                else if (CanMove && e.KeyCode == Keys.Up)
                {
                    MoveElement(-1);
                    // Marking the key handled stops the grid's own arrow navigation from moving
                    // the selection away from the row MoveElement just reselected.
                    e.Handled = true;
                }
                else if (CanMove && e.KeyCode == Keys.Down)
                {
                    MoveElement(1);
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Formatting

        private void ValuesDgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // The row's id is looked up for each formatted cell, so every cell of a colored
                // row gets the same background.
                var id = ValuesDgv.Rows[e.RowIndex].Cells["Id"].Value.ToString();

                if (RowsColors.ContainsKey(id))
                    e.CellStyle.BackColor = RowsColors[id];
            }
        }

        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixedList));
            this.SmallImageList = new System.Windows.Forms.ImageList(this.components);
            this.ValuesDgv = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ElementsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BtnPanel = new System.Windows.Forms.Panel();
            this.DownBtn = new System.Windows.Forms.Button();
            this.UpBtn = new System.Windows.Forms.Button();
            this.AddBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ValuesDgv)).BeginInit();
            this.ElementsMenu.SuspendLayout();
            this.BtnPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SmallImageList
            // 
            this.SmallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallImageList.ImageStream")));
            this.SmallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallImageList.Images.SetKeyName(0, "up_16.png");
            this.SmallImageList.Images.SetKeyName(1, "down_16.png");
            this.SmallImageList.Images.SetKeyName(2, "plus_16.png");
            this.SmallImageList.Images.SetKeyName(3, "delete_16.png");
            // 
            // ValuesDgv
            // 
            this.ValuesDgv.AccessibleDescription = null;
            this.ValuesDgv.AccessibleName = null;
            this.ValuesDgv.AllowUserToAddRows = false;
            this.ValuesDgv.AllowUserToDeleteRows = false;
            this.ValuesDgv.AllowUserToResizeRows = false;
            resources.ApplyResources(this.ValuesDgv, "ValuesDgv");
            this.ValuesDgv.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.ValuesDgv.BackgroundImage = null;
            this.ValuesDgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ValuesDgv.ColumnHeadersVisible = false;
            this.ValuesDgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.NameColumn,
            this.ValueColumn});
            this.ValuesDgv.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.ValuesDgv.Font = null;
            this.ValuesDgv.MultiSelect = false;
            this.ValuesDgv.Name = "ValuesDgv";
            this.ValuesDgv.RowHeadersVisible = false;
            this.ValuesDgv.RowTemplate.Height = 21;
            this.ValuesDgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ValuesDgv.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ValuesDgv_MouseClick);
            this.ValuesDgv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ValuesDgv_MouseDoubleClick);
            this.ValuesDgv.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.ValuesDgv_CellFormatting);
            this.ValuesDgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValuesDgv_KeyDown);
            // 
            // Id
            // 
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.FillWeight = 200F;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ValueColumn
            // 
            this.ValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ValueColumn, "ValueColumn");
            this.ValueColumn.Name = "ValueColumn";
            this.ValueColumn.ReadOnly = true;
            // 
            // ElementsMenu
            // 
            this.ElementsMenu.AccessibleDescription = null;
            this.ElementsMenu.AccessibleName = null;
            resources.ApplyResources(this.ElementsMenu, "ElementsMenu");
            this.ElementsMenu.BackgroundImage = null;
            this.ElementsMenu.Font = null;
            this.ElementsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddMenuItem,
            this.EditMenuItem,
            this.DeleteMenuItem});
            this.ElementsMenu.Name = "LabelsMenu";
            this.ElementsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ElementsMenu_Opening);
            // 
            // AddMenuItem
            // 
            this.AddMenuItem.AccessibleDescription = null;
            this.AddMenuItem.AccessibleName = null;
            resources.ApplyResources(this.AddMenuItem, "AddMenuItem");
            this.AddMenuItem.BackgroundImage = null;
            this.AddMenuItem.Name = "AddMenuItem";
            this.AddMenuItem.ShortcutKeyDisplayString = null;
            this.AddMenuItem.Click += new System.EventHandler(this.AddMenuItem_Click);
            // 
            // EditMenuItem
            // 
            this.EditMenuItem.AccessibleDescription = null;
            this.EditMenuItem.AccessibleName = null;
            resources.ApplyResources(this.EditMenuItem, "EditMenuItem");
            this.EditMenuItem.BackgroundImage = null;
            this.EditMenuItem.Name = "EditMenuItem";
            this.EditMenuItem.ShortcutKeyDisplayString = null;
            this.EditMenuItem.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // DeleteMenuItem
            // 
            this.DeleteMenuItem.AccessibleDescription = null;
            this.DeleteMenuItem.AccessibleName = null;
            resources.ApplyResources(this.DeleteMenuItem, "DeleteMenuItem");
            this.DeleteMenuItem.BackgroundImage = null;
            this.DeleteMenuItem.Name = "DeleteMenuItem";
            this.DeleteMenuItem.ShortcutKeyDisplayString = null;
            this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            // 
            // BtnPanel
            // 
            this.BtnPanel.AccessibleDescription = null;
            this.BtnPanel.AccessibleName = null;
            resources.ApplyResources(this.BtnPanel, "BtnPanel");
            this.BtnPanel.BackgroundImage = null;
            this.BtnPanel.Controls.Add(this.DownBtn);
            this.BtnPanel.Controls.Add(this.UpBtn);
            this.BtnPanel.Controls.Add(this.AddBtn);
            this.BtnPanel.Font = null;
            this.BtnPanel.Name = "BtnPanel";
            // 
            // DownBtn
            // 
            this.DownBtn.AccessibleDescription = null;
            this.DownBtn.AccessibleName = null;
            resources.ApplyResources(this.DownBtn, "DownBtn");
            this.DownBtn.BackgroundImage = null;
            this.DownBtn.Font = null;
            this.DownBtn.ImageList = this.SmallImageList;
            this.DownBtn.Name = "DownBtn";
            this.DownBtn.UseVisualStyleBackColor = true;
            this.DownBtn.Click += new System.EventHandler(this.DownBtn_Click);
            // 
            // UpBtn
            // 
            this.UpBtn.AccessibleDescription = null;
            this.UpBtn.AccessibleName = null;
            resources.ApplyResources(this.UpBtn, "UpBtn");
            this.UpBtn.BackgroundImage = null;
            this.UpBtn.Font = null;
            this.UpBtn.ImageList = this.SmallImageList;
            this.UpBtn.Name = "UpBtn";
            this.UpBtn.UseVisualStyleBackColor = true;
            this.UpBtn.Click += new System.EventHandler(this.UpBtn_Click);
            // 
            // AddBtn
            // 
            this.AddBtn.AccessibleDescription = null;
            this.AddBtn.AccessibleName = null;
            resources.ApplyResources(this.AddBtn, "AddBtn");
            this.AddBtn.BackgroundImage = null;
            this.AddBtn.Font = null;
            this.AddBtn.ImageList = this.SmallImageList;
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // FixedList
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.ValuesDgv);
            this.Controls.Add(this.BtnPanel);
            this.Font = null;
            this.Name = "FixedList";
            ((System.ComponentModel.ISupportInitialize)(this.ValuesDgv)).EndInit();
            this.ElementsMenu.ResumeLayout(false);
            this.BtnPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.ImageList SmallImageList;
        private System.Windows.Forms.DataGridView ValuesDgv;
        private System.Windows.Forms.Button AddBtn;
        private System.Windows.Forms.Button DownBtn;
        private System.Windows.Forms.Button UpBtn;
        private System.Windows.Forms.ContextMenuStrip ElementsMenu;
        private System.Windows.Forms.ToolStripMenuItem AddMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;
        private System.Windows.Forms.Panel BtnPanel;
        /// <summary>
        /// The Id column is added first, so it is column 0; GetRowVals, Edit and the rebuild in
        /// MoveElement put the id at index 0 and the values from index 1.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValueColumn;
    }
}
