using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Solrovan;
using Solrovan.Events;
using Solrovan.ManagedPlugins.Plan;
using Solrovan.Sys;
using Xunit;

// The debug log is a static front, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolrovanControls.Tests
{
    /// <summary>
    /// An event whose values are kept by their full path ("outs\out00\name"), with child nodes
    /// by name.
    /// </summary>
    class FlatEvent : IEvent
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        readonly Dictionary<string, FlatEvent> _nodes = new Dictionary<string, FlatEvent>();

        public string Type { get; set; }
        public string Receiver { get; set; }
        public string Sender { get; set; }
        public string ContainerName { get { return ""; } }

        public void SetValue(string path, object value) { _values[path] = value; }
        public object GetValue(string path) { object v; return _values.TryGetValue(path, out v) ? v : null; }
        public IValueContainer CreateNode(string path, string name_for_user) { return _nodes[path] = new FlatEvent(); }
        public IValueContainer FindNode(string path) { FlatEvent n; return _nodes.TryGetValue(path, out n) ? n : null; }
        public IEnumerable Values { get { return _values; } }
        public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
        public string SaveToXmlStr() { throw new NotSupportedException(); }
        public bool LoadFromXmlStr(string str) { throw new NotSupportedException(); }
        public object Clone() { return MemberwiseClone(); }
    }

    /// <summary>Keeps every log line as "type|id|sub_id|data".</summary>
    class RecordingLog : IDebugLog
    {
        public readonly List<string> Lines = new List<string>();

        public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type)
        {
            Lines.Add(event_log_type + "|" + id + "|" + sub_id + "|" + data);
        }
        public void Assert(bool condition, string message1, string message2) { }
        public void EnableReleaseAssertion(bool enable) { }
        public void Register(string id, string user_name, bool enabled = false) { }

        public static RecordingLog Install()
        {
            var log = new RecordingLog();
            DebugLog.Implementation = log;
            return log;
        }
    }

    /// <summary>Makes events and keeps those fired, as the station's event manager would send them.</summary>
    class FiredEvents : IEventManager
    {
        public readonly List<IEvent> Fired = new List<IEvent>();

        public static FiredEvents Install()
        {
            var events = new FiredEvents();
            EventManager.Implementation = events;
            return events;
        }

        public string HostName { get { return "127.0.0.1"; } }
        public IEvent CreateFentetorEvent() { return new FlatEvent(); }
        public bool FireEvent(IEvent evt) { Fired.Add(evt); return true; }
        public IEvent SendEvent(IEvent evt) { Fired.Add(evt); return null; }
        public IEventServerConnection Connect(IEventEndPoint target, string notification_thread_name) { throw new NotSupportedException(); }
        public void DisableLog(string evt_type, string sender, string receiver) { }
    }

    /// <summary>
    /// The commutator configuration that the plans editor gets in its AXIA_COMM_CONFIG_CHANGED
    /// event: output OUT1 switches and has a reserve, OUT2 only switches; inputs SRC1 and SRC2.
    /// </summary>
    static class Station
    {
        public static FlatEvent ConfigEvent(string plans_folder)
        {
            var evt = new FlatEvent { Type = "AXIA_COMM_CONFIG_CHANGED" };
            evt.SetValue("PlansPath", plans_folder);
            evt.SetValue(@"outs\count", 2);
            evt.SetValue(@"outs\out00\name", "OUT1");
            evt.SetValue(@"outs\out00\user_name", "Studio");
            evt.SetValue(@"outs\out00\switch", 1);
            evt.SetValue(@"outs\out00\reserve", 1);
            evt.SetValue(@"outs\out01\name", "OUT2");
            evt.SetValue(@"outs\out01\user_name", "Web");
            evt.SetValue(@"outs\out01\switch", 1);
            evt.SetValue(@"srcs\count", 2);
            evt.SetValue(@"srcs\src00\name", "SRC1");
            evt.SetValue(@"srcs\src00\user_name", "Satellite");
            evt.SetValue(@"srcs\src01\name", "SRC2");
            evt.SetValue(@"srcs\src01\user_name", "Line");
            return evt;
        }

        public static SwitchPlanInfo PlanInfo(string plans_folder)
        {
            return SwitchPlanInfo.CreateFromEvent(ConfigEvent(plans_folder));
        }
    }

    /// <summary>A fresh folder under the temp folder, deleted with the test.</summary>
    sealed class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "solrovan-controls-" + Guid.NewGuid().ToString("N"));

        public TempFolder() { Directory.CreateDirectory(Path); }

        public string File(string name, string text)
        {
            string file = System.IO.Path.Combine(Path, name);
            System.IO.File.WriteAllText(file, text);
            return file;
        }

        public void Dispose() { try { Directory.Delete(Path, true); } catch (IOException) { } }
    }
}
