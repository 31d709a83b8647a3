/*
 * Text mask filter popup for the grid. FilterSelectionControl wraps a MaskSelectionField and
 * re-raises its OK, Cancel and text-changed events as Applied, Hidden and TextChangedEvent, with
 * itself as sender. Update loads the first string filter value for a property into the field's
 * MaskString. Fill writes the mask back as the column's filter, or removes the filter when the
 * field reports IsSelectAll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	public class FilterSelectionControl : IGridPopupControl, IDisposable
	{
		private MaskSelectionField m_MaskFilter;

		public FilterSelectionControl()
		{
			m_MaskFilter = new MaskSelectionField();
			m_MaskFilter.OkClick += new EventHandler(MaskSelectionField_OkClick);
			m_MaskFilter.CancelClick += new EventHandler(MaskSelectionField_CancelClick);
			m_MaskFilter.TextChangedEvent += new EventHandler(MaskSelectionField_TextChanged);
		}

		/// <summary>
		/// Re-raises each text edit in the mask field with this control as sender.
		/// </summary>
		private void MaskSelectionField_TextChanged(object sender, EventArgs e)
		{
			if (TextChangedEvent != null)
				TextChangedEvent(this, EventArgs.Empty);
		}

		private void MaskSelectionField_OkClick(object sender, EventArgs e)
		{
			if (Applied != null)
				Applied(this, EventArgs.Empty);
		}

		private void MaskSelectionField_CancelClick(object sender, EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, EventArgs.Empty);
		}

		public event EventHandler Hidden;

		public event EventHandler Applied;

		public event EventHandler TextChangedEvent;


		#region IGridPopupControl Members

		public Size GetPreferredSize(Size proposedSize)
		{
			// This popup is shorter than the date and range popups, since it holds only the mask
			// input.
			return new Size(183, 70);
		}

		public void Clear()
		{
		}

		public void Update(DataGridViewEx grid, string prop, IList<object> values, System.Collections.Generic.Dictionary<object, string> valueMap, bool hasBlanks, bool all)
		{
			ICollection<object> filters = grid.GetFilterValue(prop);
			if (filters == null)
				return;

			foreach (object o in filters)
			{
				// The first string value among the property's filters becomes the mask; non-string
				// filter values are ignored.
				if (o is String)
				{
					m_MaskFilter.MaskString = (String)o;
					break;
				}
			}
		}

		public void Fill(DataGridViewEx grid, DataGridViewHeaderCellEx cell)
		{
			// When the field reports select-all, the column's filter is removed instead of storing
			// a mask.
			if (m_MaskFilter.IsSelectAll)
			{
				grid.RemoveFilters(cell.OwningColumn.DataPropertyName);
			}
			else
			{
				// The mask string itself is stored as the filter value, and Update later reads it
				// back by its string type.
				object filter = m_MaskFilter.MaskString;
				grid.SetFilter(cell.OwningColumn.DataPropertyName, filter);
			}
		}

		public Control Control
		{
			get { return m_MaskFilter; }
		}

		protected virtual void OnHidden(EventArgs e)
		{
			if (Hidden != null)
				Hidden(this, e);
		}

		#endregion

		public void Dispose()
		{
			m_MaskFilter.Dispose();
		}
	}
}
