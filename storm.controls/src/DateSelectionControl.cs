/*
 * Date-range filter popup for the grid. DateSelectionControl wraps a DateSelectionField. Update
 * loads the first stored DateFilter for a property into the field. Fill writes the field's dates
 * back to the grid as a DateFilter, or removes the filter. The field's OK and Cancel buttons
 * become the Applied and Hidden events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	/// <summary>
	/// A serializable pair of begin and end dates, stored as a column filter value.
	/// </summary>
	[Serializable]
	public class DateFilter
	{
		public DateTime beginDate;
		public DateTime endDate;

		public DateFilter()
		{
			// The default constructor gives identical begin and end values.
			beginDate = DateTime.Now;
			endDate = DateTime.Now;
		}

		public DateFilter(DateTime begin, DateTime end)
		{
			beginDate = begin;
			endDate = end;
		}
	}

	public class DateSelectionControl : IGridPopupControl, IDisposable
	{

		public bool IsSelectValueProcess
		{
			get
			{
				return m_DateSelectionField.IsSelectValueProcess;
			}
		}

		private DateSelectionField m_DateSelectionField;

		public DateSelectionControl()
		{
			m_DateSelectionField = new DateSelectionField();
			m_DateSelectionField.OkClick += new EventHandler(DateSelectionField_OkClick);
			m_DateSelectionField.CancelClick += new EventHandler(DateSelectionField_CancelClick);
		}

		private void DateSelectionField_OkClick(object sender, EventArgs e)
		{
			if (Applied != null)
				Applied(this, EventArgs.Empty);
		}

		private void DateSelectionField_CancelClick(object sender, EventArgs e)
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

		/// <summary>
		/// Only the first DateFilter among the property's filter values is loaded. If none exists,
		/// the field keeps its current dates.
		/// </summary>
		public void Update(DataGridViewEx grid, string prop, IList<object> values, Dictionary<object, string> valueMap, bool hasBlanks, bool all)
		{
			ICollection<object> filters = grid.GetFilterValue(prop);
			if (filters == null)
				return;

			foreach (object o in filters)
			{

				if (o is DateFilter)
				{
					DateFilter date = (DateFilter)o;
					m_DateSelectionField.BeginSelectionDate = date.beginDate;
					m_DateSelectionField.EndSelectionDate = date.endDate;
					break;
				}
			}
		}

		public void Fill(DataGridViewEx grid, DataGridViewHeaderCellEx cell)
		{
			// Identical begin and end values remove the column's filter instead of storing a
			// zero-length range.
			if (m_DateSelectionField.BeginSelectionDate == m_DateSelectionField.EndSelectionDate)
			{
				grid.RemoveFilters(cell.OwningColumn.DataPropertyName);
			}
			else
			{
				DateFilter date = new DateFilter(m_DateSelectionField.BeginSelectionDate, m_DateSelectionField.EndSelectionDate);
				grid.SetFilter(cell.OwningColumn.DataPropertyName, date);
			}
		}

		public Control Control
		{
			get { return m_DateSelectionField; }
		}

		protected virtual void OnHidden(EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, e);
		}

		#endregion

		/// <summary>
		/// Disposing the wrapper disposes the hosted field control as well.
		/// </summary>
		public void Dispose()
		{
			m_DateSelectionField.Dispose();
		}
	}
}
