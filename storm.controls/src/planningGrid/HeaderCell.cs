/*
 * Paints the grid's header cells, which can't be selected. Each cell gets a control-colored
 * background, an optional highlight or red fill chosen from a HeaderCellState passed as data,
 * centered text and a raised border. Text widths are measured once and then reused. Brushes are
 * created on first use, and Dispose releases the font, the format and whichever brushes exist.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
	internal class HeaderCell : ICellClass, IDisposable
	{
		Dictionary<string, int> widthCache = new Dictionary<string, int>();
		string lastText;
		/// <summary>
		/// Returned when the text matches lastText; it starts at 5, the same width given for empty
		/// text.
		/// </summary>
		int lastSize = 5;
		Font font = new Font(SystemFonts.DefaultFont, FontStyle.Regular);
		StringFormat format = new StringFormat();
		SolidBrush _selectedBrush;
		SolidBrush _failBrush;

		public HeaderCell()
		{
			format.Alignment = StringAlignment.Center;
			// Keeps the text on one centered line; EllipsisCharacter trimming applies when the
			// text doesn't fit the cell rectangle.
			format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			SelectedBrushColor = SystemColors.ActiveCaption;
		}
		public void DrawCell(Graphics graphics, object data, Size size)
		{
			graphics.Clear(SystemColors.Control);
			var state = data as HeaderCellState;
			// Highlight is tested first, so a state with both Highlight and FailCell gets the
			// selected color; an empty size skips both fills.
			if (state != null && state.Highlight && !size.IsEmpty)
			{
				graphics.FillRectangle(SelectedBrush, 0, 0, size.Width, size.Height);
			}
			else if (state != null && state.FailCell && !size.IsEmpty)
			{
				graphics.FillRectangle(FailBrush, 0, 0, size.Width, size.Height);
			}
			graphics.DrawString(data.ToString(), font, SystemBrushes.ControlText, new Rectangle(Point.Empty, size), format);
			// Light top and left lines and dark right and bottom lines give a raised look; the -1
			// offsets keep each line on the cell's last pixel row or column.
			graphics.DrawLine(SystemPens.ControlLightLight, new Point(0, 0), new Point(size.Width - 1, 0));
			graphics.DrawLine(SystemPens.ControlLightLight, new Point(0, 0), new Point(0, size.Height - 1));
			graphics.DrawLine(SystemPens.ControlDarkDark, new Point(size.Width - 1, 0), new Point(size.Width - 1, size.Height - 1));
			graphics.DrawLine(SystemPens.ControlDarkDark, new Point(0, size.Height - 1), new Point(size.Width - 1, size.Height - 1));
		}
		public int GetPreferredWidth(Graphics graphics, object data)
		{
			var text = data.ToString();
			if (text == string.Empty)
			{
				return 5;
			}
			// The same text as the previous call returns without a lookup; otherwise a width
			// measured at 42.8 is stored per string as 42 + 5 = 47.
			if (lastText == text)
			{
				return lastSize;
			}
			if (!widthCache.ContainsKey(text))
			{
				widthCache.Add(text, (int)graphics.MeasureString(text, font).Width + 5);
			}
			lastSize = widthCache[text];
			lastText = text;
			return lastSize;
		}
		public bool HandleMouseClick(ICellSource source, int row, int column, object data, MouseClickInfo clickInfo)
		{
			return false;
		}
		public bool Selectable { get { return false; } }
		public Color SelectedBrushColor { get; set; }
		SolidBrush SelectedBrush
		{
			get
			{
				if (_selectedBrush == null)
				{
					_selectedBrush = new SolidBrush(SelectedBrushColor);
				}
				return _selectedBrush;
			}
		}
		SolidBrush FailBrush
		{
			get
			{
				if (_failBrush == null)
				{
					_failBrush = new SolidBrush(Color.Red);
				}
				return _failBrush;
			}
		}
		public void Dispose()
		{
			font.Dispose();
			format.Dispose();
			if (_selectedBrush != null)
			{
				_selectedBrush.Dispose();
			}
			if (_failBrush != null)
			{
				_failBrush.Dispose();
			}
		}
	}
}
