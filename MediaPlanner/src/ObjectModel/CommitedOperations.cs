namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Which operation of the advertising schedule form asks to save its changes.
    /// </summary>
    public enum CommitedOperations
    {
        Undefined = 0,
        FirstOperation = 1,
        SecondOperation = 2,
        ThirdOperation = 3,
        FourthOperation = 4
    }
}
