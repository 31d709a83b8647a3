/*
 * Text box grid column whose header cell is a DataGridViewHeaderCellEx, so that it can take part
 * in grid filtering. The header cell's FilterUsed event is re-raised with the column as sender.
 * Filter state and clearing are read from and passed to that header cell. The column also stores a
 * FilterType and raises FilterChanged when it changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solrovan;

namespace storm.controls
{
	public class DataGridViewTextBoxColumnEx: DataGridViewTextBoxColumn, IFilterColumn
	{
		public DataGridViewTextBoxColumnEx()
			: base()
		{
			// The header cell is replaced before the handler is attached; the casts below rely on
			// HeaderCell staying this type.
			HeaderCell = new DataGridViewHeaderCellEx();
			((DataGridViewHeaderCellEx)HeaderCell).FilterUsed += DataGridViewTextBoxColumnEx_FilterUsed;
		}

		void DataGridViewTextBoxColumnEx_FilterUsed(object sender, EventArgs e)
		{
			// The event is re-raised with the column as sender instead of the header cell.
			if (FilterUsed != null)
				FilterUsed(this, EventArgs.Empty);
		}

		public event EventHandler FilterUsed;

		public bool IsFilter
		{
			get { return ((DataGridViewHeaderCellEx)HeaderCell).IsFilter; }
		}

		public void ClearFilter()
		{
			((DataGridViewHeaderCellEx)HeaderCell).ClearFilters();
		}

		#region FilterType property
		private FilterType filterType = FilterType.None;

		[DefaultValue(FilterType.None)]
		public FilterType FilterType
		{
			get
			{
				return filterType;
			}
			set
			{
				// Assigning the same value raises no FilterChanged.
				if (filterType == value)
					return;

				filterType = value;

				if (FilterChanged != null)
					FilterChanged(this, EventArgs.Empty);
			}
		}

		public event EventHandler FilterChanged;

		#endregion FilterType property

		public override object Clone()
		{
			// The field is copied directly, so the clone keeps the filter type without raising
			// FilterChanged.
			DataGridViewTextBoxColumnEx tmp = (DataGridViewTextBoxColumnEx)base.Clone();
			tmp.filterType = this.filterType;
			return tmp;
		}
	}
}
