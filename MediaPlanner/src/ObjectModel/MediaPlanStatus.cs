namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The state of a media plan, as stored in mp_mediaplans.status, in the order of the plan's progress bar
    /// (and of the engine's ACC_MP_STATUS_* rights): a plan moves up from None through Agreed; from Reserved
    /// on it has a version 1 of its placements.
    /// </summary>
    public enum MediaPlanStatus
    {
        None = 0,
        Agreed = 1,
        Approved = 2,
        Reserved = 3,
        ToAir = 4,
        Closed = 5,
        Blocked = 6
    }
}
