/*
 * Keeps a list of client-side media schedules in step with the schedules a WCF schedule client
 * reports, and passes that client's notifications on to each schedule implementing
 * IClientMediaScheduleChange. On connect, and on a schedule-list change run on the thread pool, it
 * fetches schedule info, disposes and drops schedules whose Id is no longer reported, and creates
 * a ClientMediaSchedule for each new Id. Block changes are queued and applied by a dedicated
 * thread woken by an AutoResetEvent, while other notifications are applied on the thread that
 * raises them. The list is locked through DbgLock on the list object itself, and Dispose detaches
 * handlers and stops the worker thread.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using System.Threading;
using D3Services.Base.Interfaces;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace TORBEVIA.ScheduleManager
{
    public class MediaScheduleClientManager : IMediaScheduleManager, IDisposable
    {
        private const string _streamName = "MediaScheduleClientManager";
        /// <summary>
        /// Static, so every instance shares it: each constructor disposes the stream held so far
        /// and installs its own, leaving the most recently constructed manager's stream in place.
        /// </summary>
        internal static IDebugLogStream DebugStream { get; private set; }

        private IWcfScheduleClient scheduleClient;

        /// <summary>
        /// Serves as its own lock object through DbgLock, so the field must keep referring to the
        /// same list instance.
        /// </summary>
        private List<IMediaSchedule> mediaShedules = new List<IMediaSchedule>();

        private Thread scheduleChangesThread;
        private CancellationTokenSource scheduleChangesCts = new CancellationTokenSource();
        private AutoResetEvent scheduleChangesAutoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Filled by OnScheduleChanged and drained by ScheduleChangesThreadHandler, with the
        /// AutoResetEvent signalling that entries are waiting.
        /// </summary>
        private ConcurrentQueue<KVP> scheduleChangesQueue = new ConcurrentQueue<KVP>();

        public event EventHandler OnInit;
        public event EventHandler<MediaScheduleState> OnMediaScheduleState;
        public event SchedulesListChanged OnSchedulesListChanged;

        public bool IsInitialized { get; private set; }
        /// <summary>
        /// Pairs the interval id taken from the event sender with the change it carried, so one
        /// queue entry holds both.
        /// </summary>
        class KVP
        {
            public string Key;
            public ScheduleChangedEventArgs Value;
            public KVP(string key, ScheduleChangedEventArgs value)
            {
                Key = key;
                Value = value;
            }
        }

        public MediaScheduleClientManager(IWcfScheduleClient scheduleClient, IDebugLog debugLog)
        {
            // The check runs before the worker thread starts, so a missing log leaves no thread
            // behind.
            if (debugLog == null)
                throw new ArgumentNullException();
            (DebugStream as IDisposable)?.Dispose();
            DebugStream = debugLog.GetStream(_streamName);

            // A new Thread is a foreground thread by default, so this one keeps the process alive
            // until Dispose cancels it.
            scheduleChangesThread = new Thread(ScheduleChangesThreadHandler);
            scheduleChangesThread.Name = "ScheduleChangesThread";
            scheduleChangesThread.Start();

            this.scheduleClient = scheduleClient;
            // When the client is already connected, the connect path (load schedules, raise
            // OnInit, broadcast Available) runs here synchronously, before any handler is
            // attached.
            if (this.scheduleClient.IsConnected)
                OnClientConnected(null, EventArgs.Empty);

            this.scheduleClient.Connected += OnClientConnected;
            this.scheduleClient.Disconnected += OnClientDisconnected;
            this.scheduleClient.ScheduleBlockChanged += OnScheduleChanged;
            this.scheduleClient.CalculatableItemsChanged += OnCalculatableItemsChangedEvent;
            this.scheduleClient.ScheduleAirTimeChanged += OnScheduleAirTimeChanged;
            this.scheduleClient.CheckOperationState += OnCheckOperationState;
            this.scheduleClient.CheckScheduleState += OnCheckScheduleState;
            this.scheduleClient.ScheduleListChanged += OnClientScheduleListChanged;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it outside the lock while
        /// other threads may change the live list.
        /// </summary>
        public List<IMediaSchedule> GetSchedules()
        {
            List<IMediaSchedule> result;
            using (DbgLock conn = new DbgLock(mediaShedules))
                result = new List<IMediaSchedule>(mediaShedules);
            return result;
        }

        /// <summary>
        /// Returns null when no schedule has this Id, and ids are compared with ordinal string
        /// equality.
        /// </summary>
        public IMediaSchedule FindScheduleById(string scheduleId)
        {
            IMediaSchedule result;
            using (DbgLock conn = new DbgLock(mediaShedules))
                result = mediaShedules.Find(x => x.Id == scheduleId);
            return result;
        }
        
        private void OnClientConnected(object sender, EventArgs e)
        {
            // The remote fetch happens before the lock is taken, so other list users are not
            // blocked while it runs.
            var schedules = scheduleClient.GetSchedulesInfo();
            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                // Existing schedules re-check interval availability before reconciliation, so
                // schedules that are about to be dropped are asked as well.
                foreach (IMediaSchedule shedule in mediaShedules)
                {
                    if (shedule is IClientMediaScheduleChange client)
                        client.CheckIntervalsIsAvailable();
                }
            }
            CheckSchedules(schedules);
            // Runs on every connect, so OnInit is raised again after each reconnection, not only
            // the first.
            RaiseOnInit();

            var mediaScheduleState = new MediaScheduleState();
            mediaScheduleState.ScheduleState = CheckState.Available;
            mediaScheduleState.MessageText = "Connection was restored. Client connected.";

            // An empty interval id together with a state whose ScheduleId is unset reaches every
            // schedule in SendScheduleState.
            SendScheduleState(String.Empty, mediaScheduleState);
        }

        /// <summary>
        /// Reconciles by Id. For example, if the list holds A and B and the info reports B and C, A
        /// is disposed and removed, B is kept unchanged and C is created. If the info repeats an
        /// Id, only the first occurrence creates a schedule. The sequence is enumerated once per
        /// existing schedule and once more for creation, so a lazy sequence would be re-evaluated
        /// each time.
        /// </summary>
        private void CheckSchedules(IEnumerable<MediaScheduleInfo> scheduleItems)
        {
            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                //удаляем еще не сущ, но запиненные клиенты
                foreach (var schedule in mediaShedules.Where(s => scheduleItems.FirstOrDefault(x => x.Id == s.Id) == null).ToList())
                    schedule.Dispose();
                // Uses the same predicate as the disposal loop, so exactly the disposed schedules
                // leave the list.
                mediaShedules.RemoveAll(schedule => scheduleItems.FirstOrDefault(x => x.Id == schedule.Id) == null);

                foreach (var scheduleInfo in scheduleItems)
                {
                    //создаем новые
                    if (mediaShedules.FirstOrDefault(x => x.Id == scheduleInfo.Id) == null)
                    {
                        var schedule = new ClientMediaSchedule(scheduleInfo, scheduleClient);
                        mediaShedules.Add(schedule);
                    }
                }
            }
        }

        private void OnScheduleDispose(object sender, EventArgs e)
        {
            // The cast throws if the sender is not an IMediaSchedule.
            var mediaSchedule = (IMediaSchedule)sender;
            using (DbgLock conn = new DbgLock(mediaShedules))
                mediaShedules.Remove(mediaSchedule);

            mediaSchedule = null;
        }

        private void OnClientDisconnected(object sender, EventArgs e)
        {
            // A disconnect only broadcasts a Warning, and the list is left as it is until the next
            // connect reconciles it.
            var mediaScheduleState = new MediaScheduleState();
            mediaScheduleState.ScheduleState = CheckState.Warning;
            mediaScheduleState.MessageText = "Connection was broken. Client disconnected.";

            SendScheduleState(String.Empty, mediaScheduleState);
        }

        private void OnScheduleChanged(object sender, ScheduleChangedEventArgs e)
        {
            // The sender carries the interval id. A non-string or empty sender throws on the
            // raising thread, and nothing is queued.
            var scheduleIntervalId = sender as string;
            if (string.IsNullOrEmpty(scheduleIntervalId))
                throw new Exception("Schedule interval id can`t be null");


            scheduleChangesQueue.Enqueue(new KVP(scheduleIntervalId, e));
          
            // An AutoResetEvent can fold several Sets into one wake-up, which is why the worker
            // drains the whole queue each time it wakes.
            scheduleChangesAutoResetEvent.Set();
        }

        private void ScheduleChangesThreadHandler()
        {
            var localToken = scheduleChangesCts.Token;
            while (!localToken.IsCancellationRequested)
            {
                // Wakes on either a queued change or cancellation, so Dispose can end the wait
                // without a queued item.
                WaitHandle.WaitAny(new[] { scheduleChangesAutoResetEvent, localToken.WaitHandle });

                // Checked right after waking, so changes still queued at cancellation are never
                // applied.
                if (localToken.IsCancellationRequested)
                    return;

                KVP kvp;
                while (scheduleChangesQueue.TryDequeue(out kvp))
                {
                    // The lock is taken per queue entry, so other threads can use the list between
                    // entries. Every schedule implementing the interface receives every change
                    // together with its interval id.
                    using (DbgLock conn = new DbgLock(mediaShedules))
                    {
                        foreach (var mediaSchedule in mediaShedules)
                        {
                            if (mediaSchedule is IClientMediaScheduleChange client)
                                client.SetChanges(kvp.Key, kvp.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike block changes, calculated items are applied synchronously on the raising thread
        /// while the list lock is held.
        /// </summary>
        private void OnCalculatableItemsChangedEvent(object sender, RuntimeCalculatable e)
        {
            var scheduleIntervalId = sender as string;
            if (string.IsNullOrEmpty(scheduleIntervalId))
                throw new Exception("Schedule interval id can`t be null");

            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                foreach (var mediaSchedule in mediaShedules)
                {
                    if (mediaSchedule is IClientMediaScheduleChange client)
                        client.SetCalculatedItems(scheduleIntervalId, e);
                };
            }
        }

        private void OnScheduleAirTimeChanged(object sender, MediaScheduleAirTimeDif e)
        {
            var scheduleIntervalId = sender as string;
            if (string.IsNullOrEmpty(scheduleIntervalId))
                throw new Exception("Schedule interval id can`t be null");

            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                foreach (var mediaSchedule in mediaShedules)
                {
                    if (mediaSchedule is IClientMediaScheduleChange client)
                        client.SetMediaScheduleItemAirTime(scheduleIntervalId, e);
                }
            }
        }

        private void OnCheckOperationState(EditOperationState operationState)
        {
            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                foreach (var mediaSchedule in mediaShedules)
                {
                    if (mediaSchedule is IClientMediaScheduleChange client)
                        client.SetOperationState(operationState);
                }
            }
        }

        private void OnCheckScheduleState(object sender, MediaScheduleState mediaScheduleState)
        {
            // A non-string sender becomes a null interval id here and is passed on as is.
            var scheduleIntervalId = sender as string;
            SendScheduleState(scheduleIntervalId, mediaScheduleState);

            // A NotAvailable state removes and disposes the schedule whose Id equals the state's
            // ScheduleId, after the state has already been forwarded to it.
            if (mediaScheduleState.ScheduleState == CheckState.NotAvailable)
            {
                using (DbgLock conn = new DbgLock(mediaShedules))
                {
                    var scheduleClient = mediaShedules.Find(x => x.Id == mediaScheduleState.ScheduleId);
                    if (scheduleClient != null)
                    {
                        mediaShedules.Remove(scheduleClient);
                        scheduleClient.Dispose();
                        scheduleClient = null;
                    }
                }
            }

            // Raised outside the lock, after forwarding and any removal, so handlers see the list
            // without the dropped schedule.
            if (OnMediaScheduleState != null)
                OnMediaScheduleState(this, mediaScheduleState);
        }

        /// <summary>
        /// The state's ScheduleId decides which schedules receive it, while scheduleIntervalId is
        /// passed through unchanged.
        /// </summary>
        private void SendScheduleState(string scheduleIntervalId, MediaScheduleState mediaScheduleState)
        {
            using (DbgLock conn = new DbgLock(mediaShedules))
            {
                foreach (var mediaSchedule in mediaShedules)
                {
                    var client = (mediaSchedule as IClientMediaScheduleChange);
                    if (client == null)
                        return;
                    //если передан scheduleItemId, то ставим OperationState только в этот клиент, если нет - всем
                    if (string.IsNullOrEmpty(mediaScheduleState.ScheduleId) || mediaSchedule.Id == mediaScheduleState.ScheduleId)
                    {
                        client.SetScheduleStateChanged(scheduleIntervalId, mediaScheduleState);
                    }
                }
            }
        }

        private void OnClientScheduleListChanged()
        {
            // The fetch and reconciliation run on the thread pool, so the client's event returns
            // at once. OnSchedulesListChanged is then raised from that pool thread once the list
            // is updated.
            Task.Run(() =>
            {
                var schedules = scheduleClient.GetSchedulesInfo();
                CheckSchedules(schedules);

                OnSchedulesListChanged?.Invoke();
            });
        }

        bool _IsDisposed = false;
        public void Dispose()
        {
            // Makes repeated Dispose calls return without doing anything.
            if (_IsDisposed)
                return;
            _IsDisposed = true;

            // Handlers are detached first, so no new notifications arrive while the worker is
            // being stopped.
            scheduleClient.Connected -= OnClientConnected;
            scheduleClient.Disconnected -= OnClientDisconnected;
            scheduleClient.ScheduleBlockChanged -= OnScheduleChanged;
            scheduleClient.CalculatableItemsChanged -= OnCalculatableItemsChangedEvent;
            scheduleClient.ScheduleAirTimeChanged -= OnScheduleAirTimeChanged;
            scheduleClient.CheckOperationState -= OnCheckOperationState;
            scheduleClient.CheckScheduleState -= OnCheckScheduleState;
            scheduleClient.ScheduleListChanged -= OnClientScheduleListChanged;

            // Cancel signals the token's wait handle and Set also wakes the event. Join waits for
            // the thread to leave its loop, and only then are the handles it waits on disposed.
            scheduleChangesCts.Cancel();
            scheduleChangesAutoResetEvent.Set();
            try
            {
                scheduleChangesThread.Join();
            }
            catch (ThreadInterruptedException e)
            {
                DebugStream.WriteException(e);
            }
            scheduleChangesCts.Dispose();
            scheduleChangesAutoResetEvent.Dispose();


            // Removes the schedules from the list without calling Dispose on them.
            mediaShedules.Clear();
        }

        private void RaiseOnInit()
        {
            // Set before the handler runs, so handlers already see true. The handler is copied to
            // a local so that an unsubscription in between cannot null it.
            IsInitialized = true;
            var handler = OnInit;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
