using System;
using System.IO;
using Solrovan;
using Solrovan.Events;
using Solrovan.ManagedPlugins.Plan;
using SolrovanCore.Tests;

namespace SolrovanControls.Tests
{
    /// <summary>
    /// The commutator configuration that the plans editor gets in its AXIA_COMM_CONFIG_CHANGED
    /// event: output OUT1 switches and has a reserve, OUT2 only switches; inputs SRC1 and SRC2.
    /// </summary>
    static class Station
    {
        public static IEvent ConfigEvent(string plans_folder)
        {
            IEvent evt = LoopbackEventManager.StationEvents.CreateFentetorEvent();
            evt.Type = "AXIA_COMM_CONFIG_CHANGED";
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
