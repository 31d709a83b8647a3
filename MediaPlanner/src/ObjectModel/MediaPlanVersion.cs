namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The entries of the media plan window's version list: the integrated placement (version 0), the
    /// business-process placement (version 1), and both at once.
    /// </summary>
    public enum MediaPlanVersion
    {
        Integrated = 0,
        BusinessProcess = 1,
        Internal = 2
    }
}
