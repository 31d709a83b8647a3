namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The kind of a block of a station's schedule grid.
    /// </summary>
    public enum GridBlockType
    {
        Undefined = 0,
        Advertisement = 1,
        Music = 2,
        News = 3,
        Show = 4
    }
}
