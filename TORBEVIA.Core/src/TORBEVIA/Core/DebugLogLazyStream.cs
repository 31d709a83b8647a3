/*
 * Throttles repeated debug messages written through a parent stream. Each combination of level,
 * format string and theme maps to a LazyTheme through the XOR of their hashes. The first message
 * is queued at once, and later repeats only replace the pending item. That item is flushed with a
 * repeat count when the count reaches RepeatStep, or when TimeoutMS passes without another repeat.
 * Flushed items go straight to the parent DebugLog's queue, and Dispose disposes every theme's
 * timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TORBEVIA.Core {
    public class DebugLogLazyStream : IDebugLogLazyStream {
        private IDebugLogStream _parentStream;
        public readonly int RepeatStep;
        public readonly int TimeoutMS;

        /// <summary>
        /// Keyed by the combined hash, so messages with the same format but different arguments
        /// share a theme, and the pending item carries the latest arguments. Combinations whose
        /// hashes XOR to the same value also share a theme.
        /// </summary>
        public readonly Dictionary<int, LazyTheme> Relation = new Dictionary<int, LazyTheme>();

        public DebugLogLazyStream(IDebugLogStream parentStream, int repeatStep, int timeoutMs) {
            // Both repeatStep and timeoutMs must be positive; otherwise the constructor throws
            // ArgumentException.
            if (repeatStep <= 0 || timeoutMs <= 0)
                throw new ArgumentException("Agrument repeatSteap or timeoutMs could not less then zero!");

            _parentStream = parentStream;
            TimeoutMS = timeoutMs;
            RepeatStep = repeatStep;
        }

        #region Implementation of IDebugLogStream

        public bool StreamActive {
            get { return _parentStream.StreamActive; }
        }

        public IDebugLog Parent {
            get { return _parentStream.Parent; }
        }

        public string StreamID {
            get { return _parentStream.StreamID; }
        }

        public void Write(LogLevelEnum messageType, string body, string theme) {
            Write(messageType, body, theme, null);
        }

        /// <summary>
        /// Null and empty strings hash alike, so they act as the same key.
        /// </summary>
        private static readonly int STRING_EMPTY_HASH = string.Empty.GetHashCode();

        public void Write(LogLevelEnum messageType, string bodyFmt, string theme, params object[] args) {
            var messageTypeHash = (int) messageType;
            var bodyFmtHash = string.IsNullOrEmpty(bodyFmt) ? STRING_EMPTY_HASH : bodyFmt.GetHashCode();
            var themeHash = string.IsNullOrEmpty(theme) ? STRING_EMPTY_HASH : theme.GetHashCode();

            var currentHash = messageTypeHash ^ bodyFmtHash ^ themeHash;
            // The body is formatted only when arguments are given; the three-argument overload
            // passes null, so braces in its body are left as written.
            var resultBody = (args != null && args.Length > 0) ? string.Format(bodyFmt, args) : bodyFmt;

            var logItem = new DebugLogItem(StreamID, messageType, theme, resultBody);

            LazyTheme lazyTheme;
            using (new DbgLock(Relation)) {
                if (!Relation.TryGetValue(currentHash, out lazyTheme))
                    Relation[currentHash] = lazyTheme = new LazyTheme(Parent);
            }

            using (new DbgLock(lazyTheme)) {
                lazyTheme.LogItem = logItem;
                // Trace with RepeatStep 3: call 1 sets the count to 1 and writes at once. Call 2
                // makes the count 2 and arms the timer. Call 3 reaches 3, cancels the timer,
                // writes with count 3 and resets the count to 0. Later cycles start from 0, so no
                // further immediate write happens.
                if (!lazyTheme.RepeatCount.HasValue) {
                    lazyTheme.RepeatCount = 1;
                    lazyTheme.WriteToLog(false);
                }
                else {
                    lazyTheme.RepeatCount++;
                    if (lazyTheme.RepeatCount == RepeatStep) {
                        lazyTheme.LogTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        lazyTheme.WriteToLog(true);
                    }
                    else {
                        // Each repeat pushes the one-shot deadline back by TimeoutMS, so a burst
                        // faster than that is flushed only at RepeatStep.
                        lazyTheme.LogTimer.Change(TimeoutMS, Timeout.Infinite);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Per-key throttle state: the latest unwritten item, how many times the key has been seen,
        /// and the timer for the quiet-period flush. A null RepeatCount means the key has never
        /// been written.
        /// </summary>
        public class LazyTheme : IDisposable {
            private const string REPEAT_COUNT_FORMAT = ";\tRepeat Count {0};";
            private IDebugLog _parentLog;

            public readonly Timer LogTimer;

            public volatile DebugLogItem LogItem;
            public int? RepeatCount;

            public LazyTheme(IDebugLog parentLog) {
                _parentLog = parentLog;
                // This constructor leaves the timer unscheduled until Write calls Change on it.
                LogTimer = new Timer(TimerCallbackHandler);
            }

            public void TimerCallbackHandler(object state) {
                WriteToLog(true);
            }

            /// <summary>
            /// The unlocked null check skips work cheaply and is repeated inside the lock. The
            /// count label is appended to the item's body, and an empty body gets only the label.
            /// LogItem is then cleared, so a later timer tick or flush writes nothing. The parent
            /// log must be a DebugLog, because the cast throws otherwise.
            /// </summary>
            public void WriteToLog(bool isClearRepeatCount) {
                if (LogItem == null)
                    return;
                using (new DbgLock(this)) {
                    if (LogItem == null)
                        return;
                    var repeatCountLabel = string.Format(REPEAT_COUNT_FORMAT, RepeatCount);
                    LogItem.Body = string.IsNullOrEmpty(LogItem.Body) ? repeatCountLabel : LogItem.Body + repeatCountLabel;

                    ((DebugLog)_parentLog).AddLogItemToQueue(LogItem);
                    LogItem = null;
                    if (isClearRepeatCount)
                        RepeatCount = 0;
                }
            }

            private bool _isDisposed;

            public void Dispose() {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                using (new DbgLock(this)) {
                    LogTimer.Dispose();
                }
            }
        }

        private bool _isDisposed;

        /// <summary>
        /// Disposes each theme's timer and empties the dictionary; a second call returns
        /// immediately.
        /// </summary>
        public void Dispose() {
            if (_isDisposed)
                return;
            _isDisposed = true;
            using (new DbgLock(Relation)) {
                foreach (var keyValuePair in Relation) {
                    keyValuePair.Value.Dispose();
                }
                Relation.Clear();
            }
        }
    }
}
