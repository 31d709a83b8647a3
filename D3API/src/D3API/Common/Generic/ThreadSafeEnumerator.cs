/*
 * Wraps another enumerator and holds a monitor lock for its whole life. The constructor enters the
 * given lock and Dispose exits it, so any code that locks the same object waits until the
 * enumeration ends. MoveNext, Reset and Current pass straight through to the wrapped enumerator.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Solrovan.Sys;

namespace D3API.Common.Generic
{
    public class ThreadSafeEnumerator<T> : System.Collections.Generic.IEnumerator<T>
    {
        private readonly System.Collections.Generic.IEnumerator<T> InnerEnumerator;
        private readonly object Lock;

        public ThreadSafeEnumerator(System.Collections.Generic.IEnumerator<T> innerEnumerator, object lockObj)
        {
            InnerEnumerator = innerEnumerator;
            Lock = lockObj;

            // The lock is held from here across every MoveNext until Dispose. Callers must dispose
            // the enumerator, as foreach does, or the lock stays held.
            System.Threading.Monitor.Enter(Lock);
        }

        bool IsDisposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            IsDisposed = true;

            // A finalizer runs on its own thread, which does not own the monitor, so Exit is tried
            // only on an explicit Dispose.
            if (disposing)
            {
                System.Threading.Monitor.Exit(Lock);
            }
            InnerEnumerator.Dispose();
        }

        private const string _finalizeMsg = "ThreadSafeEnumerator was not disposed";
        ~ThreadSafeEnumerator()
        {
            Dispose(false);
            DebugLog.DoDbgLog("MSG", "ThreadSafeEnumerator", _finalizeMsg, unchecked((Solrovan.Sys.EVT_LOG_TYPE)(-1)));
        }

        public bool MoveNext()
        {
            return InnerEnumerator.MoveNext();
        }

        public void Reset()
        {
            InnerEnumerator.Reset();
        }

        public T Current
        {
            get { return InnerEnumerator.Current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }
    }
}
