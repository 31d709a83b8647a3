using System;
using TORBEVIA.Core;

namespace TORBEVIA.Diagnostics
{
    /// <summary>
    /// Diagnostic messages of the suite, in every build: they go to System.Diagnostics.Trace and its listeners.
    /// </summary>
    public static class Debug
    {
        public static void Assert(bool condition)
        {
            if (!condition)
                Fail("Assertion failed");
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
                Fail("Assertion failed: " + message);
        }

        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
                Fail("Assertion failed: " + string.Format(format, args));
        }

        public static void Fail(string message)
        {
            System.Diagnostics.Trace.TraceError(message);
        }

        public static void Fail(string message, string detailMessage)
        {
            Fail(message + Environment.NewLine + detailMessage);
        }

        public static void Fail(Exception exception)
        {
            Fail(exception, null);
        }

        public static void Fail(Exception exception, string message)
        {
            Fail(string.IsNullOrEmpty(message) ? exception.ToString() : message + Environment.NewLine + exception);
        }

        /// <summary>
        /// Fail for callers that are themselves a log: the message goes to the error output, not to the trace listeners.
        /// </summary>
        public static void FailNoLog(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        public static void WriteLine(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(format, args));
        }

        public static void WriteLine(string message, string category)
        {
            System.Diagnostics.Trace.WriteLine(message, category);
        }

        public static void WriteLine(LogLevelEnum level, string message)
        {
            System.Diagnostics.Trace.WriteLine(message, level.ToString());
        }
    }
}
