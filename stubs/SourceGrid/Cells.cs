// Stand-in for SourceGrid 4's cells, views, controllers and selection (not served by a package registry): the
// members the media planner calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevAge.Drawing;
using DevAge.Drawing.VisualElements;

namespace SourceGrid.Cells
{
    public interface ICell
    {
        object Value { get; set; }
        object Tag { get; set; }
        Views.IView View { get; set; }
        System.Drawing.Image Image { get; set; }
        int RowSpan { get; set; }
        int ColumnSpan { get; set; }
        ColumnInfo Column { get; }
        RowInfo Row { get; }
        Grid Grid { get; }
        Range Range { get; }
        string ToolTipText { get; set; }
        void AddController(Controllers.IController controller);
        void BindToGrid(Grid grid, Position position);
        void UnBind();
    }

    public class Cell : ICell
    {
        private readonly List<Controllers.IController> controllers = new List<Controllers.IController>();
        private Position position = Position.Empty;

        public Cell() { }
        public Cell(object value) { Value = value; }

        public object Value { get; set; }
        public object Tag { get; set; }
        public Views.IView View { get; set; } = new Views.Cell();
        public System.Drawing.Image Image { get; set; }
        public int RowSpan { get; set; } = 1;
        public int ColumnSpan { get; set; } = 1;
        public string ToolTipText { get; set; }
        public Grid Grid { get; private set; }

        public ColumnInfo Column { get { return Grid != null ? Grid.Columns[position.Column] : null; } }
        public RowInfo Row { get { return Grid != null ? Grid.Rows[position.Row] : null; } }
        public Range Range { get { return new Range(position, new Position(position.Row + RowSpan - 1, position.Column + ColumnSpan - 1)); } }

        public IEnumerable<Controllers.IController> Controllers { get { return controllers; } }

        public void AddController(Controllers.IController controller) { controllers.Add(controller); }

        public void BindToGrid(Grid grid, Position position) { Grid = grid; this.position = position; }

        public void UnBind() { Grid = null; position = Position.Empty; }

        public override string ToString() { return Convert.ToString(Value); }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader() { }
        public ColumnHeader(object value) : base(value) { View = new Views.Cell { BackColor = SystemColors.Control }; }

        public bool AutomaticSortEnabled { get; set; } = true;
        public bool ResizeEnabled { get; set; } = true;
    }
}

namespace SourceGrid.Cells.Views
{
    public interface IView
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        Font Font { get; set; }
        DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
        RectangleBorder Border { get; set; }
        void DrawCell(ICell cell, GraphicsCache graphics, RectangleF area, bool selected);
    }

    /// <summary>A cell's look: background, border, text (with its alignment, font and colour) and image.</summary>
    public class Cell : IView
    {
        internal static readonly Cell Default = new Cell();

        public Cell()
        {
            Border = new RectangleBorder(new BorderLine(Color.LightGray, 1));
        }

        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;
        public RectangleBorder Border { get; set; }

        public virtual void DrawCell(ICell cell, GraphicsCache graphics, RectangleF area, bool selected)
        {
            using (var brush = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
                graphics.Graphics.FillRectangle(brush, area);
            DrawContent(cell, graphics, area, selected);
            Border.Draw(graphics.Graphics, area);
        }

        protected virtual void DrawContent(ICell cell, GraphicsCache graphics, RectangleF area, bool selected)
        {
            float x = area.X;
            if (cell.Image != null)
            {
                graphics.Graphics.DrawImage(cell.Image, area.X + 1, area.Y + (area.Height - cell.Image.Height) / 2);
                x += cell.Image.Width + 2;
            }
            var text = new TextRenderer(Convert.ToString(cell.Value))
            {
                Font = Font,
                ForeColor = selected ? SystemColors.HighlightText : ForeColor,
                Alignment = TextAlignment
            };
            text.Draw(graphics, RectangleF.FromLTRB(x + 1, area.Y, area.Right - 1, area.Bottom));
        }
    }

    /// <summary>A view that draws its sub images (icons, extra texts) over the cell, each at its anchor.</summary>
    public class MultiImages : Cell
    {
        public List<IVisualElement> SubImages { get; } = new List<IVisualElement>();

        /// <summary>The cell's text element, whose anchor places the text.</summary>
        public TextRenderer ElementText { get; } = new TextRenderer();

        protected override void DrawContent(ICell cell, GraphicsCache graphics, RectangleF area, bool selected)
        {
            ElementText.Value = ElementText.Value ?? Convert.ToString(cell.Value);
            ElementText.Font = ElementText.Font ?? Font;
            ElementText.ForeColor = selected ? SystemColors.HighlightText : ForeColor;
            ElementText.Alignment = TextAlignment;
            ElementText.Draw(graphics, area);
            foreach (IVisualElement element in SubImages)
                element.Draw(graphics, area);
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    public interface IController { }

    public class ControllerBase : IController { }

    /// <summary>Selects cells with the mouse, and scrolls the grid while a drag goes past its edge.</summary>
    public class MouseSelection : ControllerBase
    {
        public bool AutoScrolling { get; private set; }
        public void StartAutoScroll(Grid grid) { AutoScrolling = true; }
        public void StopAutoScroll() { AutoScrolling = false; }
    }

    /// <summary>Shows the cell's ToolTipText as the mouse rests on it.</summary>
    public class ToolTipText : ControllerBase
    {
        public bool IsBalloon { get; set; }
    }
}

namespace SourceGrid.Cells.Editors
{
    public class EditorBase { }
}

namespace SourceGrid.Cells.Models
{
    public interface IModel { }
}

namespace SourceGrid.Selection
{
    /// <summary>The selected cells and the active (focused) cell of a grid.</summary>
    public class SelectionBase
    {
        private readonly Grid grid;
        private readonly HashSet<Position> cells = new HashSet<Position>();

        public SelectionBase(Grid grid) { this.grid = grid; }

        public event RangeRegionChangedEventHandler SelectionChanged;

        public Position ActivePosition { get; private set; } = Position.Empty;

        public bool EnableMultiSelection { get; set; } = true;

        public bool IsSelected(Position p) { return cells.Contains(p); }

        public bool IsSelectedRow(int row) { return cells.Any(p => p.Row == row); }

        public void ResetSelection(bool keepActive)
        {
            cells.Clear();
            if (!keepActive)
                ActivePosition = Position.Empty;
            else if (ActivePosition != Position.Empty)
                cells.Add(ActivePosition);
            Changed();
        }

        public void SelectCell(Position p, bool select)
        {
            if (select)
            {
                if (!EnableMultiSelection) cells.Clear();
                cells.Add(p);
            }
            else cells.Remove(p);
            Changed();
        }

        public void SelectRow(int row, bool select)
        {
            if (select && !EnableMultiSelection) cells.Clear();
            for (int c = 0; c < grid.ColumnsCount; c++)
                if (select) cells.Add(new Position(row, c)); else cells.Remove(new Position(row, c));
            Changed();
        }

        /// <summary>Makes the cell the active one (and selects it if asked).</summary>
        public bool Focus(Position p, bool resetSelection)
        {
            if (resetSelection) cells.Clear();
            ActivePosition = p;
            if (p != Position.Empty) cells.Add(p);
            Changed();
            return true;
        }

        public bool FocusRow(int row)
        {
            return Focus(new Position(row, Math.Max(0, ActivePosition.Column)), false);
        }

        /// <summary>Moves the active cell to the row and column given.</summary>
        public bool MoveActiveCell(int row, int column)
        {
            return Focus(new Position(row, column), true);
        }

        public RangeRegion GetSelectionRegion()
        {
            var region = new RangeRegion();
            foreach (Position p in cells.OrderBy(p => p.Row).ThenBy(p => p.Column))
                region.Add(new Range(p, p));
            return region;
        }

        private void Changed()
        {
            SelectionChanged?.Invoke(this, new RangeRegionChangedEventArgs());
            grid.Invalidate();
        }
    }
}
