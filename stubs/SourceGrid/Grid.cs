// Stand-in for SourceGrid 4's grid control (not served by a package registry): the members the media planner calls.
using System;
using System.Windows.Forms;

namespace SourceGrid
{
    public enum GridSelectionMode { Cell, Row, Column }
    public enum CellOptimizeMode { None, ForRows, ForColumns }
    [Flags] public enum AutoSizeMode { None = 0, EnableStretch = 1, EnableAutoSize = 2, EnableAutoSizeView = 4, Default = 3 }

    public struct Position
    {
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row;
        public int Column;
    }

    public class ScrollPositionChangedEventArgs : EventArgs { }
    public delegate void ScrollPositionChangedEventHandler(object sender, ScrollPositionChangedEventArgs e);
    public class RangeRegionChangedEventArgs : EventArgs { }

    public class Grid : Control
    {
        public Cells.ICell this[int row, int column] { get { return null; } set { } }
        public Cells.ICell this[Position position] { get { return null; } }
    }
}

namespace SourceGrid.Cells
{
    public interface ICell { }
    public class Cell : ICell
    {
        public object Value { get; set; }
        public object Tag { get; set; }
        public Views.IView View { get; set; }
    }
    public class ColumnHeader : Cell { }
}

namespace SourceGrid.Cells.Views
{
    public interface IView { }
    public class Cell : IView { }
    public class MultiImages : Cell { }
}

namespace SourceGrid.Cells.Controllers
{
    public interface IController { }
    public class ControllerBase : IController { }
    public class MouseSelection : ControllerBase { }
    public class ToolTipText : ControllerBase { }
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
    public class SelectionBase { }
}
