using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using Xunit;

// The logs and the event manager are static fronts, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolrovanCore.Tests
{
    /// <summary>
    /// In-memory value tree and event for the tests. 037/022 hold no full IValueContainer of their
    /// own (VCToXmlSerializer has no nodes); the program's one, D2ValueContainer, is in TORBEVIA.Core.
    /// </summary>
    class MemoryTree : IEvent
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        readonly List<MemoryTree> _nodes = new List<MemoryTree>();

        public MemoryTree(string name) { ContainerName = name; }

        public string ContainerName { get; private set; }
        public string Type { get; set; }
        public string Receiver { get; set; }
        public string Sender { get; set; }

        public void SetValue(string path, object value) { _values[path] = value; }
        public object GetValue(string path) { object v; return _values.TryGetValue(path, out v) ? v : null; }

        public IValueContainer CreateNode(string path, string name_for_user)
        {
            var node = (MemoryTree)FindNode(path);
            if (node == null) { node = new MemoryTree(path); _nodes.Add(node); }
            return node;
        }
        public IValueContainer FindNode(string path) { return _nodes.Find(n => n.ContainerName == path); }

        public IEnumerable Values { get { return _values.Select(kv => (IValue)new NamedValue(kv.Key, kv.Value)).ToList(); } }
        public IEnumerator GetEnumerator() { return _nodes.GetEnumerator(); }

        public string SaveToXmlStr() { throw new NotSupportedException(); }
        public bool LoadFromXmlStr(string str) { throw new NotSupportedException(); }
        public object Clone() { return MemberwiseClone(); }

        class NamedValue : IValue
        {
            public NamedValue(string name, object value) { Name = name; Value = value; }
            public string Name { get; private set; }
            public object Value { get; private set; }
        }
    }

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
    /// </summary>
    class LoopbackEventManager : IEventManager
    {
        public readonly List<IEvent> Fired = new List<IEvent>();
        public Func<IEvent, IEvent> OnSend;

        public string HostName { get { return "localhost"; } }
        public IEvent CreateFentetorEvent() { return new MemoryTree("ARGS"); }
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
