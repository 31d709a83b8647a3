using System;
using System.Diagnostics;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Measures a using block: <c>using (LogMeter.Meter) {...}</c> writes the calling method and the time taken
    /// to the stream given by SetDebugLogStream.
    /// </summary>
    public sealed class LogMeter : IDisposable
    {
        private static IDebugLogStream _debugLogStream;

        private readonly string _caller;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        private LogMeter(string caller)
        {
            _caller = caller;
        }

        public static void SetDebugLogStream(IDebugLogStream stream)
        {
            _debugLogStream = stream;
        }

        public static LogMeter Meter
        {
            get
            {
                var method = new StackFrame(1).GetMethod();
                return new LogMeter(method == null ? string.Empty : method.DeclaringType + "." + method.Name);
            }
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            var stream = _debugLogStream;
            if (stream != null)
                stream.Write(LogLevelEnum.Debug, "Elapsed Milliseconds = {0}; Caller = {1}", "LogMeter",
                    _stopwatch.ElapsedMilliseconds, _caller);
        }
    }
}
