/*
 * Holds selected cells: a rectangle between two corners can be selected, the selection can be
 * cleared and queried, and Changed is raised.
 */
using System;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
  public interface IGridSelection
  {
    void SelectRect(CellLocation first, CellLocation second);
    void Clear();

    IEnumerable<CellLocation> Cells { get; }
    bool HasCell(CellLocation loc);

    bool HasSelection { get; }

    event EventHandler Changed;
  }
}
