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
        Fatal
    }
}
