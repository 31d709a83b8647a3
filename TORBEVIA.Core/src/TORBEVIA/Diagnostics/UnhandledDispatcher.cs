/*
 * Collects first-chance exceptions of the current AppDomain in a queue and reports through
 * Debug.Fail those that stay there too long, plus every unhandled exception. Initialize creates
 * the single instance and subscribes its handlers, and the constructor starts a low-priority
 * background thread that checks the queue every five seconds. The first-chance handler stamps each
 * exception with an id and a time. Dispose cancels the token, which stops the thread.
 */
#region

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace TORBEVIA.Diagnostics
{
    /// <summary>
    /// Используется
    /// для отлавливания не обработанных ошибок
    /// </summary>
    public class UnhandledDispatcher
    {
        #region static fields

        // Set to true first for singleton guard 
        private static bool HandleSet;
        private static AppDomain Domain;
        private static int _UniqId;

        #endregion

        #region instance fields

        /// <summary>
        /// The event handlers, which run on the throwing threads, and the background thread share
        /// this queue, and the concurrent queue lets them enqueue and dequeue without a lock.
        /// </summary>
        private readonly ConcurrentQueue<Exception> BCFirstChanceExceptions = new ConcurrentQueue<Exception>();
        private CancellationTokenSource Cts;
        private bool IsDisposed;

        #endregion

        #region constructor & initializers

        private UnhandledDispatcher()
        {
            MyInstance = this;
            Cts = new CancellationTokenSource();
            var t = new Thread(this.WriteException)
                    {
                        Name = "UnhandledDispatcher",
                        Priority = ThreadPriority.Lowest,
                        IsBackground = true
                    };
            t.Start();
        }

        #endregion

        #region properties

        private static bool DoHandle { get; set; }
        private static int UniqId { get { return _UniqId++; } }
        public static UnhandledDispatcher MyInstance { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Only the first call subscribes the handlers; later calls return the same instance.
        /// </summary>
        public static UnhandledDispatcher Initialize()
        {
            if (!HandleSet)
            {
                Domain = AppDomain.CurrentDomain;
                MyInstance = new UnhandledDispatcher();
                Domain.FirstChanceException += MyInstance.DomainFirstChanceException;
                Domain.UnhandledException += MyInstance.DomainUnhandledException;
                HandleSet = true;
                DoHandle = true;
            }
            return MyInstance;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Each pass drains the whole queue and re-enqueues what it keeps, comparing ages in
        /// seconds of the time of day. An exception stamped at 36000 s and checked at 36020 s
        /// differs by 20, which exceeds 15, so it is reported and dropped; one checked at 36010 s
        /// is kept. An exception without a "TimeCreate" entry yields nothing and is dropped. After
        /// cancellation, every stamped exception drained is reported.
        /// </summary>
        private void WriteException()
        {
            var token = Cts.Token;
            while (!token.IsCancellationRequested)
            {
                var items = new List<Exception>();
                while (BCFirstChanceExceptions.TryDequeue(out var exception))
                {
                    var res = from DictionaryEntry de in exception.Data
                              where de.Key as string == "TimeCreate"
                              let val = (double) ((TimeSpan) de.Value).TotalSeconds
                              let compare = Math.Abs(val - DateTime.Now.TimeOfDay.TotalSeconds)
                              select compare;

                    foreach (double timeCompare in res)
                    {
                        if (timeCompare >15 || token.IsCancellationRequested)
                        {
                            Debug.Fail(exception, Environment.NewLine + "D3FirstChanceHandler");
                            break;
                        }
                        items.Add(exception);
                    }
                }

                foreach (var item in items)
                {
                    BCFirstChanceExceptions.Enqueue(item);
                }

                // Dispose disposes the token source right after cancelling, so the wait can throw
                // ObjectDisposedException, which also ends the loop.
                try
                {
                    token.WaitHandle.WaitOne(5000);
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
            }
        }

        private void DomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.Fail(e.ExceptionObject as Exception, Environment.NewLine + "DomainUnhandledException");
        }

        /// <summary>
        /// An exception that is rethrown after being stamped already has "exId" and is ignored. If
        /// stamping throws, that error is reported and the exception is still queued, but with no
        /// time it is dropped on the next pass.
        /// </summary>
        private void DomainFirstChanceException(object source, FirstChanceExceptionEventArgs e)
        {
            try
            {
                if (e.Exception.Data.Contains("exId"))
                {
                    return;
                }

                e.Exception.Data.Add("exId", UniqId);
                e.Exception.Data.Add("TimeCreate", DateTime.Now.TimeOfDay);
            }
            catch (Exception err)
            {
                Debug.Fail(err, Environment.NewLine + "Catcher");

            }

            // When a stamped exception is wrapped in a new one, the inner entry is removed, so
            // only the wrapper stays queued and ages from its own stamp.
            if (e.Exception.InnerException != null && e.Exception.InnerException.Data.Contains("exId"))
            {
                RemoveSpecItem(e.Exception.InnerException);
            }

            if (!ContainsSpecItem(e.Exception))
            {
                BCFirstChanceExceptions.Enqueue(e.Exception);
            }
        }

        /// <summary>
        /// Removes every queued occurrence of the exception, compared by reference, by draining the
        /// queue and re-enqueueing the rest in order.
        /// </summary>
        public void RemoveSpecItem(Exception exception)
        {
            var tmp = new List<Exception>();
            while (BCFirstChanceExceptions.TryDequeue(out var exc))
            {
                if (exception != exc)
                {
                    tmp.Add(exc);
                }
            }
            foreach (var exc in tmp)
            {
                BCFirstChanceExceptions.Enqueue(exc);
            }
        }

        /// <summary>
        /// A different exception with the same message counts as already queued, so repeated
        /// failures of one kind are queued one at a time.
        /// </summary>
        private bool ContainsSpecItem(Exception exception)
        {
            return BCFirstChanceExceptions != null &&
                   BCFirstChanceExceptions.Count > 0 &&
                   BCFirstChanceExceptions.Any(exc => exc != null && (exc == exception || exc.Message == exception.Message));

        }

        #endregion

        #region ctrl

        /// <summary>
        /// Initialize does not attach this handler; when it runs, it reports the task exception and
        /// then marks it observed.
        /// </summary>
        public void UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Debug.Fail(e.Exception, Environment.NewLine + " UnobservedTaskException");
            e.SetObserved();
        }

        ~UnhandledDispatcher()
        {
            Dispose();
        }

        /// <summary>
        /// Repeated calls return at once; the finalizer also calls this method.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed) return;

            IsDisposed = true;
            Cts.Cancel();
            Cts.Dispose();
            GC.SuppressFinalize(this);

        }

        #endregion
    }
}
