namespace MediaPlanner
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Data;
	using System.Drawing;
	using System.Text;
	
	#region DataGridViewFilter

	/// <summary>
	/// Data grid view filter component. Intellisense grid filter.
	/// Usage: 1) Set Grid property 2) Click Ctrl+F.
	/// </summary>
	public class DataGridViewFilter : Component
	{
		public DataGridViewFilter()
		{ }

		public DataGridViewFilter(IContainer container) 
		{
			container.Add(this); 
		}

		/// <summary>
		/// Working mode.
		/// </summary>
		public enum Mode
		{
			/// <summary>
			/// Normal mode.
			/// </summary>
			Normal,

			/// <summary>
			/// User is entering filter.
			/// </summary>
			FilterInput,

			/// <summary>
			/// Grid is has been filtered
			/// </summary>
			Filtered
		}

		/// <summary>
		/// Grid to manipulate.
		/// </summary>
		public DataGridView Grid
		{
			get { return this.grid; }
			set { this.grid = value; }
		}

		/// <summary>
		/// Current filter mode.
		/// </summary>
		public Mode FilterMode
		{
			get {
				if(this.filterTable != null) { return Mode.FilterInput; }
				else { return this.filtered? Mode.Filtered : Mode.Normal; }
			}
		}

		/// <summary>
		/// Advance to next filter mode.
		/// </summary>
		public void NextMode()
		{
			switch(this.FilterMode) 
			{
				case Mode.Normal: this.InputFilter(); break;
				case Mode.FilterInput: this.AcceptFilter(); break;
				default: this.RemoveFilter(); break;
			}
		}

		/// <summary>
		/// Verify grid and its data source.
		/// </summary>
		void Initialize()
		{
			#region Verify grid is intitialize
			if(this.grid == null) { throw new ArgumentNullException("grid", "Grid property isn't initialized"); }
			object dataSource = this.grid.DataSource;
			// A DataSet or DataTable exposes its rows through IListSource, so the real list is
			// taken from it before the type checks.
			if(dataSource is IListSource)
			{
				dataSource = ((IListSource) dataSource).GetList();
			}
			// The list must support both string filters and typed property descriptors, because
			// the filter table is built from those descriptors and the result is applied as a
			// Filter string.
			if(! (dataSource is IBindingListView) || ! (dataSource is ITypedList))
			{
				throw new ArgumentException("Grids's DataSource is not IBindingListView or ITypedList");
			}

			this.dataSource = (IBindingListView) dataSource;
			#endregion
		}

		/// <summary>
		/// Fire input mode
		/// </summary>
		void InputFilter()
		{
			// This is set before Initialize, so a throw there leaves the component reporting
			// itself as in progress.
			this.inProgress = true;

			this.Initialize();

			#region Store current grid state

			// remember original DataSource and columns
			this.originalDS = this.grid.DataSource;
			this.originalDataMember = this.grid.DataMember;
			this.originalColumns = new DataGridViewColumn[this.grid.Columns.Count];
			foreach(DataGridViewColumn column in this.grid.Columns)
			{
				//original columns cloned to set in back order
				DataGridViewColumn col = (DataGridViewColumn) column.Clone();
				// Clones are stored by DisplayIndex rather than collection order, so combo column
				// i and items[i] follow the on-screen order and AcceptFilter restores columns in
				// that order.
				this.originalColumns[column.DisplayIndex] = col;
			}
			this.originalFilter = this.dataSource.Filter;
			this.originalReadOnly = this.grid.ReadOnly;
			this.originalSelectionMode = this.grid.SelectionMode;
			#endregion

			// to store items for each colum
			List<SortedDictionary<string,bool>> items = this.FormGridData();

			// grid is frozen to repaint
			((ISupportInitialize) this.grid).BeginInit();
			this.grid.SuspendLayout();

			// create table for filter input mode with one row for user entering
			this.SetupFilterTable();
			// The single-row filter table is bound instead of the real data, so choices never
			// touch the user's rows.
			this.newDS = this.filterTable.DefaultView;
			this.newDS.AllowDelete = false;
			this.newDS.AllowNew = false;

			// set filter DataSource, make grid editable and for cell selection
			this.grid.DataSource = this.newDS;
			this.grid.DataMember = null;
			this.grid.ReadOnly = false;
			// The grid is made editable here so the filter row can be typed into; the original
			// ReadOnly is restored on accept.
			this.grid.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

			// remove original columns
			this.grid.Columns.Clear();

			// subscribe to track combobox edit
			this.grid.CurrentCellDirtyStateChanged += new EventHandler(CurrentCellDirtyStateChanged);
			this.grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(EditingControlShowing);
			this.grid.CellValidating += new DataGridViewCellValidatingEventHandler(CellValidating);

			// make filter input columns as combo boxes
			DataGridViewComboBoxColumn[] cols = new DataGridViewComboBoxColumn[this.originalColumns.Length];
			for(int i = 0; i < cols.Length; i++)
			{	
				DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
				cols[i] = col;
				DataGridViewColumn ocol = this.originalColumns[i];
				col.DataPropertyName = ocol.DataPropertyName;
				col.HeaderText = ocol.HeaderText;
				col.Width = ocol.Width;
				col.Visible = ocol.Visible;
				col.AutoSizeMode = ocol.AutoSizeMode;
				col.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
				// set different back color for input row
				col.DefaultCellStyle.BackColor = SystemColors.Info;

				#region Fill up items - grid data for appropriate column and empty string
				// The empty first item lets the user clear a column's condition, and AcceptFilter
				// skips empty values.
				col.Items.Add("");
				// Hidden columns get an empty dictionary from FormGridData, so they offer only the
				// empty item.
				foreach(string item in items[i].Keys)
				{
					col.Items.Add(item);
				}
				#endregion
			}
			this.grid.Columns.AddRange(cols);

			
			// grid is unfrozen
			this.grid.ResumeLayout(true);
			((ISupportInitialize) this.grid).EndInit();
		}

		/// <summary>
		/// Create filter table with one row for user entering.
		/// </summary>
		void SetupFilterTable()
		{
			string name = ((ITypedList) this.dataSource).GetListName(null);
			PropertyDescriptorCollection props = ((ITypedList) this.dataSource).GetItemProperties(null);
			this.filterTable = new DataTable(name);
			foreach(PropertyDescriptor prop in props)
			{
				// Every filter column is typed as string, since each value is later quoted as text
				// in the filter expression.
				this.filterTable.Columns.Add(prop.Name, typeof(string));
			}

			// There is exactly one row; AcceptFilter reads only Rows[0].
			DataRow empty = this.filterTable.NewRow();
			this.filterTable.Rows.Add(empty);
		}

		/// <summary>
		/// Go through each column to get its items and fill in dictionary.
		/// </summary>
		/// <returns></returns>
		List<SortedDictionary<string,bool>> FormGridData()
		{
			List<SortedDictionary<string,bool>> columns = new List<SortedDictionary<string,bool>>();
			// grid original columns
			foreach(DataGridViewColumn column in this.originalColumns)
			{
				//dictionary that will store column data, for fasted data retrieving
				SortedDictionary<string,bool> items = new SortedDictionary<string,bool>();
				
				// remember column items
				if(column.Visible)
				{
					foreach(DataGridViewRow row in this.grid.Rows)
					{
						// The stored cell value is used, so the listed text matches the raw
						// value that the filter expression compares against.
						string value = Convert.ToString(row.Cells[column.Name].Value);
						// add to dictionary data of the grid
						items[value] = true;
					}
				}
				columns.Add(items);
			}
			return columns;
		}

		/// <summary>
		/// Prevent keys that may cause confusion to user.
		/// </summary>
		void EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			DataGridViewComboBoxEditingControl comboBox = e.Control as DataGridViewComboBoxEditingControl;
			// for filtering purposes combo box must have style DropDown because 
			// in DropDownList data changed programmatically isn't reflected
			if(comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDown)
			{
				comboBox.DropDownStyle = ComboBoxStyle.DropDown;
				comboBox.AutoCompleteMode = AutoCompleteMode.Append;
				comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
			}
		}

		/// <summary>
		/// Don't allow user enter new items.
		/// </summary>
		void CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridViewComboBoxCell currentCell = this.grid.CurrentCell as DataGridViewComboBoxCell;
			string value = Convert.ToString(e.FormattedValue);
			// An empty value is always accepted, meaning "no condition for this column".
			if(string.IsNullOrEmpty(value)) { return; }
			// A typed value that is not one of the items keeps the user in the cell.
			e.Cancel = ! currentCell.Items.Contains(value);
		}

		/// <summary>
		/// Handle changes in filter row: commit the edit and set the cell to the matching item.
		/// </summary>
		void CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			DataGridViewComboBoxCell combo = this.grid.CurrentCell as DataGridViewComboBoxCell;
			string currentValue = combo.EditedFormattedValue.ToString();
			DataGridViewComboBoxEditingControl comboEdit = this.grid.EditingControl as DataGridViewComboBoxEditingControl;

			// Committing on every dirty change pushes the selection into the filter row at once
			// instead of waiting for the cell to be left.
			if (this.grid.IsCurrentCellDirty) { this.grid.CommitEdit(DataGridViewDataErrorContexts.Commit); }
			if(combo != null && comboEdit != null)
			{
				// With Append autocomplete, the text may be a prefix; the first item starting with
				// it becomes the cell value.
				int index = comboEdit.FindString(currentValue);
				if(index >= 0) 
				{ 
					combo.Value = comboEdit.Items[index].ToString(); 
				}
			}
		}

		/// <summary>
		/// Accept filter and back to original mode.
		/// </summary>
		void AcceptFilter()
		{
            // Binding is suspended while columns and data source are swapped back, and resumed as
            // the last step.
            this.grid.BindingContext[this.dataSource].SuspendBinding();
            // remove current subscription
			this.grid.CurrentCellDirtyStateChanged -= new EventHandler(this.CurrentCellDirtyStateChanged);
			this.grid.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(this.EditingControlShowing);
			this.grid.CellValidating -= new DataGridViewCellValidatingEventHandler(this.CellValidating);

			DataTable table = this.filterTable;

            ((ISupportInitialize) this.grid).BeginInit();
            this.grid.SuspendLayout();

			#region Change back to original state
			this.grid.Columns.Clear();
			this.grid.Columns.AddRange(this.originalColumns);
			this.grid.SelectionMode = this.originalSelectionMode;
			#endregion

			#region Set filter
			// The new conditions are appended to whatever filter is already on the list, so
			// repeated filtering narrows the result further.
			System.Text.StringBuilder filterBuilder = new System.Text.StringBuilder(
				this.dataSource.Filter == null? "" : this.dataSource.Filter);
			DataRow row = table.Rows[0];
			foreach(DataColumn column in table.Columns)
			{
				string value = Convert.ToString(row[column]);
				if(! string.IsNullOrEmpty(value)) 
				{
					if(filterBuilder.Length > 0) { filterBuilder.Append(" AND "); }
					filterBuilder.Append(column.ColumnName);
					filterBuilder.Append(" = '");
					// Single quotes are doubled to keep the value a valid string literal in the
					// filter expression; for example O'Neil becomes 'O''Neil'.
					filterBuilder.Append(value.Replace("'", "''"));
					filterBuilder.Append("'");
				}
			}
			#endregion
			


			#region Remove filter table
			this.newFilter = filterBuilder.ToString();
			// The grid counts as filtered only if the resulting text differs from the filter held
			// before input began.
			this.filtered = this.newFilter != (this.originalFilter == null ? "" : this.originalFilter);
			this.dataSource.Filter = this.newFilter;
			this.filterTable = null;
			#endregion
			this.inProgress = false;

			this.grid.DataSource = this.originalDS;
			this.grid.DataMember = this.originalDataMember;
			this.grid.ReadOnly = this.originalReadOnly;
            
			this.grid.ResumeLayout(true);
            ((ISupportInitialize) this.grid).EndInit();
            
			this.originalDS = null;
			this.filterTable = null;

            this.grid.BindingContext[this.dataSource].ResumeBinding();
			this.inProgress = false;
		}

		/// <summary>
		/// Remove filter.
		/// </summary>
		void RemoveFilter()
		{
			// This goes back to the filter captured when input last began, dropping every
			// condition added since then.
			this.dataSource.Filter = this.originalFilter;
			this.filtered = false;
			this.newFilter = this.originalFilter;
		}

		/// <summary>
		/// Refresh filter, to change filter for already filtered grid.
		/// </summary>
		public void RefreshFilter()
		{
			// While input is open the data source is swapped out, so a refresh then is skipped.
			if(this.inProgress) { return; }
		
			this.Initialize();
			this.inProgress = true;
			// This re-applies the last accepted filter text, for example after the underlying list
			// has been reloaded.
			this.dataSource.Filter = this.newFilter;
			this.inProgress = false;
		}

		/// <summary>
		/// Is Filter dialog under way.
		/// </summary>
		public bool IsInProgress
		{
			get { return this.inProgress; }
		}

		private DataGridView grid;
		/// <summary>
		/// It starts empty so the comparison in AcceptFilter has a baseline before any input has
		/// run.
		/// </summary>
		private string originalFilter = "";
		private object originalDS;
		private string originalDataMember;
		private bool filtered;
		private DataGridViewColumn[] originalColumns;
		private bool originalReadOnly;
		private DataGridViewSelectionMode originalSelectionMode;
		private DataTable filterTable;
		private IBindingListView dataSource;
		private string newFilter;
		private bool inProgress;
		private DataView newDS;
	}

	#endregion //DataGridViewFilter

	public class DecrementTrailers : IDisposable
	{
		MediaPlanner.MediaGridView mediaGridView;

		MediaGrid MediaGrid {
			get {
				return this.mediaGridView.MediaGrid;
			}
		}

		/// <summary>
		/// Each day's block list fetched by GetBlocks is kept here and disposed together with this
		/// object.
		/// </summary>
		System.Collections.Generic.LinkedList<GridBlockList> disposeList = new System.Collections.Generic.LinkedList<GridBlockList>();
		Wintellect.PowerCollections.Set<MediaPlanner.ObjectModel.GridBlock> modifiedBlocks = new Wintellect.PowerCollections.Set<MediaPlanner.ObjectModel.GridBlock>();

		System.DateTime? beginDate;
		System.DateTime? endDate;

		public DecrementTrailers (MediaPlanner.MediaGridView view)
		{
			if (view == null) {
				throw new ArgumentNullException();
			}

			this.mediaGridView = view;
			this.mediaGridView.TrailerAdded += mediaGridView_TrailerAdded;
			this.mediaGridView.ChangesSaved += mediaGridView_ChangesSaved;

			// The range starts at the plan's first and last dates and widens as trailers are added
			// outside it.
			this.beginDate = mediaGridView.MediaGrid.GetFirstDate (this.mediaGridView.MediaPlan.Id);
			this.endDate = mediaGridView.MediaGrid.GetLastDate (this.mediaGridView.MediaPlan.Id);
		}

		void mediaGridView_ChangesSaved (object sender, System.EventArgs e)
		{
			foreach (MediaPlanner.ObjectModel.GridBlock block in this.modifiedBlocks) {
				this.MediaGrid.SaveBlock (this.mediaGridView.MediaPlan.Id, block);
			}
		}

		void mediaGridView_TrailerAdded (object sender, storm.controls.planningGrid.MediaBlockEventArgs e)
		{
			MediaPlanner.ObjectModel.GridBlock block = this.mediaGridView.GetBlock (e.Column, e.Row);
			if (block == null) {
				return;
			}

			// When the plan had no dates, the first added block sets both ends to its own day.
			if (! beginDate.HasValue || ! endDate.HasValue) {
				this.beginDate = this.endDate = block.Date.Date;
				return;
			}

			if (this.beginDate.Value.Date > block.Date.Date) {
				this.beginDate = block.Date.Date;
			}
			if (this.endDate.Value.Date < block.Date.Date) {
				this.endDate = block.Date.Date;
			}
		}

		
		/// <summary>
		/// This is lazy: each day's list is fetched and queued for disposal only as the enumeration
		/// reaches it, so stopping early fetches fewer days.
		/// </summary>
		public System.Collections.Generic.IEnumerable<MediaPlanner.ObjectModel.GridBlock> GetBlocks(System.DateTime fromDate, System.DateTime toDate)
		{
			foreach (System.DateTime date in MediaPlannerUtils.EachDay (fromDate, toDate)) {
				GridBlockList list = this.MediaGrid [date];
				this.disposeList.AddLast (list);
				foreach (MediaPlanner.ObjectModel.GridBlock block in list) {
					yield return block;
				}
			}
		}

		public void DecrementTrailerNumber (int number)
		{
			this.mediaGridView.RefreshAll ();
		}

		public void Dispose ()
		{
			foreach (System.IDisposable d in this.disposeList) {
				d.Dispose ();
			}
		}
	}
}
