namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Whether a bill's sum follows its media plans or is typed.
    /// </summary>
    public enum AccountEditType
    {
        Auto = 0,
        Manual = 1
    }
}
