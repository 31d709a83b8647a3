namespace MediaPlanner.ObjectModel.GridCells
{
    /// <summary>
    /// The drawing state of a cell of the advertising schedule grids.
    /// </summary>
    public enum CellState
    {
        Empty = 0,
        Selected = 1,
        Inactive = 2,
        Disabled = 3
    }
}
