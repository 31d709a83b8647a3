namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What may be done with a block of the advertising schedule.
    /// </summary>
    [System.Flags]
    public enum BlockEditFunctions
    {
        AllDisabled = 0,
        ViewEnabled = 1,
        EditEnabled = 2,
        AdditionEnabled = 4,
        MultEditEnabled = 8
    }
}
