// Stand-in for SourceGrid 4's grid control (not served by a package registry): a grid of cells with spans, row and
// column sizes, hidden rows and columns, a selection, a vertical scroll by rows, tool tips and a plain painting of
// the cells' views; the members the media planner calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SourceGrid
{
    public enum GridSelectionMode { Cell, Row, Column }
    public enum CellOptimizeMode { None, ForRows, ForColumns }
    [Flags] public enum AutoSizeMode { None = 0, EnableStretch = 1, EnableAutoSize = 2, EnableAutoSizeView = 4, Default = 3 }

    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column) { Row = row; Column = column; }

        public int Row;
        public int Column;

        public bool Equals(Position other) { return Row == other.Row && Column == other.Column; }
        public override bool Equals(object obj) { return obj is Position && Equals((Position)obj); }
        public override int GetHashCode() { return Row * 7919 + Column; }
        public static bool operator ==(Position a, Position b) { return a.Equals(b); }
        public static bool operator !=(Position a, Position b) { return !a.Equals(b); }
        public override string ToString() { return Row + ";" + Column; }
    }

    public class PositionCollection : List<Position> { }

    /// <summary>The cells from Start to End, both included.</summary>
    public struct Range
    {
        public Range(Position start, Position end) { Start = start; End = end; }
        public Position Start;
        public Position End;

        public bool Contains(Position p)
        {
            return p.Row >= Start.Row && p.Row <= End.Row && p.Column >= Start.Column && p.Column <= End.Column;
        }
    }

    public class RangeRegion : IEnumerable<Range>
    {
        private readonly List<Range> ranges = new List<Range>();

        public void Add(Range range) { ranges.Add(range); }

        public bool Contains(Position p) { return ranges.Any(r => r.Contains(p)); }

        /// <summary>Every cell of the region, once each, in the order of its ranges.</summary>
        public PositionCollection GetCellsPositions()
        {
            var result = new PositionCollection();
            foreach (Range r in ranges)
                for (int row = r.Start.Row; row <= r.End.Row; row++)
                    for (int col = r.Start.Column; col <= r.End.Column; col++)
                        if (!result.Contains(new Position(row, col)))
                            result.Add(new Position(row, col));
            return result;
        }

        public IEnumerator<Range> GetEnumerator() { return ranges.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RangeRegionChangedEventArgs : EventArgs { }
    public delegate void RangeRegionChangedEventHandler(object sender, RangeRegionChangedEventArgs e);

    /// <summary>NewValue is the negated first row shown, as the grid reports its scroll offset.</summary>
    public class ScrollPositionChangedEventArgs : EventArgs
    {
        public ScrollPositionChangedEventArgs(int newValue, int oldValue) { NewValue = newValue; OldValue = oldValue; }
        public int NewValue { get; }
        public int OldValue { get; }
    }
    public delegate void ScrollPositionChangedEventHandler(object sender, ScrollPositionChangedEventArgs e);

    public class RowInfo
    {
        internal RowInfo(int index) { Index = index; }
        public int Index { get; internal set; }
        public int Height { get; set; } = 20;
        public object Tag { get; set; }
    }

    public class ColumnInfo
    {
        internal ColumnInfo(int index) { Index = index; }
        public int Index { get; internal set; }
        public int Width { get; set; } = 50;
        public int MinimalWidth { get; set; } = 5;
        public bool Visible { get; set; } = true;
        public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.Default;
        public object Tag { get; set; }
    }

    public class RowInfoCollection : IEnumerable<RowInfo>
    {
        internal readonly List<RowInfo> Items = new List<RowInfo>();
        internal readonly Dictionary<RowInfo, int> HiddenHeights = new Dictionary<RowInfo, int>();

        public int Count { get { return Items.Count; } }
        public RowInfo this[int index] { get { return Items[index]; } }

        /// <summary>Shows or hides a row; a hidden row has height 0 and keeps its height for when it is shown.</summary>
        public void ShowRow(int index, bool show)
        {
            RowInfo row = Items[index];
            if (show && HiddenHeights.TryGetValue(row, out int height))
            {
                row.Height = height;
                HiddenHeights.Remove(row);
            }
            else if (!show && !HiddenHeights.ContainsKey(row))
            {
                HiddenHeights[row] = row.Height;
                row.Height = 0;
            }
        }

        public bool IsRowVisible(int index) { return index >= 0 && index < Items.Count && Items[index].Height > 0; }

        public IEnumerator<RowInfo> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ColumnInfoCollection : IEnumerable<ColumnInfo>
    {
        internal readonly List<ColumnInfo> Items = new List<ColumnInfo>();
        private readonly Grid grid;

        internal ColumnInfoCollection(Grid grid) { this.grid = grid; }

        public int Count { get { return Items.Count; } }
        public ColumnInfo this[int index] { get { return Items[index]; } }

        /// <summary>Removes every column, and with them the cells.</summary>
        public void Clear() { grid.Redim(grid.RowsCount, 0); }

        public IEnumerator<ColumnInfo> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ControllerContainer
    {
        private readonly List<Cells.Controllers.IController> controllers = new List<Cells.Controllers.IController>();

        public void AddController(Cells.Controllers.IController controller) { controllers.Add(controller); }

        public Cells.Controllers.IController FindController(Type type) { return controllers.FirstOrDefault(type.IsInstanceOfType); }
    }

    public class Grid : ScrollableControl
    {
        private Cells.ICell[,] cells = new Cells.ICell[0, 0];
        private readonly RowInfoCollection rows = new RowInfoCollection();
        private readonly ColumnInfoCollection columns;
        private Position mouseCell = Position.Empty;
        private int firstRow;

        public Grid()
        {
            columns = new ColumnInfoCollection(this);
            Selection = new global::SourceGrid.Selection.SelectionBase(this);
            Controller = new ControllerContainer();
            Controller.AddController(new Cells.Controllers.MouseSelection());
            ToolTip = new ToolTip();
            VScrollBar = new VScrollBar { Dock = DockStyle.Right, Minimum = 0, Maximum = 0 };
            HScrollBar = new HScrollBar { Dock = DockStyle.Bottom, Minimum = 0, Maximum = 0 };
            VScrollBar.ValueChanged += (sender, e) => ScrollToRow(VScrollBar.Value);
            Controls.Add(VScrollBar);
            Controls.Add(HScrollBar);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        public event ScrollPositionChangedEventHandler VScrollPositionChanged;

        public BorderStyle BorderStyle { get; set; }
        public bool ClipboardUseOnlyActivePosition { get; set; }
        public bool EnableSort { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public GridSelectionMode SelectionMode { get; set; }
        public string ToolTipText { get; set; }
        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }

        public VScrollBar VScrollBar { get; }
        public HScrollBar HScrollBar { get; }
        public ToolTip ToolTip { get; }
        public ControllerContainer Controller { get; }
        public global::SourceGrid.Selection.SelectionBase Selection { get; }

        public RowInfoCollection Rows { get { return rows; } }
        public ColumnInfoCollection Columns { get { return columns; } }
        public int RowsCount { get { return rows.Count; } }
        public int ColumnsCount { get { return columns.Count; } }

        /// <summary>The cell under the mouse, or Empty.</summary>
        public Position MouseCellPosition { get { return mouseCell; } }

        /// <summary>Sets the number of rows and columns, keeping the cells, rows and columns that stay.</summary>
        public void Redim(int rowsCount, int columnsCount)
        {
            var newCells = new Cells.ICell[rowsCount, columnsCount];
            for (int r = 0; r < Math.Min(rowsCount, cells.GetLength(0)); r++)
                for (int c = 0; c < Math.Min(columnsCount, cells.GetLength(1)); c++)
                    newCells[r, c] = cells[r, c];
            cells = newCells;
            while (rows.Items.Count > rowsCount) { rows.HiddenHeights.Remove(rows.Items[rows.Items.Count - 1]); rows.Items.RemoveAt(rows.Items.Count - 1); }
            while (rows.Items.Count < rowsCount) rows.Items.Add(new RowInfo(rows.Items.Count));
            while (columns.Items.Count > columnsCount) columns.Items.RemoveAt(columns.Items.Count - 1);
            while (columns.Items.Count < columnsCount) columns.Items.Add(new ColumnInfo(columns.Items.Count));
            VScrollBar.Maximum = Math.Max(0, rowsCount - 1);
            if (firstRow > VScrollBar.Maximum) ScrollToRow(VScrollBar.Maximum);
            Invalidate();
        }

        public Cells.ICell this[int row, int column]
        {
            get { return row >= 0 && column >= 0 && row < cells.GetLength(0) && column < cells.GetLength(1) ? cells[row, column] : null; }
            set
            {
                Cells.ICell old = cells[row, column];
                if (old != null) old.UnBind();
                cells[row, column] = value;
                if (value != null) value.BindToGrid(this, new Position(row, column));
                Invalidate();
            }
        }

        public Cells.ICell this[Position position] { get { return this[position.Row, position.Column]; } }

        public void InvalidateCell(Position position) { Invalidate(); }

        /// <summary>The cell at a point of the control, or Empty.</summary>
        public Position PositionAtPoint(Point point)
        {
            int y = 0;
            int row = -1;
            for (int r = 0; r < RowsCount; r++)
            {
                if (r >= FixedRows && r < FixedRows + firstRow) continue;
                if (point.Y >= y && point.Y < y + rows[r].Height) { row = r; break; }
                y += rows[r].Height;
            }
            int x = 0;
            int col = -1;
            for (int c = 0; c < ColumnsCount; c++)
            {
                if (!columns[c].Visible) continue;
                if (point.X >= x && point.X < x + columns[c].Width) { col = c; break; }
                x += columns[c].Width;
            }
            if (row < 0 || col < 0)
                return Position.Empty;
            Cells.ICell cell = this[row, col];
            return cell != null ? cell.Range.Start : FindSpanning(row, col);
        }

        private Position FindSpanning(int row, int col)
        {
            for (int r = 0; r <= row; r++)
                for (int c = 0; c <= col; c++)
                    if (cells[r, c] != null && cells[r, c].Range.Contains(new Position(row, col)))
                        return new Position(r, c);
            return new Position(row, col);
        }

        private void ScrollToRow(int row)
        {
            row = Math.Max(0, Math.Min(row, Math.Max(0, RowsCount - 1)));
            if (row == firstRow)
                return;
            int old = firstRow;
            firstRow = row;
            if (VScrollBar.Value != row) VScrollBar.Value = row;
            VScrollPositionChanged?.Invoke(this, new ScrollPositionChangedEventArgs(-row, -old));
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            mouseCell = PositionAtPoint(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseCell = Position.Empty;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Position p = PositionAtPoint(e.Location);
            if (p != Position.Empty)
            {
                bool add = (ModifierKeys & Keys.Control) != 0 && Selection.EnableMultiSelection;
                if (!add) Selection.ResetSelection(true);
                if (SelectionMode == GridSelectionMode.Row) Selection.SelectRow(p.Row, true);
                Selection.Focus(p, true);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ScrollToRow(firstRow - Math.Sign(e.Delta) * 3);
            base.OnMouseWheel(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var cache = new DevAge.Drawing.GraphicsCache(e.Graphics);
            int y = 0;
            for (int r = 0; r < RowsCount; r++)
            {
                if (r >= FixedRows && r < FixedRows + firstRow) continue;
                int height = rows[r].Height;
                if (height <= 0) continue;
                int x = 0;
                for (int c = 0; c < ColumnsCount; c++)
                {
                    if (!columns[c].Visible) continue;
                    Cells.ICell cell = cells[r, c];
                    if (cell != null)
                    {
                        int width = 0;
                        for (int k = c; k < Math.Min(ColumnsCount, c + cell.ColumnSpan); k++)
                            if (columns[k].Visible) width += columns[k].Width;
                        int h = 0;
                        for (int k = r; k < Math.Min(RowsCount, r + cell.RowSpan); k++)
                            h += rows[k].Height;
                        var area = new RectangleF(x, y, width, h);
                        (cell.View ?? Cells.Views.Cell.Default).DrawCell(cell, cache, area, Selection.IsSelected(new Position(r, c)));
                    }
                    x += columns[c].Width;
                    if (x > ClientSize.Width) break;
                }
                y += height;
                if (y > ClientSize.Height) break;
            }
        }
    }
}
