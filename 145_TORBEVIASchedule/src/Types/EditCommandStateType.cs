namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Per-command outcome reported in IEditCommandState.
    /// </summary>
    public enum EditCommandStateType
    {
        Error,
        Success,
        Warning,
        // The names the schedule manager, the services and the views use for the same outcomes.
        OK = Success,
        Completed = Success,
        Failed = Error,
        eError = Error
    }
}
