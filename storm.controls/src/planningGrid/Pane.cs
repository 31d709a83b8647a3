/*
 * Shows a View inside a three-by-three layout: the FixedPadding edges stay frozen like headers,
 * and the middle band scrolls. Region boundaries 0 to 3 are computed twice. GetRowOffset and
 * GetColumnOffset give them in pane pixels, with a one-pixel separator after a nonzero top or left
 * edge. GetViewRowOffset and GetViewColumnOffset give them in view coordinates. Draw copies each
 * view region through DrawInWindow, shifted by the scroll positions, and the Handle methods map
 * pointer and drag positions back into view coordinates before forwarding them. Changes are
 * reported through the events so the host can repaint and update its scroll bars.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace storm.controls.planningGrid {
	class Pane {
		private readonly BaseGrid grid;
		private Padding fixedPadding = new System.Windows.Forms.Padding();
		private int horzScroll, vertScroll;
		private View view;
		private Size size;
		/// <summary>
		/// Holds the last mouse move that mapped into the view. The scroll setters replay it, so
		/// the view sees the pointer's new content position when the content moves under a still
		/// pointer.
		/// </summary>
		private MouseEventArgs lastEventArgs;
		public event AreaEventHandler Invalidated;
		public event EventHandler ScrollChanged;
		public event EventHandler HorzScrollChanged;
		public event EventHandler VertScrollChanged;

		/// <summary>
		/// Region column and row captured by a left-button press, where -1 means no capture. While
		/// both are set, GetMouseLoc maps every pointer position into that region.
		/// </summary>
		private int horzCapture = -1;
		private int vertCapture = -1;

		public Pane(BaseGrid grid) {
			this.grid = grid;
		}

		/// <summary>
		/// Smallest pane that fits every fixed edge plus the separator pixel after a nonzero left
		/// or top edge. Example: Left 50, Right 0, Top 20 and Bottom 30 give 51 by 51.
		/// </summary>
		public Size MinSize {
			get {
				int horzPadding = fixedPadding.Left + fixedPadding.Right;
				if(fixedPadding.Left > 0)
					horzPadding += 1;
				int vertPadding = fixedPadding.Top + fixedPadding.Bottom;
				if(fixedPadding.Top > 0)
					vertPadding += 1;
				return new Size(horzPadding, vertPadding);
			}
		}

		/// <summary>
		/// Pane size grown to at least MinSize, so the boundary before the right or bottom edge is
		/// measured from a pane large enough to hold the fixed edges.
		/// </summary>
		private Size CorrectedSize {
			get {
				return new Size(
					Math.Max(size.Width, MinSize.Width),
					Math.Max(size.Height, MinSize.Height));
			}
		}

		/// <summary>
		/// Pane y of boundary 0 to 3: the top edge, the start of the scrolling band, the start of
		/// the bottom edge and the pane bottom. Example: height 200, Top 20 and Bottom 30 give 0,
		/// 21, 170 and 200.
		/// </summary>
		private int GetRowOffset(int row) {
			switch(row) {
				case 0:
					return 0;

				case 1: {
						if(fixedPadding.Top == 0)
							return 0;
						return fixedPadding.Top + 1;
					}

				case 2: {
						if(fixedPadding.Bottom == 0)
							return CorrectedSize.Height;
						int offset = CorrectedSize.Height - fixedPadding.Bottom;
						// in small only display (fixed pane height = 7)
						// ensure 2d pane height not to be less than 1
						int min_height_offset = GetRowOffset(1);
						if(offset < min_height_offset)
							offset = min_height_offset;
						return offset;
					}

				// Boundary 3 uses the raw size, not CorrectedSize.
				case 3:
					return size.Height;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Same four boundaries along x, computed from the Left and Right padding.
		/// </summary>
		private int GetColumnOffset(int column) {
			switch(column) {
				case 0:
					return 0;

				case 1: {
						if(fixedPadding.Left == 0)
							return 0;
						return fixedPadding.Left + 1;
					}

				case 2: {
						if(fixedPadding.Right == 0)
							return CorrectedSize.Width;
						int offset = CorrectedSize.Width - fixedPadding.Right;
						int min_width_offset = GetColumnOffset(1);
						if(offset < min_width_offset)
							offset = min_width_offset;
						return offset;
					}

				case 3:
					return size.Width;

				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Pane rectangle between boundaries row to row+1 and column to column+1, so row and column
		/// must be 0 to 2.
		/// </summary>
		private Rectangle GetRectangle(int row, int column) {
			return Rectangle.FromLTRB(
				GetColumnOffset(column), GetRowOffset(row),
				GetColumnOffset(column + 1), GetRowOffset(row + 1));
		}

		/// <summary>
		/// Same boundaries in view coordinates, with no separator: boundary 1 equals Top, and
		/// boundary 2 leaves Bottom units at the end of the view. Cases 2 and 3 need a view to be
		/// set.
		/// </summary>
		private int GetViewRowOffset(int row) {
			switch(row) {
				case 0:
					return 0;

				case 1:
					return fixedPadding.Top;

				case 2:
					return view.GetSize().Height - fixedPadding.Bottom;

				case 3:
					return view.GetSize().Height;

				default:
					throw new ArgumentException();
			}
		}

		private int GetViewColumnOffset(int column) {
			switch(column) {
				case 0:
					return 0;

				case 1:
					return fixedPadding.Left;

				case 2:
					return view.GetSize().Width - fixedPadding.Right;

				case 3:
					return view.GetSize().Width;

				default:
					throw new ArgumentException();
			}
		}

		private Rectangle GetViewRectangle(int row, int column) {
			return Rectangle.FromLTRB(
				GetViewColumnOffset(column), GetViewRowOffset(row),
				GetViewColumnOffset(column + 1), GetViewRowOffset(row + 1));
		}

		public View View {
			get { return view; }
			// Moves the event subscriptions from the old view to the new one before raising
			// ScrollChanged. Assigning the view already held does nothing.
			set {
				if(ReferenceEquals(view, value))
					return;
				UnwireView();
				view = value;
				WireView();
				if(ScrollChanged != null) ScrollChanged(this, EventArgs.Empty);
			}
		}

		public Padding FixedPadding {
			get { return fixedPadding; }
			// Raises ScrollChanged only; nothing is invalidated here.
			set {
				fixedPadding = value;
				if(ScrollChanged != null) ScrollChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Visible width of the scrolling columns, not counting the pixel that DrawInWindow leaves
		/// undrawn at a region's right edge.
		/// </summary>
		public int HorzScrollPage {
			get { return GetColumnOffset(2) - GetColumnOffset(1) - 1; }
		}

		/// <summary>
		/// Full extent of the view's scrolling columns. The HorzScroll setter clamps to neither
		/// this value nor the page.
		/// </summary>
		public int MaxHorzScroll {
			get { return GetViewColumnOffset(2) - GetViewColumnOffset(1); }
		}

		/// <summary>
		/// With the example boundaries above, the page is 170 - 21 - 1 = 148 pixels.
		/// </summary>
		public int VertScrollPage {
			get { return GetRowOffset(2) - GetRowOffset(1) - 1; }
		}

		public int MaxVertScroll {
			get { return GetViewRowOffset(2) - GetViewRowOffset(1); }
		}

		public void Invalidate() {
			if(Invalidated != null) Invalidated(this, new AreaEventArgs(Rectangle.Empty));
		}

		public int HorzScroll {
			get { return horzScroll; }
			// The last mouse move is replayed before repainting, so hover state in the view
			// follows the scrolled content; the new value is not clamped.
			set {
				if(horzScroll == value)
					return;
				horzScroll = value;
				if(lastEventArgs != null)
					HandleMouseMove(lastEventArgs);
				Invalidate();
				if(HorzScrollChanged != null) HorzScrollChanged(this, EventArgs.Empty);
			}
		}

		public int VertScroll {
			get { return vertScroll; }
			set {
				if(vertScroll == value)
					return;
				vertScroll = value;
				if(lastEventArgs != null)
					HandleMouseMove(lastEventArgs);
				Invalidate();
				if(VertScrollChanged != null) VertScrollChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises no event; the boundaries are derived from this size each time they are used.
		/// </summary>
		public Size Size {
			get { return size; }
			set {
				if(size == value)
					return;
				size = value;
			}
		}

		private void UnwireView() {
			if(view == null)
				return;
			view.Invalidated -= view_Invalidated;
			view.SizeChanged -= view_SizeChanged;
			view.ShouldShow -= view_ShouldShow;
		}

		private void WireView() {
			if(view == null)
				return;
			view.Invalidated += view_Invalidated;
			view.SizeChanged += view_SizeChanged;
			view.ShouldShow += view_ShouldShow;
		}

		/// <summary>
		/// Scrolls just far enough to bring the requested view point to the visible band. Only the
		/// rectangle's location counts, and only a point inside the scrolling band on an axis moves
		/// that axis. Example: Left 50, HorzScroll 100, visible width 300 and X 500 give 500 - 50 -
		/// 100 = 350, an overshoot of 50, and HorzScroll 150.
		/// </summary>
		private void view_ShouldShow(object sender, AreaEventArgs e) {
			Point pos = e.Rectangle.Location;
			int pos_cord;
			int display_dimension;
			int overshoot;

			// Index 1 is the scrolling band on both axes, so this one constant serves both columns
			// and rows.
			const int DISPLAY_CELL_ROW = 1;
			if(pos.X >= GetViewColumnOffset(DISPLAY_CELL_ROW) && pos.X < GetViewColumnOffset(DISPLAY_CELL_ROW + 1)) {
				pos_cord = pos.X - GetViewColumnOffset(DISPLAY_CELL_ROW) - this.HorzScroll;
				display_dimension = GetColumnOffset(DISPLAY_CELL_ROW + 1) - GetColumnOffset(DISPLAY_CELL_ROW);
				if(pos_cord < 0) {
					overshoot = pos_cord;
					this.HorzScroll += overshoot;
				} else if(pos_cord >= display_dimension) {
					overshoot = pos_cord - display_dimension;
					this.HorzScroll += overshoot;
				}
			}

			if(pos.Y >= GetViewRowOffset(DISPLAY_CELL_ROW) && pos.Y < GetViewRowOffset(DISPLAY_CELL_ROW + 1)) {
				pos_cord = pos.Y - GetViewRowOffset(DISPLAY_CELL_ROW) - this.VertScroll;
				display_dimension = GetRowOffset(DISPLAY_CELL_ROW + 1) - GetRowOffset(DISPLAY_CELL_ROW);
				if(pos_cord < 0) {
					overshoot = pos_cord;
					this.VertScroll += overshoot;
					return;
				}
				if(pos_cord >= display_dimension) {
					overshoot = pos_cord - display_dimension;
					this.VertScroll += overshoot;
				}
			}
		}

		/// <summary>
		/// A resized view changes MaxHorzScroll and MaxVertScroll, so scroll listeners are told as
		/// well as the pane being invalidated.
		/// </summary>
		private void view_SizeChanged(object sender, System.EventArgs e) {
			if(ScrollChanged != null) ScrollChanged(this, EventArgs.Empty);
			if(Invalidated != null) Invalidated(this, new AreaEventArgs(Rectangle.Empty));
		}

		/// <summary>
		/// Any invalidated area of the view is forwarded as an invalidation of the whole pane.
		/// </summary>
		private void view_Invalidated(object sender, AreaEventArgs e) {
			if(Invalidated != null) Invalidated(this, new AreaEventArgs(Rectangle.Empty));
		}

		/// <summary>
		/// Copies the view area at source into the pane at dest. Intersecting a dest-sized
		/// rectangle at source's corner with source yields the smaller width and height of the two.
		/// The clip is shrunk by one pixel on the right and bottom, so each region's last column
		/// and row keep the background colour as a separator. Saving and restoring the graphics
		/// state keeps the clip and transform from reaching the next region.
		/// </summary>
		private void DrawInWindow(
			Graphics graphics, Rectangle source, Rectangle dest)
		{
			Rectangle _dest = new Rectangle(source.Location, dest.Size);
			_dest.Intersect(source);
			if(_dest.Width == 0 || _dest.Height == 0)
				return;
			GraphicsState state = graphics.Save();
			Rectangle _source = new Rectangle(source.Location, _dest.Size);
			Rectangle __dest = new Rectangle(dest.Location, _dest.Size);
			__dest.Width -= 1;
			__dest.Height -= 1;
			graphics.IntersectClip(__dest);
			graphics.TranslateTransform(__dest.Location.X, __dest.Location.Y);
			view.Draw(graphics, _source);
			graphics.Restore(state);
		}

		/// <summary>
		/// Clears to the workspace colour, then draws up to nine regions. An edge or corner is
		/// drawn only when its padding is nonzero, and the centre is always drawn. Horizontal
		/// scroll shifts the top, centre and bottom sources, vertical scroll shifts the left,
		/// centre and right sources, and the corners never scroll.
		/// </summary>
		public void Draw(Graphics graphics) {
			graphics.Clear(SystemColors.AppWorkspace);

			if(view == null)
				return;

			view.GetSize();
			if(fixedPadding.Left > 0 && fixedPadding.Top > 0) {
				DrawInWindow(
					graphics,
					GetViewRectangle(0, 0),
					GetRectangle(0, 0));
			}

			if(fixedPadding.Top > 0) {
				Rectangle source = GetViewRectangle(0, 1);
				source.X += horzScroll;
				DrawInWindow(
					graphics,
					source,
					GetRectangle(0, 1));
			}

			if(fixedPadding.Top > 0 && fixedPadding.Right > 0) {
				DrawInWindow(
					graphics,
					GetViewRectangle(0, 2),
					GetRectangle(0, 2));
			}

			if(fixedPadding.Left > 0) {
				Rectangle source = GetViewRectangle(1, 0);
				source.Y += vertScroll;
				DrawInWindow(
					graphics,
					source,
					GetRectangle(1, 0));
			}
			{
				Rectangle source = GetViewRectangle(1, 1);
				source.X += horzScroll;
				source.Y += vertScroll;
				DrawInWindow(
					graphics,
					source,
					GetRectangle(1, 1));
			}

			if(fixedPadding.Right > 0) {
				Rectangle source = GetViewRectangle(1, 2);
				source.Y += vertScroll;
				DrawInWindow(
					graphics,
					source,
					GetRectangle(1, 2));
			}

			if(fixedPadding.Left > 0 && fixedPadding.Bottom > 0) {
				DrawInWindow(
					graphics,
					GetViewRectangle(2, 0),
					GetRectangle(2, 0));
			}

			if(fixedPadding.Bottom > 0) {
				Rectangle source = GetViewRectangle(2, 1);
				source.X += horzScroll;
				DrawInWindow(
					graphics,
					source,
					GetRectangle(2, 1));
			}

			if(fixedPadding.Bottom > 0 && fixedPadding.Right > 0) {
				DrawInWindow(
					graphics,
					GetViewRectangle(2, 2),
					GetRectangle(2, 2));
			}
		}

		/// <summary>
		/// Maps a pane pixel to view coordinates plus the region row and column. The pixel is
		/// shifted back by one before hit testing, and the last pixel of each region is excluded.
		/// Without capture, only regions 0 and 1 are tested on each axis, and -1 is returned where
		/// nothing matches; y stays -1 when no row matches, even if x was found.
		/// </summary>
		private void GetMouseLoc(MouseEventArgs e,
				out int x, out int y, out int row, out int col) {
			// With capture, the point is mapped into the captured region even when it lies outside
			// it. It is then clamped to run from the region's first view unit up to two below its
			// end, so dragging past an edge stays inside the region.
			if(horzCapture != -1 && vertCapture != -1) {
				x = e.X - 1 - GetColumnOffset(horzCapture) + GetViewColumnOffset(horzCapture);
				y = e.Y - 1 - GetRowOffset(vertCapture) + GetViewRowOffset(vertCapture);
				if(horzCapture == 1)
					x += horzScroll;
				if(vertCapture == 1)
					y += vertScroll;
				if(x < GetViewColumnOffset(horzCapture))
					x = GetViewColumnOffset(horzCapture);
				else if
					(x >= GetViewColumnOffset(horzCapture + 1) - 1)
					x = GetViewColumnOffset(horzCapture + 1) - 2;
				if(y < GetViewRowOffset(vertCapture))
					y = GetViewRowOffset(vertCapture);
				else if
					(y >= GetViewRowOffset(vertCapture + 1) - 1)
					y = GetViewRowOffset(vertCapture + 1) - 2;
				row = vertCapture;
				col = horzCapture;
			} else {
				x = -1;
				y = -1;
				row = -1;
				col = -1;
				for(int c = 0; c < 2; c++) {
					// Example with Left 50 and HorzScroll 0: X 1 to 50 map to x 0 to 49. X 51 is
					// the separator and maps to nothing. X 52 maps to 52 - 1 - 51 + 50 = 50, the
					// first scrolling column.
					if(e.X - 1 >= GetColumnOffset(c) && e.X - 1 < GetColumnOffset(c + 1) - 1) {
						x = e.X - 1 - GetColumnOffset(c) + GetViewColumnOffset(c);
						if(c == 1)
							x += horzScroll;
						col = c;
						break;
					}
				}
				for(int r = 0; r < 2; r++) {
					if(e.Y - 1 >= GetRowOffset(r) && e.Y - 1 < GetRowOffset(r + 1) - 1) {
						y = e.Y - 1 - GetRowOffset(r) + GetViewRowOffset(r);
						if(r == 1)
							y += vertScroll;
						row = r;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Forwards only positions that map into the view, and only those are kept for replay by
		/// the scroll setters.
		/// </summary>
		public void HandleMouseMove(MouseEventArgs e) {
			int x, y, row, col;
			GetMouseLoc(e, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				view.HandleMouseMove(new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
				lastEventArgs = e;
			}
		}

		/// <summary>
		/// A left press captures the pressed region, so later moves stay mapped into it until
		/// mouse-up.
		/// </summary>
		public void HandleMouseDown(MouseEventArgs e) {
			int x, y, row, col;
			GetMouseLoc(e, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				view.HandleMouseDown(new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
				if(e.Button == MouseButtons.Left) {
					horzCapture = col;
					vertCapture = row;
				}
			}
		}

		/// <summary>
		/// While captured, GetMouseLoc always yields coordinates, so the release always clears the
		/// capture.
		/// </summary>
		public void HandleMouseUp(MouseEventArgs e) {
			int x, y, row, col;
			GetMouseLoc(e, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				view.HandleMouseUp(new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
				horzCapture = -1;
				vertCapture = -1;
			}
		}

		public void HandleDoubleClick(MouseEventArgs e) {
			int x, y, row, col;
			GetMouseLoc(e, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				view.HandleDoubleClick(new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
			}
		}

		/// <summary>
		/// Drag positions arrive in screen coordinates and are converted to client coordinates
		/// through the grid before mapping. Outside every region the effect becomes None; otherwise
		/// the effect the view chose is copied back.
		/// </summary>
		public void HandleDragOver(DragEventArgs e) {
			int x, y, row, col;

			Point clientPoint = new Point(e.X, e.Y);
			clientPoint = grid.PointToClient(clientPoint);
			MouseEventArgs meArgs = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);
			GetMouseLoc(meArgs, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				DragEventArgs dragEventArgs = new DragEventArgs(e.Data, e.KeyState, x, y, e.AllowedEffect, e.Effect);
				view.HandleDragOver(dragEventArgs);
				e.Effect = dragEventArgs.Effect;
			} else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Unlike HandleDragOver, a drop that maps to no region leaves e.Effect unchanged.
		/// </summary>
		public void HandleDragDrop(DragEventArgs e) {
			int x, y, row, col;
			Point clientPoint = new Point(e.X, e.Y);
			clientPoint = grid.PointToClient(clientPoint);
			MouseEventArgs meArgs = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);
			GetMouseLoc(meArgs, out x, out y, out row, out col);
			if(x != -1 && y != -1) {
				DragEventArgs dragEventArgs = new DragEventArgs(e.Data, e.KeyState, x, y, e.AllowedEffect, e.Effect);
				view.HandleDragDrop(dragEventArgs);
				e.Effect = dragEventArgs.Effect;
			}
		}

        public System.Drawing.Point GetCellOffset(int Row, int Column) {
            return new Point(100, 100);
        }
    }
}
