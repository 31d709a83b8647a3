namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The state of a media plan, as stored in mp_mediaplans.status; a plan moves up from None through Reserved and Approved.
    /// </summary>
    public enum MediaPlanStatus
    {
        None = 0,
        Reserved = 1,
        Approved = 2,
        Blocked = 3,
        ToAir = 4,
        Closed = 5,
        Agreed = 6
    }
}
