namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The fixed leading columns of the advertising schedule's horizontal grid.
    /// </summary>
    public enum HorizontalGridColumn
    {
        TimeColumn,
        TypeColumn,
        DurationColumn,
        FreeTimeColumn,
        BroadcastColumn
    }
}
