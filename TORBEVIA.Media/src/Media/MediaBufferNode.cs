/*
 * Prefetches samples from an upstream source on a background task, so readers get them from an
 * in-memory queue. The loader waits on _loadResetEvent, then pulls samples under _syncObject until
 * the queued span exceeds BufferDuration or the source ends, signalling _readyResetEvent after
 * each sample. GetMediaSample wakes the loader on every call and waits on that signal when the
 * queue is empty. A seek empties the queue under the same lock the loader fetches under. Dispose
 * cancels the loader and waits for it before releasing the wait handles.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal class MediaBufferNode : MediaSinkBase, IMediaBufferNode
    {
        #region Constants
        /// <summary>
        /// Longest time GetMediaSample waits for the loader before giving up with an invalid
        /// sample.
        /// </summary>
        private const int _readyResetEventTimeout = 5000; //ms
        #endregion

        #region Fields

        private Task _loaderTask;
        private CancellationTokenSource _cts;

        /// <summary>
        /// Filled by the loader task and drained by readers without the lock, hence a concurrent
        /// queue.
        /// </summary>
        private ConcurrentQueue<MediaSample> _buffer = new ConcurrentQueue<MediaSample>();
        /// <summary>
        /// Auto-reset signal that wakes the loader for one fill pass; each WaitOne consumes it.
        /// </summary>
        private AutoResetEvent _loadResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Auto-reset signal from the loader telling a waiting reader that new data, the end of the
        /// source or a failure is ready.
        /// </summary>
        private AutoResetEvent _readyResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Target amount of media kept ahead; the loader ends a fill pass once the queued span
        /// exceeds it.
        /// </summary>
        private MediaTime _bufferDuration = MediaTime.CreateFromSecondsInTicks(1);

        /// <summary>
        /// Set when the source runs out. Readers then return invalid once the queue is drained, and
        /// a seek clears it.
        /// </summary>
        private bool IsComplete = false;
        #endregion

        #region Constructors
        public MediaBufferNode(IDebugLog dbgLog, ICreatingParams prms) : 
            base(dbgLog, prms)
        {
            // The loader starts here, before any source is set, and idles on _loadResetEvent until
            // Start, GetMediaSample or a seek signals it.
            _cts = new CancellationTokenSource();
            // TaskCreationOptions.LongRunning used for creating LongRunning task! Timing critical parts:playing media 
            _loaderTask = Task.Factory.StartNew(LoadThreadAction, _cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Current);
        }
        #endregion

        #region IMediaBufferNode members
        public MediaTime BufferDuration
        {
            get
            {
                return _bufferDuration;
            }
            // Takes effect at the loader's next size check. An unchanged value is ignored without
            // logging.
            set
            {
                using (DbgLock dbgLock = new DbgLock(_syncObject))
                {
                    if (_bufferDuration == value)
                    {
                        return;
                    }
                    _bufferDuration = value;
                    _debugLogStream.Write(LogLevelEnum.Debug, _bufferDuration.ToString(), "Set BufferDuration");
                }
            }
        }

        public void Start()
        {
            _loadResetEvent.Set();
        }
        /// <summary>
        /// Only clears a pending wake-up. A fill pass already running goes on until the buffer is
        /// full, and the next GetMediaSample call signals the loader again.
        /// </summary>
        public void Stop()
        {
            _loadResetEvent.Reset();
        }
        #endregion
        
        #region internal logic

        /// <summary>
        /// Runs for the node's lifetime at raised priority, which is restored on exit. Each wake-up
        /// starts a fill pass that ends on end of source, a full buffer, cancellation or an
        /// exception.
        /// </summary>
        private void LoadThreadAction()
        {
            ThreadPriority prev_priority = Thread.CurrentThread.Priority;
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            //конечный цикл
            try 
            {
                while (!_cts.IsCancellationRequested)
                {
                    _loadResetEvent.WaitOne();
                    //цикл запроса

                    while (!_cts.IsCancellationRequested)
                    {
                        try
                        {
                            MediaSample sample;
                            MediaSample first;
                            using (DbgLock dbgLock = new DbgLock(_syncObject))
                            {
                                // The source is always called with a null context.
                                sample = _mediaSource.GetMediaSample(null);
                                // End of source marks the node complete and wakes readers. The loader
                                // then waits to be signalled again.
                                if (sample.IsValid() == false)
                                {
                                    IsComplete = true;
                                    _readyResetEvent.Set();
                                    break;
                                }

                                _buffer.Enqueue(sample);
                                // A reader may drain the queue between the enqueue and this peek;
                                // the pass then fetches again without measuring.
                                if (_buffer.TryPeek(out first) == false)
                                {
                                    continue;
                                }
                            }

                            // The buffered span runs from the head's start to the newest sample's
                            // end. A head at 0 s and a newest sample at 0.98 s lasting 0.04 s give
                            // 1.02 s, which exceeds a 1 s target and ends the pass.
                            MediaTime lastPos = sample.TimeStamp + sample.Duration;
                            MediaTime firstPos = first.TimeStamp;

                            _readyResetEvent.Set();
                            MediaTime msDuration = (lastPos - firstPos);
                            // The span is converted to BufferDuration's sampling period before the
                            // comparison.
                            msDuration.ChangeSampleDuration(_bufferDuration.SamplingPeriod);

                            if (msDuration > _bufferDuration)
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure cancels the node for good. The loader leaves both loops,
                            // and readers are woken so they return invalid instead of waiting.
                            _cts.Cancel();
                            _readyResetEvent.Set();
                            _debugLogStream.WriteException(ex, null, "LoadThreadAction");
                        }
                    }
                    
                }
            }
            finally
            {
                Thread.CurrentThread.Priority = prev_priority;
            }
        }

        /// <summary>
        /// Throws without a source. Queued samples are returned before IsComplete or cancellation
        /// is checked, so a finished source is fully drained before invalid is returned.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_mediaSource == null)
            {
                throw new System.Exception("IMediaSource can not be a null. Please set media source");
            }

            // Each request wakes the loader so it can top the buffer up again after consumption.
            _loadResetEvent.Set();

            do
            {
                MediaSample sample;
                if (_buffer.TryDequeue(out sample))
                {
                    return sample;
                }
                if (IsComplete || _cts.IsCancellationRequested)
                {
                    return MediaSample.InvalidValue;
                }

                // A wait that reaches the 5000 ms timeout is logged and ends with an invalid
                // sample.
                bool res = _readyResetEvent.WaitOne(_readyResetEventTimeout);

                if (!res)
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Timeout = {0} in ready ResetEvent",
                        _readyResetEventTimeout), "GetMediaSample");
                    break;

                }
            }
            while(true);
            

            return MediaSample.InvalidValue;
        }
        #endregion

        #region IMediaSeek members
        public override MediaTime Position
        {
            get
            {
                return base.Position;
            }
            // Throws when the source has no seeker. A target equal to the seeker's position, after
            // conversion to its sampling period, returns without clearing anything.
            set
            {
                IMediaSeek mediaSeek;
                if ((mediaSeek = _mediaSource.GetSeeker()) == null)
                {
                    throw new Exception(_mediaSeekException);
                }

                MediaTime pos = mediaSeek.Position;
                MediaTime settingPos = value;                
                settingPos.ChangeSampleDuration(pos.SamplingPeriod);
                if(pos == settingPos)
                {
                    return;
                }

                bool isFlagSet;
                using (DbgLock dbgLock = new DbgLock(_syncObject))
                {
                    // Holding the loader's lock means no fetch can interleave with the seek.
                    // EventWaitHandle.Reset returns true when the reset succeeds; in that case the
                    // load event is set again after the buffer is cleared, so the loader refills
                    // from the new position.
                    isFlagSet = _loadResetEvent.Reset();
                    
                    mediaSeek.Position = settingPos;
                    ClearBuffer();
                    // Cleared so readers wait for data from the new position instead of returning
                    // invalid.
                    IsComplete = false;

                    if (isFlagSet)
                    {
                        _loadResetEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every queued sample while emptying the queue.
        /// </summary>
        private void ClearBuffer()
        {
            MediaSample sample;
            while (_buffer.TryDequeue(out sample))
            {
                sample.Dispose();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The order matters. Cancel first, then set the load event so a loader blocked in WaitOne
        /// sees the cancellation, and wait for the task to end before disposing the handles and
        /// token it uses. The buffer is cleared last, once nothing can enqueue into it. An
        /// AggregateException from the wait is logged, not rethrown.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            _cts.Cancel();

            _loadResetEvent.Set();
            try
            {
                _loaderTask.Wait();
            }
            catch(AggregateException ex)
            {
                _debugLogStream.WriteException(ex, null, "Dispose");
            }
            
            _cts.Dispose();
            _loaderTask.Dispose();
            _loadResetEvent.Dispose();
            _readyResetEvent.Dispose();

            ClearBuffer();
            base.Dispose(disposing);
        }
        #endregion
    }

}
