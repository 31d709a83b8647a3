/*
 * Supplies a grid's cells by row and column, with counts of fixed rows and columns on each edge,
 * drag-and-drop checks, and events for one or all cells updating.
 */
using System;

namespace storm.controls.planningGrid
{
    public interface ICellSource
    {
      int RowCount { get; }
      int ColumnCount { get; }
      int LeftFixed { get; }        
      int RightFixed { get; }
      int TopFixed { get; }
      int BottomFixed { get; }

      VirtualCellInfo GetCell(int row, int column);
      bool IsDragSource(int row, int column);
      bool CanDragDrop(int fromRow, int fromColumn, int toRow, int toColumn);
      void DoDragDrop(int fromRow, int fromColumn, int toRow, int toColumn);

      event EventHandler CellsUpdated;
      event CellEventHandler CellUpdated;
    }
}
