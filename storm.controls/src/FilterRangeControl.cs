/*
 * Numeric range filter popup for the grid. FilterRangeControl wraps a RangeSelectionField. Update
 * copies the first stored RangeFilter for a property into the field. Fill stores the field's begin
 * and end as a RangeFilter, or removes the column's filter when the range is empty. The field's OK
 * and Cancel buttons surface as Applied and Hidden.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	/// <summary>
	/// A serializable pair of decimal bounds, stored as a column filter value.
	/// </summary>
	[Serializable]
	public class RangeFilter
	{
		public decimal beginGap;
		public decimal endGap;

		public RangeFilter(decimal begin, decimal end)
		{
			beginGap = begin;
			endGap = end;
		}
	}

	public class FilterRangeControl : IGridPopupControl, IDisposable
	{

		private RangeSelectionField RangeSelection;

		public FilterRangeControl()
		{
			RangeSelection = new RangeSelectionField();
			RangeSelection.OkClick += new EventHandler(RangeSelection_OkClick);
			RangeSelection.CancelClick += new EventHandler(RangeSelection_CancelClick);
		}

		private void RangeSelection_OkClick(object sender, EventArgs e)
		{
			if (Applied != null)
				Applied(this, EventArgs.Empty);
		}

		private void RangeSelection_CancelClick(object sender, EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, EventArgs.Empty);
		}

		public event EventHandler Hidden;

		public event EventHandler Applied;

		#region IGridPopupControl Members

		public Size GetPreferredSize(Size proposedSize)
		{
			// The proposed size is ignored; the popup always asks for 185 by 165.
			return new Size(185, 165);
		}

		public void Clear()
		{
		}

		public void Update(DataGridViewEx grid, string prop, IList<object> values, System.Collections.Generic.Dictionary<object, string> valueMap, bool hasBlanks, bool all)
		{
			// Only the first RangeFilter found is loaded. Other filter value types are skipped,
			// and if none exists the field is left unchanged.
			ICollection<object> filters = grid.GetFilterValue(prop);
			if (filters == null)
				return;

			foreach (object o in filters)
			{

				if (o is RangeFilter)
				{
					RangeFilter rangefilter = (RangeFilter)o;
					RangeSelection.BeginGap = rangefilter.beginGap;
					RangeSelection.EndGap = rangefilter.endGap;
					break;
				}
			}
		}

		public void Fill(DataGridViewEx grid, DataGridViewHeaderCellEx cell)
		{
			// A begin not below the end (for example 5 and 5, or 7 and 3) counts as no range, so
			// the filter is removed.
			if (RangeSelection.BeginGap >= RangeSelection.EndGap)
			{
				grid.RemoveFilters(cell.OwningColumn.DataPropertyName);
			}
			else
			{
				RangeFilter rangefilter = new RangeFilter(RangeSelection.BeginGap, RangeSelection.EndGap);
				grid.SetFilter(cell.OwningColumn.DataPropertyName, rangefilter);
			}
		}

		public Control Control
		{
			get { return RangeSelection; }
		}

		protected virtual void OnHidden(EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, e);
		}

		#endregion

		public void Dispose()
		{
			// Disposing the wrapper disposes the hosted field control.
			RangeSelection.Dispose();
		}
	}
}
