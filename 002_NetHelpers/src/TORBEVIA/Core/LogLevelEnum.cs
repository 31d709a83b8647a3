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
        // The other spellings the parts write the same levels with.
        DEBUG = Debug,
        DebugInfo = Debug,
        INFO = Info,
        Normal = Info,
        Print = Info,
        Warn = Warning,
        WARNING = Warning,
        ERROR = Error,
        L_ERROR = Error
    }
}
