namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// What is done with spots left in blocks that are gone.
    /// </summary>
    public enum PhonogramArrangeType
    {
        None = 0,
        MoveForward = 1,
        Delete = 2
    }
}
