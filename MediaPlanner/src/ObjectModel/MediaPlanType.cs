namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The kind of a media plan: on one schedule, on several schedules, or federal.
    /// </summary>
    public enum MediaPlanType
    {
        Local = 0,
        MultiLocal = 1,
        Federal = 2
    }
}
