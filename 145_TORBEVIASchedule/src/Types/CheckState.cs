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
        Warning,
        // The names the schedule manager uses: the schedule folder can (not) be opened, the schedule was deleted.
        Ok = Available,
        FileAvailable = Available,
        Error = NotAvailable,
        FileNotAvailable = NotAvailable,
        Deleted = ScheduleClosed
    }
}
