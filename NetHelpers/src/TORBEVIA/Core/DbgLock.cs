using System;
using System.Diagnostics;
using System.Threading;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Lock for a using block: takes the monitor of the object (re-entrant, like lock) and releases it on Dispose.
    /// A wait for the lock or a hold of it longer than wait_timeout milliseconds (0: 100 ms) is written to the
    /// stream given by SetDebugLogStream. With a null object nothing is locked and only the block is timed.
    /// </summary>
    public sealed class DbgLock : IDisposable
    {
        private const long DefaultTimeout = 100;

        private static IDebugLogStream _debugLogStream;

        /// <summary> Set while a report is written, so the locks inside the log do not report again. </summary>
        [ThreadStatic]
        private static bool _reporting;

        private object _lockObject;
        private readonly string _name;
        private readonly long _timeout;
        private Stopwatch _stopwatch;

        public static void SetDebugLogStream(IDebugLogStream stream)
        {
            _debugLogStream = stream;
        }

        public static DbgLock GetLock(object lock_object)
        {
            return new DbgLock(lock_object);
        }

        public DbgLock(object lock_object, string name = null, long wait_timeout = 0)
        {
            _name = name;
            _timeout = wait_timeout > 0 ? wait_timeout : DefaultTimeout;
            var stream = _debugLogStream;
            if (stream != null && !_reporting && stream.StreamActive)
                _stopwatch = Stopwatch.StartNew();

            if (lock_object == null)
                return;

            Monitor.Enter(lock_object);
            _lockObject = lock_object;

            if (_stopwatch == null)
                return;
            Report("Wait", _stopwatch.ElapsedMilliseconds);
            _stopwatch.Restart();
        }

        public void Dispose()
        {
            var lock_object = _lockObject;
            _lockObject = null;
            if (lock_object != null)
                Monitor.Exit(lock_object);

            var stopwatch = _stopwatch;
            _stopwatch = null;
            if (stopwatch != null)
                Report(lock_object != null ? "Duration" : "Elapsed", stopwatch.ElapsedMilliseconds);
        }

        private void Report(string what, long milliseconds)
        {
            var stream = _debugLogStream;
            if (milliseconds <= _timeout || stream == null || _reporting)
                return;
            _reporting = true;
            try
            {
                stream.Write(LogLevelEnum.Warning, "{0} = {1} ms; Lock = {2}", "DbgLock", what, milliseconds,
                    _name ?? (_lockObject != null ? _lockObject.GetType().FullName : string.Empty));
            }
            finally
            {
                _reporting = false;
            }
        }
    }
}
