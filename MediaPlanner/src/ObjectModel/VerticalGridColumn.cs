namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The trailing columns of the advertising schedule's vertical grid.
    /// </summary>
    public enum VerticalGridColumn
    {
        FreeTimeColumn,
        OccupationTimeColumn
    }
}
