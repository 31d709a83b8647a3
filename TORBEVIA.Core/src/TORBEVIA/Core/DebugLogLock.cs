/*
 * Takes a Monitor lock on an object when constructed and releases it in Write. It logs the wait
 * and hold times only when either one exceeds a threshold. Write, which the base record's Dispose
 * also calls, runs Monitor.Exit. It must therefore run on the thread that built the object, and
 * only the first call releases the lock.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace TORBEVIA.Core
{
    public class DebugLogLock:DebugLogRecord
    {
        #region Constructors

        public DebugLogLock (object obj, IDebugLogStream stream, string caller, TimeSpan threshold = new TimeSpan ()) :
            base (stream, caller, LogLevelEnum.Info, "Lock")
        {
            Obj = obj;
            // When the stream is inactive, the lock is taken without any timing.
            if (!stream.StreamActive)
            {
                Monitor.Enter(Obj);
                return;
            }

            AppendKeyVal("Type", obj.GetType());

            // A zero threshold means 100 ms.
            if (threshold == new TimeSpan())
                threshold = TimeSpan.FromMilliseconds(100);

            LockThreshold = threshold;

            Stopwatch waitSw = new Stopwatch();
            waitSw.Start();
            Monitor.Enter(Obj);
            waitSw.Stop();

            WaitDuration = waitSw.Elapsed;

            // Wait is prefixed only when waiting took longer than the threshold. The "%s\\.fff"
            // format prints seconds and milliseconds, so 150 ms shows as 0.150.
            if (WaitDuration > threshold)
                InsertKeyVal("Wait", WaitDuration.ToString("%s\\.fff"));

            LockStopwatch = new Stopwatch();
            LockStopwatch.Start();
        }

        #endregion //Constructors


        #region Public methods

        public override void Write()
        {
            if (_WriteDone)
                return;

            Monitor.Exit(Obj);

            if (LockStopwatch != null)
            {
                LockStopwatch.Stop();
                TimeSpan lockDuration = LockStopwatch.Elapsed;

                // Take a 100 ms threshold. A 150 ms wait with a 20 ms hold writes a record with
                // Wait only. A 20 ms wait with a 150 ms hold writes Duration only. If both times
                // are under the threshold, nothing is written.
                if (lockDuration > LockThreshold)
                {
                    InsertKeyVal("Duration", lockDuration.ToString("%s\\.fff"));
                }
                else if (WaitDuration < LockThreshold)
                    _WriteDone = true;
            }

            base.Write();
        }

        #endregion // Public methods

        #region Private members

        private Stopwatch LockStopwatch = new Stopwatch();

        private object Obj;

        private TimeSpan LockThreshold;
        private TimeSpan WaitDuration;


        #endregion //Private members
    }
}
