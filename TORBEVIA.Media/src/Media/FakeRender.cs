/*
 * Plays a media source without output. A long-running task pulls samples and discards them, either
 * as fast as the source gives them or paced to their durations against a stopwatch. Start launches
 * the task. Pause and Stop set the new state, cancel the task through ReleaseTask and adjust the
 * position counters. StateChanged is then raised by the task's finally block or by a Task.Run
 * callback. _syncRoot guards _state and the two position counters, which both the task and the
 * calling threads change; running out of samples moves the state to Completed.
 */
using TORBEVIA.Core;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace TORBEVIA.Media
{
    class FakeRender : IMediaRender
    {
        #region Fields

        private readonly object _syncRoot = new object();
        /// <summary>
        /// When true the task neither waits between samples nor advances the playback position.
        /// </summary>
        private bool _isFasterThenRealTime;
        private readonly IDebugLogStream _debugLogStream;

        private Task _playerTask = null;
        private CancellationTokenSource _playerTokenSource = null;

        private IMediaSource _mediaSource = null;

        private MediaTransportState _state = MediaTransportState.Stopped;

        /// <summary>
        /// Milliseconds played since the current task started; it lines up with that task's
        /// stopwatch, which also starts at zero.
        /// </summary>
        private long _playbackPositionMs = 0; 
        /// <summary>
        /// Milliseconds played before the last pause; each Pause adds to it and Stop clears it.
        /// </summary>
        private long _pausePositionMs = 0;

        #endregion

        #region Constructor

        public FakeRender(IDebugLog debugLog, bool isFasterThenRealTime, ICreatingParams prms)
        {
            if (debugLog == null)
                throw new ArgumentNullException();

            _isFasterThenRealTime = isFasterThenRealTime;

            // A null prms leaves Name empty.
            Name = prms != null? prms.RuntimeId : string.Empty;
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", GetType().Name, Name));
        }

        #endregion

        #region Player implementation

        public bool Start()
        {
            lock (_syncRoot)
            {
                // Only an already started render is refused; Paused, Stopped or Completed all
                // launch a new task.
                if (_state == MediaTransportState.Started)
                    return false;
                _state = MediaTransportState.Started;

                {
                    _playerTokenSource = new CancellationTokenSource();
                    // LongRunning asks for a dedicated thread. The token is also passed to
                    // StartNew, so a cancel before the task begins leaves it Canceled without
                    // running its body.
                    _playerTask = Task.Factory.StartNew(PlayerTaskHadler, _playerTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Current);
                }
            }

            return true;
        }

        private void PlayerTaskHadler()
        {
            var prevTheadPriority = Thread.CurrentThread.Priority;

            Thread.CurrentThread.Priority = ThreadPriority.Highest;

            RaiseStateChanged(MediaTransportState.Started);

            Stopwatch stopwatch = Stopwatch.StartNew();

            CancellationToken ct = _playerTokenSource.Token;

            _debugLogStream.WriteToConsole(LogLevelEnum.Info, "FakeRender started");

            try
            {
                while (true)
                {
                    MediaSample sample;
                    // The inner loop ends at the first invalid sample, which marks the end of
                    // playback; the outer loop then breaks after a single pass.
                    while ((sample = _mediaSource.GetMediaSample()).IsValid())
                    {
                        var sampleDuration = sample.Duration;
                        // Only the duration is needed, so the sample is released at once.
                        sample.Dispose();

                        if (ct.IsCancellationRequested)
                            return;

                        if (!_isFasterThenRealTime)
                        {
                            int sampleTimeToWaitMs;
                            lock (_syncRoot)
                            {
                                // MediaTime.Milliseconds is the whole duration, full seconds included.
                                _playbackPositionMs += sampleDuration.Milliseconds;
                                // Example: three 20 ms samples give a position of 60. If 45 ms
                                // have elapsed, the task waits 15 ms. A negative value means
                                // playback lags, so it does not wait and the loop catches up.
                                sampleTimeToWaitMs = (int)(_playbackPositionMs - stopwatch.Elapsed.TotalMilliseconds);
                            }
                            // WaitOne returns true when the token is cancelled during the wait,
                            // which ends playback at once.
                            if (sampleTimeToWaitMs > 0 && ct.WaitHandle.WaitOne(sampleTimeToWaitMs))
                                return;
                        }
                    }
                    break;
                }
            }
            finally
            {
                stopwatch.Stop();

                Thread.CurrentThread.Priority = prevTheadPriority;

                MediaTransportState state;
                lock (_syncRoot)
                {
                    // A natural end, or an exception from the source, marks Completed. After a
                    // cancel, the state set by ReleaseTask is kept, so the event reports Paused,
                    // Stopped or Completed as requested.
                    if (!ct.IsCancellationRequested)
                        _state = MediaTransportState.Completed;
                    state = _state;
                }

                RaiseStateChanged(state);
            }
        }

        public bool Stop()
        {
            lock(_syncRoot)
            {
                if(_state == MediaTransportState.Stopped)
                    return false;
            }

            // When a running task is cancelled, its finally block raises the event, so it is sent
            // here only when no task ran or playback had already completed.
            bool useEvent = ReleaseTask(MediaTransportState.Stopped);

            lock(_syncRoot)
            {
                // Both counters are cleared so PlaybackPosition reads zero after a stop.
                _pausePositionMs = 0;
                _playbackPositionMs = 0;
            }

            if (!useEvent)
            {
                Action sendEvent = () => RaiseStateChanged(MediaTransportState.Stopped);
                // Task.Run raises the event on a pool thread, so Stop returns without waiting for
                // handlers.
                Task.Run(sendEvent);
            }

            return true;
        }

        public bool Pause()
        {
            lock (_syncRoot)
            {
                if(_state != MediaTransportState.Started)
                    return false;
            }

            bool useEvent = ReleaseTask(MediaTransportState.Paused);

            lock(_syncRoot)
            {
                // Example: playing 3000 ms, pausing, then playing 2000 ms more and pausing again
                // gives 5000 here. Zeroing _playbackPositionMs keeps it aligned with the next
                // task's fresh stopwatch.
                _pausePositionMs += _playbackPositionMs;
                _playbackPositionMs = 0;
            }

            if (!useEvent)
            {
                Action sendEvent = () => RaiseStateChanged(MediaTransportState.Paused);
                Task.Run(sendEvent);
            }

            return true;
        }

        /// <summary>
        /// Sets the new state first so the task's finally block sees it, then cancels and waits up
        /// to 1.5 s; returns true if the cancelled task raises the state event itself.
        /// </summary>
        private bool ReleaseTask(MediaTransportState state)
        {
            bool useEvent = false;
            bool wasCompleted;
            lock (_syncRoot)
            {
                // Captured before overwriting: a task that already completed has raised its own
                // Completed event and raises nothing more.
                wasCompleted = _state == MediaTransportState.Completed;
                _state = state;
            }

            if (_playerTask != null && _playerTokenSource != null)
            {
                _playerTokenSource.Cancel();

                try
                {
                    // Waiting on a cancelled task throws AggregateException, which is swallowed.
                    // After 1.5 s the method goes on even if the task is still running.
                    _playerTask.Wait(1500);
                }
                catch (AggregateException)
                {
                }

                _playerTokenSource.Dispose();

                // A task cancelled before it started never runs its finally block, so IsCanceled
                // means the caller must raise the event itself.
                useEvent = !wasCompleted && !_playerTask.IsCanceled;
            }

            _playerTask = null;
            _playerTokenSource = null;

            return useEvent;
        }

        #endregion

        #region IMediaTransport implemntation
        public MediaTime PlaybackPosition
        {
            get {
                long _cummulativeOffsetMs;
                lock(_syncRoot)
                {
                    _cummulativeOffsetMs = _playbackPositionMs + _pausePositionMs;
                }

                // Converts the summed milliseconds to seconds, for example 2500 ms to 2.5 s.
                return MediaTime.CreateFromSecondsInTicks((_cummulativeOffsetMs * 1.0 / 1000.0));
            }
        }

        public string Id
        {
            get { return GetType().Name; }
        }

        public void SetMediaSource(IMediaSource source)
        {
            // The source can be set once; a null source detaches it, as the players do before they
            // dispose the render, so that the render does not dispose their reader.
            if (source == null)
            {
                _mediaSource = null;
                return;
            }
            if (_mediaSource != null)
                throw new ArgumentException("Media Source is already installed");

            _mediaSource = source;
        }

        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        public MediaTransportState State
        {
            get { return _state;  }
        }

        public event EventHandler<MediaTransportState> StateChanged;

        void RaiseStateChanged(MediaTransportState state)
        {
            // Handlers run on the raising thread: the player task, or a pool thread started by
            // Stop or Pause.
            if (StateChanged != null)
                StateChanged(this, state);
        }

        public string Name { get; private set; }

        #endregion

        #region Overrides of ToStringBase

        private volatile string _toStringVal;
        public override string ToString()
        {
            // Built once and cached; TrimEnd drops the trailing dot when Name is empty.
            return string.IsNullOrEmpty(_toStringVal)
                ? (_toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'))
                : _toStringVal;
        }
        #endregion

        #region IDisposable impplementation
        private bool _isDisposed = false;
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;

            // Sets Completed before cancelling, so a running task's finally block reports
            // Completed.
            ReleaseTask(MediaTransportState.Completed);

            if (_mediaSource != null)
                _mediaSource.Dispose();
            _mediaSource = null;
        }
        #endregion
    }
}
