namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Availability of a schedule day, reported through IMediaScheduleDayState.DayState.
    /// </summary>
    public enum CheckState
    {
        Available,
        NotAvailable,
        ScheduleClosed,
        /// <summary>
        /// The client lost its connection to the schedule service.
        /// </summary>
        Warning
    }
}
