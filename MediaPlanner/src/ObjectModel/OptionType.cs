namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Whether a setting is kept for every user or on this computer.
    /// </summary>
    public enum OptionType
    {
        Common = 0,
        Local = 1
    }
}
