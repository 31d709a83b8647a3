namespace MediaPlanner
{
    /// <summary>
    /// The screen updates that background work asks for and the UI timer carries out.
    /// </summary>
    public enum UiEvents
    {
        UpdateCost,
        UpdateConflicts,
        UpdateMaximum,
        UpdateStep,
        UpdateTitle,
        UpdatePhonogramsConflicts
    }
}
