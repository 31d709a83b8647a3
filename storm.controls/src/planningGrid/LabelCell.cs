/*
 * Paints plain label cells, which can't be selected: a window-colored background, centered
 * single-line text, and dark grid lines on the right and bottom edges. It also measures text to
 * give a preferred width. Drawing and measuring rebuild the font and format whenever they are
 * null, so using the cell after Dispose recreates them.
 */
using System.Drawing;
using System;

namespace storm.controls.planningGrid
{
	internal class LabelCell : ICellClass, IDisposable
	{
		Font font;
		StringFormat format;
		public LabelCell()
		{
			CreateFont();
			CreateFormat();
		}
		void CreateFont()
		{
			font = new Font(SystemFonts.DefaultFont, FontStyle.Regular);
		}
		void CreateFormat()
		{
			format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
		}
		public void DrawCell(Graphics graphics, object data, Size size)
		{
			if (font == null)
			{
				CreateFont();
			}
			if (format == null)
			{
				CreateFormat();
			}
			graphics.Clear(SystemColors.Window);
			var r = new Rectangle(Point.Empty, size);
			// Shrinking by one pixel keeps the text inside the grid lines and places those lines
			// on the cell's last column and row.
			r.Width -= 1;
			r.Height -= 1;
			graphics.DrawString(data.ToString(), font, SystemBrushes.WindowText, r, format);
			graphics.DrawLine(SystemPens.ControlDark, new Point(r.Width, 0), new Point(r.Width, r.Height));
			graphics.DrawLine(SystemPens.ControlDark, new Point(0, r.Height), new Point(r.Width, r.Height));
		}
		public int GetPreferredWidth(Graphics graphics, object data)
		{
			if (font == null)
			{
				CreateFont();
			}
			if (format == null)
			{
				CreateFormat();
			}
			// The width is four pixels of padding plus the truncated text width, with a floor of
			// 8; for example, a measured 2.5 gives 4 + 2 = 6, which is raised to 8.
			var w = 4 + (int)graphics.MeasureString(data.ToString(), font, 0, format).Width;
			if (w < 8)
			{
				w = 8;
			}
			return w;
		}
		public bool HandleMouseClick(ICellSource source, int row, int column, object data, MouseClickInfo info)
		{
			return false;
		}
		public bool Selectable { get { return false; } }
		public void Dispose()
		{
			font.Dispose();
			font = null;
			format.Dispose();
			format = null;
		}
	}
}
