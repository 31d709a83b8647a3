/*
 * A scrollable grid of cells is laid out from an ICellSource: column widths come from the cells'
 * preferred widths, and row height comes from a measured default-font string. Draw paints the
 * visible cells, merged spans, the selection overlay and the active-cell frame. The owning
 * BaseGrid forwards mouse and drag events to the Handle methods, and the grid's bindings decide
 * whether a press starts a selection, a drag or a click. Widths, offsets and total width are
 * cached fields, dropped whenever the source reports updated cells. Mouse-down must come before
 * move and up, because it records pushedButton and selectionStart, and mouse-up clears them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace storm.controls.planningGrid
{
	class View : IDisposable
	{
		/// <summary>
		/// Zero means the row height has not been measured yet; RowSize measures it on first read.
		/// </summary>
		private int rowSize;
		/// <summary>
		/// Cached width of each column; an entry of 0 means that column must be measured again.
		/// </summary>
		private int[] cellWidths;
		/// <summary>
		/// Cached left x of each column, with one extra entry for the total width; null means
		/// rebuild.
		/// </summary>
		private int[] cellOffsets;
		/// <summary>
		/// Smallest width any column may take; UpdateGridSize rescales it, and it applies to widths
		/// measured after that.
		/// </summary>
		private int columnSize = 28;
		private readonly ICellSource cellSource;
		private readonly BaseGrid grid;
		private readonly GridSelection selection = new GridSelection();
		/// <summary>
		/// Set once the pointer leaves the pressed cell; an unmoved press counts as a click on
		/// mouse-up.
		/// </summary>
		private bool moved;
		private CellLocation selectionStart = CellLocation.Empty;

		/// <summary>
		/// Point the timer scrolls toward every 50 ms while a drag selection is under way.
		/// </summary>
		private Point toShow = Point.Empty;
		private Timer timer = new Timer();

		public event AreaEventHandler Invalidated;
		public event AreaEventHandler ShouldShow;
		public event EventHandler SizeChanged;
		public event EventHandler ActiveCellChanged;

		/// <summary>
		/// Cached total width of all columns, or -1 when GetSize must add it up again.
		/// </summary>
		int width = -1;

		public View(ICellSource cellSource, BaseGrid grid)
		{
			this.cellSource = cellSource;
			this.grid = grid;

			CellSource.CellsUpdated += new EventHandler(cellSource_CellsUpdated);
			CellSource.CellUpdated += new CellEventHandler(cellSource_CellUpdated);
			selection.Changed += new EventHandler(selection_Changed);

			timer.Interval = 50;
			timer.Tick += new EventHandler(timer_Tick);
		}
		/// <summary>
		/// Only the disposing path stops the timer, so the finalizer leaves it alone.
		/// </summary>
		~View()
		{
			Dispose(false);
		}
		public virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer.Dispose();
			}
		}
		public void Dispose()
		{
			Dispose(true);
		}

		int RowSize
		{
			get
			{
				if (rowSize == 0)
				{
					UpdateRowSize(100);
				}
				return rowSize;
			}
		}
		/// <summary>
		/// Measures the height of "@" in the default font and scales it by a percentage. For
		/// example, 13 px at scale 150 gives 19.5, which truncates to 19, plus 6 gives a row of 25
		/// px.
		/// </summary>
		void UpdateRowSize(float scale)
		{
			Graphics graphics = grid.CreateGraphics();
			String s = "@";
			float height = graphics.MeasureString(s, SystemFonts.DefaultFont).Height;
			height = (height * scale) / 100f;
			rowSize = 6 + (int)(height);
			graphics.Dispose();
	}

		void timer_Tick(object sender, EventArgs e)
		{
			Show(toShow);
		}


		void selection_Changed(object sender, EventArgs e)
		{
			Invalidate();
		}
		public GridSelection Selection
		{
			get
			{
				return selection;
			}
		}
		public ICellSource CellSource
		{
			get
			{
				return cellSource;
			}
		}

		private CellLocation activeCell = CellLocation.Empty;
		private CellLocation FirstCellSelected = CellLocation.Empty;
        public CellLocation ActiveCell
        {
            get
            {
                return activeCell;
            }
            set
            {
                SetActiveCell(value, false);
            }
        }
		public void UpdateGridSize(float scale)
		{
			// The font size is never scaled below 70 percent. The column minimum follows scale
			// exactly, so scale 150 gives 28 * 150 / 100 = 42 px.
			VirtualFont.DefaultFontSize = (float)((scale < 70) ? 70 : scale) * SystemFonts.DefaultFont.Size / 100f;
			
			columnSize = Convert.ToInt32(scale * 28/100);
			UpdateRowSize(scale);
		}
		/// <summary>
		/// Setting the same cell again does nothing. quiet suppresses ActiveCellChanged, but the
		/// grid is still invalidated so the frame moves.
		/// </summary>
		public void SetActiveCell(CellLocation value, bool quiet)
		{
			if (activeCell == value)
			{
				return;
			}
			activeCell = value;
			if (!quiet && ActiveCellChanged != null)
			{
				ActiveCellChanged(this, EventArgs.Empty);
			}
			Invalidate();
		}
		/// <summary>
		/// Requests both the top-left and the bottom-right pixel, so scrolling brings the whole
		/// active cell into view.
		/// </summary>
		public void ShowActiveCell()
        {
            if (ActiveCell == CellLocation.Empty)
                return;
            Graphics graphics = grid.CreateGraphics();
            Point upperLeftCorner = new Point(GetOffset(graphics, ActiveCell.Column), rowSize * ActiveCell.Row);
            Show(upperLeftCorner);
            upperLeftCorner.X += GetWidth(graphics, ActiveCell.Column) - 1;
            upperLeftCorner.Y += rowSize - 1;
            Show(upperLeftCorner);
        }

		/// <summary>
		/// Returns the bottom-right pixel of the active cell in grid coordinates, or Point.Empty
		/// when no cell is active.
		/// </summary>
		public Point GetActiveCellPlace()
		{
			if (ActiveCell == CellLocation.Empty)
				return Point.Empty;
			Graphics graphics = grid.CreateGraphics();
			Point upperLeftCorner = new Point(GetOffset(graphics, ActiveCell.Column), rowSize * ActiveCell.Row);
			upperLeftCorner.X += GetWidth(graphics, ActiveCell.Column) - 1;
			upperLeftCorner.Y += rowSize - 1;
			return upperLeftCorner;
		}

		/// <summary>
		/// Only that column's width is discarded. Its new width can change both the total size and
		/// the fixed margins, so both events are raised.
		/// </summary>
		void cellSource_CellUpdated(object sender, CellEventArgs e)
		{

			DiscardColumnWidth(e.Column);
			Rectangle area = new Rectangle(e.Column * columnSize, e.Row * RowSize, columnSize, RowSize);
			if (FixedPaddingChanged != null)
				FixedPaddingChanged(this, EventArgs.Empty);
			if (SizeChanged != null)
			{
				SizeChanged(this, EventArgs.Empty);
			}
			Invalidate();
		}
		void cellSource_CellsUpdated(object sender, EventArgs e)
		{
			
			DiscardColumnsWidth();
			if (FixedPaddingChanged != null)
			{
				FixedPaddingChanged(this, EventArgs.Empty);
			}
			if (SizeChanged != null)
			{
				SizeChanged(this, EventArgs.Empty);
			}
			Invalidate();
		}

		/// <summary>
		/// Clamps to the range from min to max - 1; for example, 12 with max 10 gives 9, and -3
		/// with min 0 gives 0.
		/// </summary>
		static int Normalize(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value >= max)
			{
				return max - 1;
			}
			return value;
		}
		/// <summary>
		/// rect is in grid content coordinates. Rows are found by division by RowSize and columns
		/// by PointToCell. A right edge past the last column falls back to the last column index.
		/// </summary>
		public void Draw(Graphics graphics, Rectangle rect)
		{
			if (CellSource.RowCount == 0 || CellSource.ColumnCount == 0)
			{
				return;
			}
			int firstRow = Normalize(rect.Top / RowSize, 0, CellSource.RowCount);
			int lastRow = Normalize(rect.Bottom / RowSize, 0, CellSource.RowCount);
			int firstColumn = PointToCell(rect.Left, 0).Column;
			if (firstColumn == -1)
			{
				firstColumn = 0;
			}
			int lastColumn = PointToCell(rect.Right, 0).Column;
			if (lastColumn == -1)
			{
				lastColumn = cellSource.ColumnCount - 1;
			}

			// Records owner cells already painted, so a merged cell that overlaps several visited
			// positions is drawn only once.
			Wintellect.PowerCollections.Set<CellLocation> drawedCells = new Wintellect.PowerCollections.Set<CellLocation>();

			Color overlayColor = Color.FromArgb(96, SystemColors.Highlight);
			Pen activeCellPen = new Pen(Color.FromArgb(128, SystemColors.WindowText), 4);
			SolidBrush overlayBrush = new SolidBrush(overlayColor);

			for (int row = firstRow; row <= lastRow; ++row)
			{
				for (int column = firstColumn; column <= lastColumn; ++column)
				{
					int actualRow = row;
					int actualColumn = column;
					VirtualCellInfo info = CellSource.GetCell(actualRow, actualColumn);
					// A position covered by a merged cell reports non-positive spans, which are
					// the row and column offsets back to its owner. For example, (5,3) holding
					// spans (-1,-2) belongs to owner (4,1), and the owner's info is then read for
					// drawing.
					if (info.RowSpan <= 0 && info.ColumnSpan <= 0)
					{
						actualRow += info.RowSpan;
						actualColumn += info.ColumnSpan;
						CellLocation location = new CellLocation(actualRow, actualColumn);
						if (drawedCells.Contains(location))
						{
							continue;
						}

						drawedCells.Add(location);
						info = CellSource.GetCell(actualRow, actualColumn);
					}
					else
					{
						drawedCells.Add(new CellLocation(actualRow, actualColumn));
					}
					int cellLeftOffset = GetOffset(graphics, actualColumn) - rect.Left;
					int cellTopOffset = actualRow * RowSize - rect.Top;
					// The width comes from the offset difference across the span; with offsets
					// 0,28,68,98, a cell at column 1 spanning 2 is 98 - 28 = 70 px wide.
					int cellWidth = GetOffset(graphics, actualColumn + info.ColumnSpan) - GetOffset(graphics, actualColumn);
					int cellHeight = info.RowSpan * RowSize;
					Rectangle cellRectangle = new Rectangle(cellLeftOffset, cellTopOffset, cellWidth, cellHeight);

					// The state is saved, clipped and shifted so the cell class draws at its own
					// origin inside its own bounds. It is restored before the overlay, which uses
					// grid-relative coordinates.
					System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
					graphics.IntersectClip(cellRectangle);
					graphics.TranslateTransform(cellLeftOffset, cellTopOffset);
					info.CellClass.DrawCell(graphics, info.Data, new Size(cellWidth, cellHeight));
					
					graphics.Restore(state);

					if (selection.HasCell(new CellLocation(actualRow, actualColumn)) && info.CellClass.Selectable)
					{
						graphics.FillRectangle(overlayBrush, cellRectangle);
					}
				}
			}

			// The frame is drawn only when the active cell's top-left lies in the painted row and
			// column range, and it is sized by that cell's own spans.
			if (ActiveCell != CellLocation.Empty &&
				ActiveCell.Column >= firstColumn && ActiveCell.Column <= lastColumn &&
				ActiveCell.Row >= firstRow && ActiveCell.Row <= lastRow)
			{
				int activeCellLeftOffset = GetOffset(graphics, ActiveCell.Column) - rect.Left;
				int activeCellTopOffset = ActiveCell.Row * RowSize - rect.Top;
				VirtualCellInfo info = CellSource.GetCell(ActiveCell.Row, ActiveCell.Column);
				int cellWidth = GetOffset(graphics, ActiveCell.Column + info.ColumnSpan) - GetOffset(graphics, ActiveCell.Column);
				int cellHeight = info.RowSpan * RowSize;
				graphics.DrawRectangle(activeCellPen, activeCellLeftOffset, activeCellTopOffset, cellWidth, cellHeight);
			}
			overlayBrush.Dispose();
			activeCellPen.Dispose();
		}
		/// <summary>
		/// Offsets and total width depend on every column, so they are dropped entirely, while
		/// other columns keep their measured widths.
		/// </summary>
		void DiscardColumnWidth(int column)
		{
			if (cellWidths != null)
			{
				cellWidths[column] = 0;
			}
			width = -1;
			cellOffsets = null;
		}
		void DiscardColumnsWidth()
		{
			width = -1;
			cellOffsets = null;
			cellWidths = null;
		}
		/// <summary>
		/// Measures lazily: the width is the largest of columnSize and each row's share of its
		/// owner cell's preferred width. Rows whose owner has no cell class are skipped.
		/// </summary>
		int GetWidth(Graphics graphics, int column)
		{
			if (cellWidths == null)
			{
				cellWidths = new int[cellSource.ColumnCount];
			}
			if (cellWidths[column] == 0)
			{
				int maxWidth = columnSize;
				for (int row = 0; row < cellSource.RowCount; ++row)
				{
					VirtualCellInfo info = cellSource.GetCell(row, column);
					int actualRow = row;
					int actualColumn = column;
					if (info.ColumnSpan < 1 && info.RowSpan < 1)
					{
						actualRow += info.RowSpan;
						actualColumn += info.ColumnSpan;
						info = cellSource.GetCell(actualRow, actualColumn);
					}
					if (info.CellClass == null)
						continue;
					int width = info.CellClass.GetPreferredWidth(graphics, info.Data);
					// Splits the preferred width over ColumnSpan with integer division; 100 px
					// over a span of 3 gives 33 or 34, and with span 1 the whole width counts.
					width = width * (row + 1) / info.ColumnSpan - width * row / info.ColumnSpan;
					if (maxWidth < width)
					{
						maxWidth = width;
					}
				}
				cellWidths[column] = maxWidth;
			}
			return cellWidths[column];
		}
		/// <summary>
		/// Offsets are running sums of column widths; widths 28, 40 and 30 give offsets 0, 28, 68
		/// and 98, with the last entry being the total width.
		/// </summary>
		int GetOffset(Graphics graphics, int column)
		{
			if (cellOffsets == null)
			{
				cellOffsets = new int[cellSource.ColumnCount + 1];
				for (int i = 1; i <= cellSource.ColumnCount; ++i)
				{
					cellOffsets[i] = cellOffsets[i - 1] + GetWidth(graphics, i - 1);
				}
			}
			return cellOffsets[column];
		}
		/// <summary>
		/// Height is not cached; it is RowSize times RowCount, so it follows any row-height rescale
		/// at once.
		/// </summary>
		public Size GetSize()
		{
			if (width == -1)
			{
				Graphics graphics = grid.CreateGraphics();
				width = 0;
				for (int i = 0; i < cellSource.ColumnCount; ++i)
				{
					width += GetWidth(graphics, i);
				}
				graphics.Dispose();
			}
			return new Size(width, RowSize * CellSource.RowCount);
		}

		public event EventHandler FixedPaddingChanged;
		/// <summary>
		/// Left and right are the pixel widths of the LeftFixed first and RightFixed last columns.
		/// Top and bottom are row counts times RowSize.
		/// </summary>
		public Padding FixedPadding
		{
			get
			{
				Graphics graphics = grid.CreateGraphics();
				int left = GetOffset(graphics, CellSource.LeftFixed);
				int right = GetOffset(graphics, CellSource.ColumnCount) - GetOffset(graphics, CellSource.ColumnCount - CellSource.RightFixed);
				graphics.Dispose();
				return new Padding(left, RowSize * CellSource.TopFixed, right, RowSize * CellSource.BottomFixed);
			}
		}
		/// <summary>
		/// An empty rectangle is sent as the area, which subscribers receive in place of a specific
		/// region.
		/// </summary>
		public void Invalidate()
		{
			if (Invalidated != null)
			{
				Invalidated(this, new AreaEventArgs(Rectangle.Empty));
			}
		}
		/// <summary>
		/// Finds the column by binary search over the offsets; with offsets 0,28,68,98, x = 50
		/// lands in column 1. Returns CellLocation.Empty when x or y falls outside the grid.
		/// </summary>
		CellLocation PointToCell(int x, int y)
		{
			Graphics graphics = grid.CreateGraphics();
			int column = -1;
			int leftColumn = 0;
			int rightColumn = cellSource.ColumnCount - 1;
			while (leftColumn <= rightColumn)
			{
				int middleColumn = (leftColumn + rightColumn) / 2;
				int leftOffset = GetOffset(graphics, middleColumn);
				int rightOffset = GetOffset(graphics, middleColumn + 1);
				if (x >= rightOffset)
				{
					leftColumn = middleColumn + 1;
				}
				else if (x < leftOffset)
				{
					rightColumn = middleColumn - 1;
				}
				else
				{
					column = middleColumn;
					break;
				}
			}
			int row = y / RowSize;
			graphics.Dispose();
			if (row < 0 || row >= cellSource.RowCount || column < 0 || column >= cellSource.ColumnCount)
			{
				return CellLocation.Empty;
			}
			return new CellLocation(row, column);
		}
		bool selecting;
		/// <summary>
		/// During a selection drag, the rectangle runs from the pressed cell to the cell under the
		/// pointer, and the active cell follows the pointer. Holding Control keeps a rectangle even
		/// on the start cell. Otherwise, a drag-drop binding that matches the pressed button starts
		/// DoDragDrop with the start cell's data, once the pointer has left that cell and the
		/// source allows dragging.
		/// </summary>
		public void HandleMouseMove(MouseEventArgs e)
		{
			if (selecting)
			{
				if (selectionStart != CellLocation.Empty)
				{
					CellLocation endLocation = PointToCell(e.X, e.Y);
					if (Control.ModifierKeys == Keys.Control || endLocation != selectionStart)
					{
						selection.SetRectSelection(selectionStart, endLocation);
					}
					else
					{
						selection.CancelRectSelection();
					}

					toShow = new Point(e.X, e.Y);

					if (endLocation != selectionStart)
					{
						moved = true;
					}
					ActiveCell = endLocation;
				}
			}
			else
			{
				foreach (MouseActionBinding binding in grid.MouseActionBindingsInternal)
				{
					if (binding.Action == BaseGridMouseActions.BeginDragDrop && binding.MouseButtonInfo == pushedButton && selectionStart != CellLocation.Empty)
					{
						CellLocation endLocation = PointToCell(e.X, e.Y);
						if (endLocation != selectionStart)
							moved = true;
						VirtualCellInfo info = cellSource.GetCell(selectionStart.Row, selectionStart.Column);
						if (moved && cellSource.IsDragSource(selectionStart.Row, selectionStart.Column))
						{
							grid.DoDragDrop(info.Data, DragDropEffects.All);
						}
						break;
					}
				}
			}
		}
		MouseButtonInfo pushedButton;
		/// <summary>
		/// Appending starts a one-cell rectangle at once. A new selection clears the old one and
		/// waits for movement, with moved reset so a plain press still counts as a click. The timer
		/// keeps scrolling toward the pointer until mouse-up stops it.
		/// </summary>
		void PerformSelection(bool append, CellLocation location, VirtualCellInfo cell, Point pt)
		{
			moved = true;
			if (cell.CellClass.Selectable)
			{
				if (append)
				{
					selectionStart = location;
					selection.SetRectSelection(location, location);
				}
				else
				{
					selection.Clear();
					selectionStart = location;
					moved = false;
				}

				toShow = pt;
				timer.Start();
                ActiveCell = location;
			}
			selecting = true;
		}
		/// <summary>
		/// The grid's own handler may consume the action first. AddSelection first adds the current
		/// active cell, once per run of additions, so the cell active before the added click stays
		/// selected; NewSelection resets that marker.
		/// </summary>
		bool PerformAction(MouseAction action, CellLocation location, VirtualCellInfo cell, Point pt)
		{
			MouseActionEventArgs e = new MouseActionEventArgs(action);
			grid.RaiseMouseAction(e);
			if (e.Handled)
			{
				return true;
			}
			if (action == BaseGridMouseActions.NewSelection)
			{
				FirstCellSelected = CellLocation.Empty;
				PerformSelection(false, location, cell, pt);
				return true;
			}
			if (action == BaseGridMouseActions.AddSelection)
			{
				if (ActiveCell != CellLocation.Empty && FirstCellSelected == CellLocation.Empty && !selection.HasCell(ActiveCell))
				{
					selection.SelectRect(ActiveCell, ActiveCell);
					FirstCellSelected = ActiveCell;
				}
				PerformSelection(true, location, cell, pt);
				return true;
			}
			return false;
		}
		/// <summary>
		/// A press on a covered cell is redirected to its owner. Bindings for the pressed button
		/// are tried in order until one acts. Otherwise, an unselected selectable cell becomes the
		/// only selection, while pressing an already selected cell keeps the selection for a
		/// possible drag.
		/// </summary>
		public void HandleMouseDown(MouseEventArgs e)
		{
			if (cellSource == null || cellSource.RowCount == 0)
			{
                return;
			}

			pushedButton = new MouseButtonInfo(e.Button, Control.ModifierKeys);
			CellLocation location = PointToCell(e.X, e.Y);
			
			if (location != CellLocation.Empty)
			{
				VirtualCellInfo info = CellSource.GetCell(location.Row, location.Column);
				if (info.RowSpan < 1 && info.ColumnSpan < 1)
				{
					location = new CellLocation(location.Row + info.RowSpan, location.Column + info.ColumnSpan);
					info = CellSource.GetCell(location.Row, location.Column);
				}
				bool realactionDone = false;
				foreach (MouseActionBinding binding in grid.MouseActionBindingsInternal)
				{
					if (binding.MouseButtonInfo == pushedButton)
					{
						if (PerformAction(binding.Action, location, info, e.Location))
						{
							realactionDone = true;
							break;
						}
					}
				}
				if(!realactionDone)
				{
					if (!Selection.HasCell(location) && info.CellClass.Selectable)
					{
						Selection.Clear();
						selectionStart = location;

						ActiveCell = location;
					}
					moved = false;
				}
			}
			else
			{
				// A press outside all cells clears the start, so later move and up events select,
				// drag or click nothing.
				selectionStart = CellLocation.Empty;
			}
		}
		/// <summary>
		/// The context menu appears only when the pointer did not move or something is selected.
		/// The start is cleared, so mouse-up passes no click to the cell.
		/// </summary>
		bool PerformClickAction(ClickAction action)
		{
			ClickActionEventArgs e = new ClickActionEventArgs(action);
			grid.RaiseClickAction(e);
			if (e.Handled)
			{
				return true;
			}
			if (action == BaseGridClickActions.ShowContextMenu)
			{
				if (!moved || Selection.HasSelection)
				{
					grid.ShowContextMenu();
				}
				selectionStart = CellLocation.Empty;
				return true;
			}
			return false;
		}

		/// <summary>
		/// A release without a recorded press is ignored. The click is described by the button and
		/// modifiers held at press time, not by e.Button. An unmoved press goes to the cell class
		/// as a click, and a pending rectangle is committed to the selection.
		/// </summary>
		public void HandleMouseUp(MouseEventArgs e)
		{
			if (pushedButton == null)
			{
				return;
			}
			MouseClickInfo clickInfo = new MouseClickInfo(false, pushedButton.MouseButtons, pushedButton.KeyModifiers);
			selecting = false;
			pushedButton = null;
			bool done = false;
			foreach (ClickActionBinding binding in grid.ClickActionBindingsInternal)
			{
				if (binding.ClickInfo == clickInfo)
				{
					done = PerformClickAction(binding.ClickAction);
					if (done)
					{
						break;
					}
				}
			}
			if (!done && selectionStart != CellLocation.Empty)
			{
				if (!moved)
				{
					VirtualCellInfo info = cellSource.GetCell(selectionStart.Row, selectionStart.Column);
					info.CellClass.HandleMouseClick(cellSource, selectionStart.Row, selectionStart.Column, info.Data, clickInfo);
				}
				if (selection.HasRectSelection)
				{
					selection.ApplyRectSelection();
				}
				selectionStart = CellLocation.Empty;
			}
			timer.Stop();
			moved = false;
		}
		/// <summary>
		/// Sends a zero-size rectangle at the point, which subscribers use as the spot to bring
		/// into view.
		/// </summary>
		void Show(Point pt)
		{
			if (ShouldShow != null)
			{
				ShouldShow(this, new AreaEventArgs(new Rectangle(pt.X, pt.Y, 0, 0)));
			}
		}
		/// <summary>
		/// The source is the cell pressed at mouse-down; the drop is offered as Move only when the
		/// cell source accepts the target cell.
		/// </summary>
		public void HandleDragOver(DragEventArgs e)
		{
			CellLocation endLocation = PointToCell(e.X, e.Y);
			bool ok = cellSource.CanDragDrop(selectionStart.Row, selectionStart.Column, endLocation.Row, endLocation.Column);
			e.Effect = ok ? DragDropEffects.Move : DragDropEffects.None;
		}
		public void HandleDragDrop(DragEventArgs e)
		{
			CellLocation endLocation = PointToCell(e.X, e.Y);
			bool ok = cellSource.CanDragDrop(selectionStart.Row, selectionStart.Column, endLocation.Row, endLocation.Column);
			if (ok)
			{
				cellSource.DoDragDrop(selectionStart.Row, selectionStart.Column, endLocation.Row, endLocation.Column);
				ActiveCell = endLocation;
			}
		}
        /// <summary>
        /// Double-click bindings come first. Otherwise, the cell class and data of the cell under
        /// the pointer get the click, and nothing happens without a recorded selection start.
        /// </summary>
        public void HandleDoubleClick(MouseEventArgs e)
        {
            MouseClickInfo clickInfo = new MouseClickInfo(true, e.Button, Control.ModifierKeys);
            bool done=false;
            foreach (ClickActionBinding binding in grid.ClickActionBindingsInternal)
            {
                if (binding.ClickInfo == clickInfo && PerformClickAction(binding.ClickAction))
                {
                    done=true;
                    break;
                }
            }
            if (!done)
            {
                CellLocation Location = PointToCell(e.X, e.Y);
                VirtualCellInfo info = cellSource.GetCell(Location.Row, Location.Column);
                if (info == null || info.CellClass == null || selectionStart == CellLocation.Empty)
                    return;
                info.CellClass.HandleMouseClick(cellSource, selectionStart.Row, selectionStart.Column, info.Data, clickInfo);
            }
        }
	}
}
