/*
 * Uses DataGridViewColoredCell for its cells and stays read-only. ColorColumnName names the column
 * in the same row that supplies each swatch color.
 */
using System.Windows.Forms;

namespace storm.controls
{
	public class DataGridViewColoredColumn : System.Windows.Forms.DataGridViewColumn
	{
		public string ColorColumnName
		{
			get
			{
				return this.colorColumnName;
			}
			set
			{
				this.colorColumnName = value;
			}
		}
		/// <summary>
		/// Left empty, the lookup matches no column, and each swatch keeps its current color.
		/// </summary>
		private string colorColumnName = "";
		public DataGridViewColoredColumn()
		{
			this.CellTemplate = new DataGridViewColoredCell();
			this.ReadOnly = true;
		}
	}
}
