using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Short forms of IDebugLogStream.Write (the level in the name, the theme first) and the records of a stream.
    /// </summary>
    public static class IDebugLogStreamExtension
    {
        public static void WriteDebug(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Debug, bodyFmt, theme, args);
        }

        public static void WriteInfo(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Info, bodyFmt, theme, args);
        }

        public static void WriteWarning(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Warning, bodyFmt, theme, args);
        }

        public static void WriteError(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Error, bodyFmt, theme, args);
        }

        public static void LogDebug(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Debug, bodyFmt, theme, args);
        }

        public static void LogInfo(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Info, bodyFmt, theme, args);
        }

        public static void LogWarning(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Warning, bodyFmt, theme, args);
        }

        public static void LogError(this IDebugLogStream stream, string theme, string bodyFmt, params object[] args)
        {
            stream.Write(LogLevelEnum.Error, bodyFmt, theme, args);
        }

        /// <summary>
        /// Writes an Error record: the message, if any, then the exception with its inner exceptions.
        /// </summary>
        public static void WriteException(this IDebugLogStream stream, Exception ex, string message = null, string theme = null)
        {
            var text = ExpandException(stream, ex);
            stream.Write(LogLevelEnum.Error, string.IsNullOrEmpty(message) ? text : message + Environment.NewLine + text, theme);
        }

        /// <summary>
        /// The exception as text (see CommonUtils.Log.Helpers.ExceptionExpander); nothing is written.
        /// </summary>
        public static string ExpandException(this IDebugLogStream stream, Exception ex)
        {
            return CommonUtils.Log.Helpers.ExceptionExpander.Expand(ex);
        }

        /// <summary>
        /// Takes the lock of obj until Dispose; a wait or hold longer than threshold (zero: 100 ms) is written.
        /// </summary>
        public static DebugLogLock CreateLock(this IDebugLogStream stream, object obj, TimeSpan threshold, string caller)
        {
            return new DebugLogLock(obj, stream, caller, threshold);
        }

        /// <summary>
        /// A record written on Dispose with the time it took, if that reached threshold (zero: always).
        /// </summary>
        public static DebugLogRecord CreateTimer(this IDebugLogStream stream, string caller, TimeSpan threshold = new TimeSpan(), string theme = "Timer")
        {
            var record = new DebugLogRecord(stream, caller, LogLevelEnum.Info, theme);
            record.StartTimer(threshold);
            return record;
        }

        public static DebugLogRecord CreateInfo(this IDebugLogStream stream, string caller, string theme)
        {
            return new DebugLogRecord(stream, caller, LogLevelEnum.Info, theme);
        }

        public static DebugLogRecord CreateError(this IDebugLogStream stream, string caller, string theme)
        {
            return new DebugLogRecord(stream, caller, LogLevelEnum.Error, theme);
        }

        /// <summary>
        /// Writes the record to the stream and its text to the console.
        /// </summary>
        public static void WriteToConsole(this IDebugLogStream stream, LogLevelEnum messageType, string body, string theme = null)
        {
            Console.WriteLine("{0} {1}: {2}", messageType, theme ?? stream.StreamID, body);
            stream.Write(messageType, body, theme);
        }
    }
}
