using System;
using System.Threading;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Timer whose callback never runs twice at once (a tick that comes while the last one still runs is skipped)
    /// and whose exceptions are reported instead of ending the process.
    /// </summary>
    public sealed class SafeTimer : IDisposable
    {
        private readonly TimerCallback _callback;
        private readonly Timer _timer;
        private int _running;
        private bool _isDisposed;

        public SafeTimer(TimerCallback callback, object state)
        {
            if (callback == null)
                throw new ArgumentNullException("callback");
            _callback = callback;
            _timer = new Timer(OnTimer, state, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary> First tick after dueTime ms, then every period ms (Timeout.Infinite: once). </summary>
        public void Start(int dueTime, int period)
        {
            if (!_isDisposed)
                _timer.Change(dueTime, period);
        }

        public void Stop()
        {
            if (!_isDisposed)
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void OnTimer(object state)
        {
            if (_isDisposed || Interlocked.CompareExchange(ref _running, 1, 0) != 0)
                return;
            try
            {
                _callback(state);
            }
            catch (Exception ex)
            {
                Diagnostics.Debug.Fail(ex, "SafeTimer callback");
            }
            finally
            {
                Interlocked.Exchange(ref _running, 0);
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _timer.Dispose();
        }
    }
}
