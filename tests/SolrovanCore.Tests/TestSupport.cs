using System;
using System.Collections.Generic;
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using Xunit;

// The logs and the event manager are static fronts, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolrovanCore.Tests
{
    /// <summary>Keeps every log line as "type|id|sub_id|data" and every failed assert.</summary>
    class RecordingLog : IDebugLog
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<string> FailedAsserts = new List<string>();

        public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type)
        {
            Lines.Add(event_log_type + "|" + id + "|" + sub_id + "|" + data);
        }
        public void Assert(bool condition, string message1, string message2)
        {
            if (!condition) FailedAsserts.Add(message1 + "|" + message2);
        }
        public void EnableReleaseAssertion(bool enable) { }
        public void Register(string id, string user_name, bool enabled = false) { }

        /// <summary>Installs a fresh log as the static DebugLog's implementation.</summary>
        public static RecordingLog Install()
        {
            var log = new RecordingLog();
            DebugLog.Implementation = log;
            return log;
        }
    }

    /// <summary>
    /// Event manager without a network: fired events are kept, sent events are answered by OnSend.
    /// Its events are the station's own, made by its event manager (139), which is never connected.
    /// </summary>
    class LoopbackEventManager : IEventManager
    {
        public static readonly IEventManager StationEvents = new EventSystem.D3EventManager();

        public readonly List<IEvent> Fired = new List<IEvent>();
        public Func<IEvent, IEvent> OnSend;

        public string HostName { get { return "localhost"; } }
        public IEvent CreateFentetorEvent() { return StationEvents.CreateFentetorEvent(); }
        public bool FireEvent(IEvent evt) { Fired.Add(evt); return true; }
        public IEvent SendEvent(IEvent evt) { return OnSend(evt); }
        public IEventServerConnection Connect(IEventEndPoint target, string notification_thread_name) { throw new NotSupportedException(); }
        public void DisableLog(string evt_type, string sender, string receiver) { }

        public static LoopbackEventManager Install()
        {
            var manager = new LoopbackEventManager();
            D23Environment.EventManagerImpl = manager;
            EventManager.Implementation = manager;
            return manager;
        }
    }
}
