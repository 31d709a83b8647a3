/*
 * Lists settings objects in a grid on the left of a split panel and shows an editor control for
 * the current row on the right. Tune or TuneObjects fills the working list, and OnLoad binds the
 * grid to it and selects the first row. Moving the current cell builds an editor for that row's
 * settings, or reuses the one cached for it. Cell validation asks the current editor to read back
 * its settings and keeps the user on the row if that fails. The Add and Delete buttons hand
 * creation and deletion to DelegateAdd and DelegateDelete, and deleted items that were not new are
 * collected in DeletedObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Solrovan;
using Solrovan.Forms;
using D3API.Common.Tunable;

namespace D3API.Common.Forms
{
    public partial class MultiplyPropertyEditorUserControl : UserControl, ITunable, IDisposable
    {

        #region constructors && destructors
        public MultiplyPropertyEditorUserControl()
        {
            InitializeComponent();
            btnNew.Text = Properties.Resources.Add;  btnDelete.Text = Properties.Resources.Delete;
            // Cached editors are not children of this control unless shown, so they are disposed
            // here and the cache emptied when the control is disposed.
            Disposed += delegate { foreach (var v in _TunableControls) v.Value.Dispose(); _TunableControls.Clear(); };
        }
        #endregion
        #region public properties

        /// <summary>
        /// When true, shows both buttons, undocks the split container and sets its height to end 10
        /// pixels above the Add button; when false, hides the buttons and lets the split container
        /// fill the control.
        /// </summary>
        public bool ElementsEditCtrl { get { return elementsEditCtrl; } set { elementsEditCtrl = value;  btnNew.Visible = elementsEditCtrl; btnDelete.Visible = elementsEditCtrl; PropertiesSplitContainer.Dock = (elementsEditCtrl ? DockStyle.None : DockStyle.Fill); if (elementsEditCtrl) PropertiesSplitContainer.Height = btnNew.Location.Y - 10; }}
        public virtual object TunableSettings
        {
            get
            {
                return TunableObjects;
            }
            set
            {
                // Only a different enumerable of settings objects replaces the list; the same
                // instance or a value of any other type is ignored without error.
                if (TunableObjects != value && value is IEnumerable<ISettingsObject>)
                    Tune((IEnumerable<ISettingsObject>)value);
            }
        }
        public IEnumerable<ISettingsObject> TunableObjects
        {
            get
            {
                return _TunableObjects;
            }
        }
        public IEnumerable<ISettingsObject> DeletedObjects
        {
            get
            {
                return _DeletedObjects;
            }
        }
        #endregion
        #region edith settings
        #region add items
        /// <summary>
        /// Wraps each non-null item in a SettingsObject whose title comes from the property named
        /// by name_property, then hands the list to Tune; for example three items with one null
        /// give two rows.
        /// </summary>
        public void TuneObjects(IEnumerable settingsObjects, string name_property)
        {
            var objs = new SortBindingList<ISettingsObject>();
            foreach (var o in settingsObjects)
            {
                if(o!=null)
                    objs.Add(newSettingsObject(o, name_property));
            }
            Tune(objs);
        }





        /// <summary>
        /// Copies the objects into a new sortable binding list. The grid is bound only in OnLoad,
        /// so the list current at load time is the one the grid shows.
        /// </summary>
        public void Tune(IEnumerable<ISettingsObject> settingsObjects)
        {
            _TunableObjects = new SortBindingList<ISettingsObject>();
            foreach (var o in settingsObjects)
                _TunableObjects.Add(o);
        }

        #endregion
        #region communication with dataGridView (add, remove, select, save, load)
        /// <summary>
        /// Builds the single read-only Title column by hand, since column auto-generation is off,
        /// and binds the grid to the current working list.
        /// </summary>
        private void LoadTunableObjects()
        {
            gridItems.RowHeadersVisible = false;
            gridItems.MultiSelect = false;
            gridItems.AutoGenerateColumns = false;
           
            var col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = "Title";
            col.Name = Properties.Resources.txt_PropertyColumnName;
            col.Resizable = DataGridViewTriState.False;
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gridItems.Columns.Add(col);
            gridItems.DataSource = _TunableObjects;
        }
        /// <summary>
        /// Takes the row of the first selected cell, with MultiSelect off at most one row; returns
        /// null when nothing is selected.
        /// </summary>
        private ISettingsObject selectedObject
        {
            get
            {
                if (gridItems.SelectedCells.Count == 0) return null;
                return (ISettingsObject)gridItems.SelectedCells[0].OwningRow.DataBoundItem;
            }
        }
        /// <summary>
        /// Inserts the new object at the selected row's index, which pushes the selected object one
        /// row down, or appends it when nothing is selected. Example: a selection at index 2 puts
        /// the new object at 2 and the old one at 3; with select_it, row 2 becomes the only
        /// selected row.
        /// </summary>
        private void addItem(ISettingsObject to_add, ISettingsObject after, bool select_it)
        {
            var item = selectedObject;
            var idx = -1;
            if (item != null)
                idx = _TunableObjects.IndexOf(item);
            if (idx >= 0)
                _TunableObjects.Insert(idx, to_add);
            else
            {
                _TunableObjects.Add(to_add);
                idx = _TunableObjects.Count - 1;
            }
            if (select_it)
                foreach (DataGridViewRow row in gridItems.Rows)
                    row.Selected =  row.Index == idx;
        }
        private void gridItems_SelectionChanged(object sender, EventArgs e)
        {

        }
        private void SetFirstSelection()
        {
            if (gridItems.Rows.Count == 0) return;
            gridItems.Rows[0].Selected = true;
        }
        /// <summary>
        /// A missing or unbound current row clears the editor panel; otherwise the row's Settings
        /// object is shown.
        /// </summary>
        private void gridItems_CurrentCellChanged(object sender, EventArgs e)
        {

            if (gridItems.CurrentRow == null || gridItems.CurrentRow.DataBoundItem == null)
            {
                CreateEditorView(null); return;
            }

            var o = ((ISettingsObject)gridItems.CurrentRow.DataBoundItem);
            CreateEditorView(o.Settings);

        }
        /// <summary>
        /// Runs only while the grid has focus, so trying to leave a row while the editor holds
        /// input it cannot read back cancels the move and keeps the current cell.
        /// </summary>
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!gridItems.Focused) return;
            e.Cancel = !CheckControlSettings();
        }
        #endregion
        #region edit controls
        /// <summary>
        /// Clearing Panel2 detaches the previous editor without disposing it, so it stays usable
        /// from the cache.
        /// </summary>
        private void setControlToPanel(Control ctrl)
        {
            PropertiesSplitContainer.Panel2.Controls.Clear();
            if (ctrl != null)
                PropertiesSplitContainer.Panel2.Controls.Add(ctrl);
        }
        /// <summary>
        /// Editors are keyed by the settings object they edit, so returning to a row reuses its
        /// editor. The editor gets the settings again each time it is shown and becomes the one
        /// CheckControlSettings reads.
        /// </summary>
        private void CreateEditorView(object settingsObj)
        {
            if (settingsObj == null)
            { setControlToPanel(null); return; }
            Control ctrl = null;
            if (!_TunableControls.ContainsKey(settingsObj))
            {
                ctrl = TunableHelpers.CreateEditorControl(settingsObj);
                _TunableControls[settingsObj] = ctrl;

            }
            else ctrl = _TunableControls[settingsObj];

            // Controls from TunableHelpers must implement ITunable, or this cast throws
            // InvalidCastException.
            currentEditor = (ITunable)ctrl;

            currentEditor.TunableSettings = settingsObj;

            ctrl.Dock = DockStyle.Fill;
            setControlToPanel(ctrl);
        }
        /// <summary>
        /// Creates a wrapper with a null first argument, the given state (Present by default) and
        /// the title property name.
        /// </summary>
        private SettingsObject newSettingsObject(object object_to_edit, string property_name = null, SettingsObjectStates state = SettingsObjectStates.Present)
        {
            return new SettingsObject(null, object_to_edit,state) { TitlePropertyName = property_name };
        }

        #endregion
        #endregion
        #region events

        /// <summary>
        /// DelegateAdd receives the selected object's Settings, or null with no selection, and
        /// returns the new object; a null result cancels the add. The object is marked New so that
        /// deleting it later drops it without recording it.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (DelegateAdd == null) return;
            
            var sel = selectedObject;
            var o = DelegateAdd(sel == null ? null : sel.Settings) ;
            if (o == null) return;
            o.State = SettingsObjectStates.New;

            addItem(o, sel, true);
        }

        /// <summary>
        /// After confirmation DelegateDelete runs before the list changes. An object still marked
        /// New is simply removed; any other is marked Deleted, kept in _DeletedObjects and removed
        /// from the grid's list.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var sel = selectedObject;

            if (sel == null) return;
            if (MessageBox.Show("Are you really want to delete following items?\n"+selectedObject.Title, "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                return;

            if (DelegateDelete != null)
                DelegateDelete(sel);

            if (sel.State == SettingsObjectStates.New)
            { _TunableObjects.Remove(sel); }
            else
            { sel.State = SettingsObjectStates.Deleted;  _DeletedObjects.Add(sel); _TunableObjects.Remove(sel); }
          
        }

        /// <summary>
        /// Reading TunableSettings is the check: an editor rejects its input by returning null or
        /// throwing FentetorTunableSettingsException. Other exceptions are not caught here.
        /// </summary>
        internal bool CheckControlSettings()
        {
            // With no editor shown there is nothing to check, so the row change is allowed.
            if (currentEditor == null) return true;
            try { var x = currentEditor.TunableSettings; if (x == null) return false; }
            catch (FentetorTunableSettingsException ex)
            {
                MessageBox.Show(ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disposes every cached editor, including ones not currently shown, before the base
        /// control.
        /// </summary>
        public void Dispose()
        {
            foreach (var v in _TunableControls) 
                v.Value.Dispose();
            _TunableControls.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Binding happens here rather than in the constructor, so Tune or TuneObjects must run
        /// before the control loads.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            LoadTunableObjects();
            SetFirstSelection();
        }
        #endregion

        #region private

        /// <summary>
        /// Collects removed objects that existed before editing; Tune does not clear it.
        /// </summary>
        private List<ISettingsObject> _DeletedObjects = new List<ISettingsObject>();
        private bool elementsEditCtrl;
        private SortBindingList<ISettingsObject> _TunableObjects;
        /// <summary>
        /// Editor controls keyed by the settings object they edit.
        /// </summary>
        private Dictionary<object,Control> _TunableControls = new Dictionary<object,Control>();
        /// <summary>
        /// Editor currently in Panel2, or null; read by CheckControlSettings.
        /// </summary>
        private ITunable currentEditor;


        /// <summary>
        /// Called with the selected object's Settings, or null, to create a new item; while it is
        /// null the Add button does nothing.
        /// </summary>
        public Func<object, ISettingsObject> DelegateAdd;
        /// <summary>
        /// Optional callback run after delete confirmation, before the list changes.
        /// </summary>
        public Action<ISettingsObject> DelegateDelete;
        #endregion

    }
}
