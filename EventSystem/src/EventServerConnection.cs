using System;
using System.Threading;
using Solrovan;
using Solrovan.Events;

namespace EventSystem
{
    /// <summary>
    /// Holds the subscriptions built by Subscribe (an endpoint may subscribe to several event
    /// types) so they can be sent when the connection comes up and again on request.
    /// </summary>
    public class EventServerConnection : IEventServerConnection
    {
        #region Lock
        /// <summary>
        /// Starts unset, so ConnectedSet blocks until Subscribe has stored a subscription;
        /// UnSubscribe resets it and Dispose sets it to release waiters.
        /// </summary>
        private readonly ManualResetEvent _sync = new ManualResetEvent(false);
        #endregion

        public string EventEndPointName;
        private bool IsDisposed;
        private readonly System.Collections.Generic.List<IEvent> MySubscribeEvents = new System.Collections.Generic.List<IEvent>();

        public EventServerConnection()
        {
            Connected = false;
        }

        /// <summary>
        /// Sends clones, so the stored subscriptions stay untouched by whatever the event manager
        /// does with the ones it fires.
        /// </summary>
        public void ReSubscribe()
        {
            foreach (IEvent subscription in Subscriptions())
                EventManager.FireEvent((IEvent)subscription.Clone());
        }

        private IEvent[] Subscriptions()
        {
            lock (MySubscribeEvents)
                return MySubscribeEvents.ToArray();
        }

        public bool Connected { get; private set; }

        /// <summary>
        /// Only a change to true does any work; a change to false is ignored here and handled by
        /// Disconnect.
        /// </summary>
        public void ConnectedSet(bool state)
        {
            if (Connected == state)
                return;

            if (!state)
                return;

            // Blocks with no timeout until a subscription exists, so the first connect never fires
            // without one.
            if (!_sync.WaitOne())
                return;

            // Connected first: a subscription added meanwhile goes out by itself (the server keeps
            // a repeated one once).
            Connected = true;
            foreach (IEvent subscription in Subscriptions())
                if (!EventManager.FireEvent(subscription))
                    Connected = false;
        }

        public void Disconnect()
        {
            if (!Connected)
                return;

            Connected = false;
        }

        public void Subscribe(string type, string receiver, string sender, string host_name)
        {
            IEvent evt = EventManager.CreateFentetorEvent();

            evt.Type = "SUBSCRIBE";
            // Sender falls back to a fixed name when no endpoint name was set.
            evt.Sender = EventEndPointName ?? "EndPointName";

            // A null type subscribes to every message type.
            evt.SetValue("Cmd", type ?? "*");

            if (!string.IsNullOrEmpty(receiver))
            {
                // With a host name the receiver becomes "host.receiver"; with none it stays as
                // given.
                var dst = "";
                if (!string.IsNullOrEmpty(host_name))
                    dst = host_name + ".";

                dst += receiver;

                evt.SetValue("Dst", dst);
            }
            if (!string.IsNullOrEmpty(sender))
            {
                evt.SetValue("Src", sender);
            }

            // Stored as a clone so later edits to evt do not change what ReSubscribe sends.
            IEvent subscription = (IEvent)evt.Clone();
            lock (MySubscribeEvents)
                MySubscribeEvents.Add(subscription);
            _sync.Set();

            // Once connected, a new subscription goes out at once.
            if (Connected)
                EventManager.FireEvent(subscription);
        }

        public void Subscribe(string type, string receiver, string sender)
        {
            Subscribe(type, receiver, sender, string.Empty);
        }

        public void UnSubscribe()
        {
            IEvent evt = EventManager.CreateFentetorEvent();

            evt.Type = "UnSubscribe";
            evt.Sender = EventEndPointName;

            _sync.Reset();
            lock (MySubscribeEvents)
                MySubscribeEvents.Clear();

            EventManager.FireEvent(evt);
        }

        ~EventServerConnection()
        {
            Dispose();
        }

        #region Implementation of IDisposable
        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                // Released before disposal so a thread waiting in ConnectedSet is not left
                // blocked.
                _sync.Set();
                _sync.Dispose();
                Disconnect();
            }

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
