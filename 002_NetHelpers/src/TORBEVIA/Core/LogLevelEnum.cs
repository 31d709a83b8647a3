namespace TORBEVIA.Core
{
    /// <summary>
    /// Level of a debug log record, from the least to the most severe.
    /// </summary>
    public enum LogLevelEnum
    {
        Trace,
        Debug,
        Info,
        Warning,
        Error,
        Fatal,

        // Other names that the media engine gives these levels.
        Verbose = Trace,
        Core = Debug,
        Debuginfo = Debug,
        INFO = Info,
        Message = Info,
        Notice = Info,
        Event = Info
    }
}
