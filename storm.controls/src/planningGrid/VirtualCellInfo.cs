/*
 * Describes one grid cell: its spans, its data and the cell class that draws and handles it;
 * covered cells hold non-positive spans offsetting back to their owner.
 */
using System.Windows.Forms;

namespace storm.controls.planningGrid
{
	public class VirtualCellInfo
	{
		public readonly int ColumnSpan;
		public readonly int RowSpan;
		public readonly object Data;
		public readonly ICellClass CellClass;
		public VirtualCellInfo(int columnSpan, int rowSpan, object data, ICellClass cellClass)
		{
			ColumnSpan = columnSpan;
			RowSpan = rowSpan;
			Data = data;
			CellClass = cellClass;
		}
		public VirtualCellInfo(int columnSpan, int rowSpan) : this(columnSpan, rowSpan, null, null)
		{
		}
	}
}
