namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Availability of a schedule day, reported through IMediaScheduleDayState.DayState.
    /// </summary>
    public enum CheckState
    {
        Available,
        NotAvailable,
        ScheduleClosed
    }
}
