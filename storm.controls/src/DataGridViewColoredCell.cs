/*
 * Paints a text cell with a color swatch before its text. The base cell paints the background,
 * borders and selection with an empty text. The swatch color is then read from another cell in the
 * same row, named by the owning DataGridViewColoredColumn's ColorColumnName, which may hold an
 * ARGB int or a Color. Finally the text is drawn to the right of the swatch and a light gray
 * outline is drawn around it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace storm.controls
{
	public class DataGridViewColoredCell : System.Windows.Forms.DataGridViewTextBoxCell
	{
		public System.Drawing.Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}
		/// <summary>
		/// Paint writes the looked-up color back here, so when the color cell holds neither an int
		/// nor a Color, the swatch keeps the last color set by the setter or an earlier paint.
		/// </summary>
		private System.Drawing.Color color = System.Drawing.Color.White;
		public DataGridViewColoredCell()
		{
		}

		protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// Passing an empty formatted value stops the base cell from drawing text, which is
			// drawn below at its own position.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle, advancedBorderStyle, paintParts);
			// The swatch is inset 4 pixels and 15 wide; for example, a 22-pixel row gives a swatch
			// 14 high.
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF((float)(cellBounds.X + 4), (float)(cellBounds.Y + 4), 15f, (float)(cellBounds.Height - 8));
			// The cell must belong to a DataGridViewColoredColumn; any other owning column makes
			// this cast throw.
			DataGridViewColoredColumn dataGridViewColoredColumn = (DataGridViewColoredColumn)this.OwningColumn;
			try
			{
				// A name that matches no column throws here and is swallowed below, leaving the
				// swatch color unchanged.
				DataGridViewCell dataGridViewCell = base.DataGridView.Rows[rowIndex].Cells[dataGridViewColoredColumn.ColorColumnName];
				if (dataGridViewCell != null)
				{
					if (dataGridViewCell.Value != null && dataGridViewCell.Value is int)
					{
						// FromArgb reads alpha as well as red, green and blue from the int.
						this.color = System.Drawing.Color.FromArgb((int)dataGridViewCell.Value);
					}
					if (dataGridViewCell.Value != null && dataGridViewCell.Value is System.Drawing.Color)
					{
						this.color = (System.Drawing.Color)dataGridViewCell.Value;
					}
				}
			}
			catch (System.Exception)
			{
			}
			using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(this.color))
			{
				graphics.FillRectangle(solidBrush, rect);
			}
			System.Drawing.Font font = dataGridViewColoredColumn.InheritedStyle.Font;
			string text = formattedValue.ToString();
			System.Drawing.SizeF sizeF = graphics.MeasureString(text, font);
			// The text starts 23 pixels in, past the swatch that ends at 19. It is centered
			// vertically; for example, height 22 and text height 15 give an offset of 3.5.
			System.Drawing.PointF pointF = new System.Drawing.PointF(System.Convert.ToSingle(23), ((float)cellBounds.Height - sizeF.Height) / 2f);
			// Font and colors come from the column's inherited style, not from the cellStyle
			// argument.
			System.Drawing.Color color = dataGridViewColoredColumn.InheritedStyle.ForeColor;
			if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
			{
				color = dataGridViewColoredColumn.InheritedStyle.SelectionForeColor;
			}
			using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(color))
			{
				graphics.DrawString(text, font, solidBrush, (float)cellBounds.X + pointF.X, (float)cellBounds.Y + pointF.Y);
			}
			// The outline is drawn last so it sits over the swatch edge.
			using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
			{
				graphicsPath.AddRectangle(rect);
				using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.LightGray))
				{
					graphics.DrawPath(pen, graphicsPath);
				}
			}
		}
	}
}
