namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Whether a spot replacement applies to one placement or to all of them.
    /// </summary>
    public enum ReplacementType
    {
        OneToOne = 0,
        OneToAll = 1
    }
}
