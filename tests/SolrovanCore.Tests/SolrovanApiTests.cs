using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Debug;
using D3API.Common.Generic;
using D3API.Common.Plugin;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.ValueSafe;
using Xunit;
using MSTest = Microsoft.VisualStudio.TestTools.UnitTesting;

namespace SolrovanCore.Tests
{
    /// <summary>Jobs of the plug-in API (051), its helpers (035) and the self-test runner (004).</summary>
    public class SolrovanApiTests
    {
        public SolrovanApiTests() { Station.EnsureInit(); }

        // ---- actions ----

        [Requirement("Thread", "Schedules")]
        static void ImportSchedules(IAction action, object target, object args) { ((System.Collections.Generic.List<object>)target).Add(args); }

        [Fact]
        public void DelegateAction_RunsItsDelegateOnlyWhenCanDoAllows()
        {
            var done = new System.Collections.Generic.List<object>();
            var action = new DelegateAction((a, t, args) => (string)args != "no", ImportSchedules, "IMPORT", "Import", "Imports schedules");

            action.Do(done, "yes");
            action.Do(done, "no");

            Assert.Equal(new object[] { "yes" }, done);
            Assert.Same(action, action.Info);
            Assert.Equal("IMPORT", action.Info.UID);
            // The handler's [Requirement] attributes become the action's requirements (the thread it runs in).
            Assert.Equal("Schedules", ((IRequirementSource)action).Requirements.Single(r => r.Name == "Thread").Value);
            Assert.Throws<FentetorException>(() => action.UID = "OTHER");
        }

        [Fact]
        public void DelegateAction_ProgressHandlerGetsTheCallerCallback()
        {
            IProgressCallback seen = new TaskProgress.TaskProgressImpl();
            var action = new DelegateAction((a, t, args, cb) => seen = cb, "P", "Progress", "");
            var callback = new TaskProgress.TaskProgressImpl();

            action.DoProgressive(null, null, callback);
            Assert.Same(callback, seen);
            // Plain Do hands the progress handler no callback.
            action.Do(null, null);
            Assert.Null(seen);
            Assert.Null(action.CreateArgObject());
        }

        static class ScheduleMenu
        {
            public static readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();

            [DisplayName("Export"), Description("Exports the schedule"), Requirement("MenuName", "Schedule")]
            static void Export(object target, object args) { Calls.Add("export " + target); }

            [DisplayName("Check")]
            public static void Check(IAction action, object target, object args) { Calls.Add(action.Info.Title + " " + target); }

            static void NotACommand(object target, object args) { Calls.Add("other"); }
        }

        class ScheduleMenuExtender : MenuExtender
        {
            protected override Type TargetType { get { return typeof(ScheduleMenu); } }
        }

        [Fact]
        public void MenuExtender_OffersTheDisplayNamedMethodsOfItsMenuAsActions()
        {
            var extender = new ScheduleMenuExtender();
            var forSchedule = extender.GetActionsFor("Schedule").ToList();
            var general = extender.GetActionsFor("").Single();

            var export = Assert.Single(forSchedule);
            Assert.Equal(typeof(ScheduleMenu).FullName + "-Export", export.Info.UID);
            Assert.Equal("Exports the schedule", export.Info.Description);
            export.Do("MORNING", null);
            general.Do("EVENING", null);
            Assert.Equal(new[] { "export MORNING", "Check EVENING" }, ScheduleMenu.Calls);
            Assert.Empty(extender.GetActionsFor("Playlist"));
        }

        // ---- settings ----

        [Fact]
        public void VCXmlLoader_ReadsTypedValuesAndNodesOfASettingsFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Settings><Port dt=\"i4\">5100</Port><Host>127.0.0.1</Host><Gain dt=\"d\">2</Gain>" +
                                    "<Router><Size dt=\"i8\">9000000000</Size></Router></Settings>");
            try
            {
                var settings = VCXmlLoader.ReadFileFromXML(file);

                Assert.Equal(5100, settings.GetValue("Port"));
                Assert.Equal("127.0.0.1", settings.GetValue("Host"));
                Assert.Equal(2.0, settings.GetValue("Gain"));
                Assert.Null(settings.GetValue("Missing"));
                Assert.Equal(9000000000L, settings.FindNode("Router").GetValue("Size"));
                // Only elements without a type and text are nodes.
                Assert.Equal(new[] { "Router" }, settings.Cast<IValueContainer>().Select(n => n.ContainerName).ToArray());
                Assert.Throws<NotSupportedException>(() => settings.SetValue("Port", 1));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void SafeValueContainer_SavesAndReloadsItsTree()
        {
            string file = Path.GetTempFileName();
            var root = new SafeValueContainerRoot(file);
            var reloaded = (SafeValueContainerRoot)null;
            try
            {
                Assert.False(root.Dirty);
                root.SetValue("Volume", 7);
                root.CreateNode("Window", "").SetValue("Title", "Router");
                Assert.True(root.Dirty);
                root.Save();
                Assert.False(root.Dirty);

                reloaded = new SafeValueContainerRoot(file);
                Assert.Equal(7, reloaded.GetValue("Volume"));
                Assert.Equal("Router", reloaded.FindNode("Window").GetValue("Title"));
                Assert.Null(reloaded.FindNode("Window\\Missing"));
                // Values are addressed only below their own node.
                Assert.Throws<FentetorAssException>(() => reloaded.GetValue("Window\\Title"));
            }
            finally
            {
                root.RemoveFromSaver();
                if (reloaded != null) reloaded.RemoveFromSaver();
                File.Delete(file);
            }
        }

        [Fact]
        public void SafeValueContainer_WritesARootMadeAfterTheLastOneWasRemoved()
        {
            string file = Path.GetTempFileName();
            // Removing the last root stops the shared writer.
            new SafeValueContainerRoot(null).RemoveFromSaver();
            var root = new SafeValueContainerRoot(file);
            var reloaded = (SafeValueContainerRoot)null;
            try
            {
                root.SetValue("Volume", 7);
                // The writer saves dirty roots every 5 s.
                SpinWait.SpinUntil(() => !root.Dirty, TimeSpan.FromSeconds(20));
                root.RemoveFromSaver();
                reloaded = new SafeValueContainerRoot(file);
                Assert.Equal(7, reloaded.GetValue("Volume"));
            }
            finally
            {
                if (reloaded != null) reloaded.RemoveFromSaver();
                File.Delete(file);
            }
        }

        // ---- composition ----

        public interface IReportStore { }
        [Exporting(typeof(IReportStore))]
        public class ReportStore : IReportStore { }
        public interface IReportJob { }
        [Exporting(typeof(IReportJob), CreationPolicy.Multiple)]
        public class ReportJob : IReportJob { }

        static void ExportByAttribute(CompositionManager manager, Type type)
        {
            manager.AddExport(type.GetCustomAttributes(typeof(Exporting), false).Cast<Exporting>().Single(), type);
        }

        [Fact]
        public void CompositionManager_ImportsTheExportingTypes()
        {
            using (var manager = new CompositionManager())
            {
                ExportByAttribute(manager, typeof(ReportStore));
                ExportByAttribute(manager, typeof(ReportJob));

                // [Exporting(type)] alone exports one shared instance.
                Assert.IsType<ReportStore>(manager.Import(typeof(IReportStore)));
                Assert.Same(manager.Import(typeof(IReportStore)), manager.Import(typeof(IReportStore)));
                Assert.NotSame(manager.Import(typeof(IReportJob)), manager.Import(typeof(IReportJob)));
                Assert.Null(manager.Import(typeof(IDisposable)));
                Assert.Throws<FentetorAssException>(() => ExportByAttribute(manager, typeof(ReportStore)));
            }
        }

        [Fact]
        public void SolrovanEnvironment_Init_HandsTheHostImplementationsToTheFacades()
        {
            // The engine's configuration gives the station's language as the UI culture's LCID.
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(0x419);
                Assert.Equal(0x419, Configuration.GetCurrentCulture());
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(0x409);
                Assert.Equal(0x409, Configuration.GetCurrentCulture());
            }
            finally { Thread.CurrentThread.CurrentUICulture = ui; }
            Assert.Same(Station.Log, D23Environment.DebugLogImpl);
        }

        // ---- self tests ----

        [MSTest.TestClass]
        public class StationSelfTest
        {
            public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
            public bool Fail;
            [MSTest.ClassInitialize] public void Begin() { Calls.Add("begin"); }
            [MSTest.ClassCleanup] public void End() { Calls.Add("end"); }
            [MSTest.TestMethod] public void CheckRouter() { Calls.Add("router"); if (Fail) throw new InvalidOperationException("router down"); }
            public void NotATest() { Calls.Add("other"); }
        }

        static bool RunSelfTests(TestExecutor executor)
        {
            bool? result = null;
            using (var completed = new ManualResetEventSlim())
            {
                executor.Completed += ok => { result = ok; completed.Set(); };
                executor.Start();
                Assert.True(completed.Wait(10000));
            }
            return result.Value;
        }

        [Fact]
        public void TestExecutor_RunsMarkedTestClassesAndReportsCompleted()
        {
            var passing = new StationSelfTest();
            var failing = new StationSelfTest { Fail = true };
            using (var executor = new TestExecutor())
            {
                executor.AddTestClass(passing);
                Assert.True(RunSelfTests(executor));
                Assert.Equal(new[] { "begin", "router", "end" }, passing.Calls);
                Assert.Contains(Station.Log.Lines, l => l.Contains("All Self test ok"));

                executor.AddTestClass(failing);
                executor.AddTestClass(new object());   // no [TestClass]: ignored
                Assert.False(RunSelfTests(executor));
                // Cleanup runs when the test throws too.
                Assert.Equal(new[] { "begin", "router", "end" }, failing.Calls);
                Assert.Contains(Station.Log.Lines, l => l.StartsWith("DL_ERROR|TestExecutor|Exception in test method") && l.Contains("router down"));
            }
        }

        [Fact]
        public void TestExecutor_NativeTestFailsOnNonZeroCode()
        {
            int runs = 0, ends = 0;
            using (var executor = new TestExecutor())
            {
                executor.AddNativeTestClass("mixer", "native", false, () => { runs++; return 0; }, null, null);
                Assert.True(RunSelfTests(executor));
                executor.AddNativeTestClass("mixer", "native", false, () => 3, null, () => ends++);
                Assert.False(RunSelfTests(executor));
            }
            Assert.Equal(1, runs);
            Assert.Equal(1, ends);
            Assert.Contains(Station.Log.Lines, l => l.Contains("Name=mixer; Code=3"));
        }

        // ---- component info and the Localized* attributes ----

        [DisplayName("Test log")]
        [LocalizedDescription("ComponentDescription", typeof(TestResources))]
        [LocalizedCategory("txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources))]
        [LocalizedHelpURI("HelpUri", typeof(TestResources))]
        [ResourceImage("ComponentD2Icon", typeof(D3API.Common.Plugin.ComponentResources))]
        class DescribedComponent { }

        class PlainComponent { }

        [Fact]
        public void ComponentInfo_ReadsTheLocalizedAttributesFromTheirResources()
        {
            var info = new SolrovanComponentInfo(typeof(DescribedComponent), true, 1);

            Assert.Equal("Test log", info.Title);
            Assert.Equal("Writes the test log", info.Description);
            Assert.Equal("Value server", info.Group);
            Assert.Equal("http://127.0.0.1/help/component.html", info.HelpURL);
            Assert.Equal(16, info.DisplayImage.Width);
            Assert.Equal(PlugStatus.Enabled, info.Status);
        }

        [Fact]
        public void ComponentInfo_FallsBackAndReportsTheLicenceState()
        {
            var info = new SolrovanComponentInfo(typeof(PlainComponent), false, 0, new[] { typeof(ExternalPlugin) });

            Assert.Equal(typeof(PlainComponent).FullName, info.Title);
            Assert.Equal("Прочее", info.Group);
            Assert.Null(info.HelpURL);
            Assert.NotNull(info.DisplayImage);
            Assert.Equal(new[] { typeof(ExternalPlugin) }, info.DependsFrom);
            // No licence wins over the user's switch.
            Assert.Equal(PlugStatus.NoLicense, info.Status);
            Assert.Equal("Нет лицензии", info.Status.GetDescription());
            Assert.Equal(PlugStatus.UserDisabled, new SolrovanComponentInfo(typeof(PlainComponent), false, 2).Status);
        }

        class GridSettings
        {
            [D3API.PropertyGrid.LocalizedDescription("HelpUri", "SolrovanCore.Tests")]
            [D3API.PropertyGrid.LocalizedCategory("ComponentCategory", "SolrovanCore.Tests")]
            public int Registered { get; set; }

            [D3API.PropertyGrid.LocalizedDescription("HelpUri", "NotRegistered")]
            [D3API.PropertyGrid.LocalizedCategory("ComponentCategory", "NotRegistered")]
            public int Unregistered { get; set; }
        }

        [Fact]
        public void PropertyGridAttributes_ReadFromTheRegisteredResourceManager()
        {
            D3API.PropertyGrid.LocalizedDescriptionAttribute.SetResourceManager("SolrovanCore.Tests",
                new System.Resources.ResourceManager(typeof(TestResources)));
            var props = TypeDescriptor.GetProperties(typeof(GridSettings));

            Assert.Equal("http://127.0.0.1/help/component.html", props["Registered"].Description);
            Assert.Equal("Test components", props["Registered"].Category);
            Assert.Null(props["Unregistered"].Description);
            Assert.Equal("ComponentCategory", props["Unregistered"].Category);
        }

        // ---- helpers ----

        [Fact]
        public void ThreadSafeList_KeepsEveryItemAddedFromManyThreads()
        {
            var list = new ThreadSafeList<int>();
            Parallel.For(0, 2000, i => list.Add(i));

            Assert.Equal(2000, list.Count);
            Assert.Equal(Enumerable.Range(0, 2000), list.ToArray().OrderBy(i => i));
            Assert.Equal(1000, list.RemoveAll(i => i % 2 == 0));
            Assert.Equal(7, list.Find(i => i == 7));
        }

        [Fact]
        public void GCLog_KernelPluginLogsTheCollectorState()
        {
            var log = RecordingLog.Install();
            var plugin = new GCLog();
            plugin.SetSite(null);
            try
            {
                typeof(GCLog).GetMethod("WriteGCInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);
            }
            finally { plugin.Shutdown(); }

            // The plug-in's own timer may log too when the test runs at a minute that is a multiple of ten.
            var line = log.Lines.Last(l => l.Contains("|MAIN|GCInfo|"));
            Assert.Contains("Total memory: ", line);
            Assert.Contains("Total collections: ", line);
            Assert.Contains("KernelPlugins", typeof(GCLog).GetCustomAttributes(typeof(Extender), false).Cast<Extender>().Select(e => e.ExtensionPointName));
        }

        [Fact]
        public void ScheduleBlockHelper_MapsTheFixTimeModeOntoTheBlockFlags()
        {
            var block = new SolrovanEngine.ScheduleBlock { Flags = (uint)D23API.BlockFlags.BF_AUTO_BLOCK };
            var helper = new ScheduleBlockHelper(block);

            Assert.Equal(FixTimeModes.None, helper.FixTimeMode);
            // "Not earlier" needs a fixed time, so it fixes the begin first.
            helper.FixTimeNotEarlier = true;
            Assert.Equal(FixTimeModes.Begin, helper.FixTimeMode);
            Assert.Equal(D23API.BlockFlags.BF_AUTO_BLOCK | D23API.BlockFlags.BF_TIME_FIX | D23API.BlockFlags.BF_NOEARL, (D23API.BlockFlags)block.Flags);

            helper.FixTimeMode = FixTimeModes.End;
            Assert.Equal(D23API.BlockFlags.BF_AUTO_BLOCK | D23API.BlockFlags.BF_ETIME_FIX | D23API.BlockFlags.BF_NOEARL, (D23API.BlockFlags)block.Flags);

            Assert.True(helper.RetrStartByXPlayer);
            helper.RetrStartByXPlayer = false;
            Assert.Equal(D23API.BlockRetrFlags.BRF_IGNORE_X_CMD, (D23API.BlockRetrFlags)block.RetrFlags);
            helper.RetrBlockEnds = (RetrBlockEnds)1;
            Assert.Equal(1, block.GetValue("RetrChanEnd"));
        }

        [Fact]
        public void MedaElemHelper_JoinsEachListOfTheElement()
        {
            var elem = new SolrovanEngine.MediaElem();
            elem.Artist = new System.Collections.Generic.List<AttributeValue> { new AttributeValue("Band"), new AttributeValue("Singer") };
            elem.Author = new System.Collections.Generic.List<AttributeValue> { new AttributeValue("Writer") };
            elem.Category = new System.Collections.Generic.List<AttributeValue> { new AttributeValue("Pop"), new AttributeValue("Hits") };
            var helper = new MedaElemHelper(elem);

            Assert.Equal("Band;Singer", helper.GetArtist());
            Assert.Equal("Writer", helper.GetAuthor());
            Assert.Equal("Pop;Hits", helper.GetCategory());
        }

        [Fact]
        public void WindowRelator_PutsThePluginControlIntoTheHostWindow()
        {
            using (var host = new System.Windows.Forms.Form())
            using (var byControl = new System.Windows.Forms.UserControl())
            using (var byHandle = new System.Windows.Forms.UserControl())
            {
                Solrovan.Unisex.WindowRelator.SetParent(byControl, host);
                Solrovan.Unisex.WindowRelator.SetParent(byHandle, host.Handle);

                Assert.Same(host, byControl.Parent);
                Assert.Same(host, byHandle.Parent);
            }
        }

        [Fact]
        public void ProxyEditor_ReturnsAManualProxyWithAPortAbove32767()
        {
            using (var editor = new D3API.Common.Forms.Controls.ProxyEditor())
            {
                var manual = ProxySettings.Default;
                manual.UsedProxy = true;
                manual.AutomaticSettings = false;
                manual.Address = "proxy.local";
                editor.SetProxy(manual);
                ((System.Windows.Forms.NumericUpDown)editor.Controls.Find("numProxyPort", true).Single()).Value = 60000;

                ProxySettings proxy = editor.GetProxy();
                editor.SetProxy(proxy);

                Assert.Equal("proxy.local", proxy.Address);
                Assert.Equal(60000, proxy.Port);
                Assert.Equal(60000, editor.GetProxy().Port);
            }
        }
    }
}

namespace SolrovanCore.Tests
{
    /// <summary>The progress rows of the task progress window (030), without the window.</summary>
    public class TaskProgressTests
    {
        [Fact]
        public void TaskProgressItem_ReportsProgressAndCancellationToTheView()
        {
            var batch = new TaskProgressIndication.ViewModels.TaskBatchViewModel();
            var item = new TaskProgressIndication.Model.TaskProgressItem { Title = "Loudness", From = 10, To = 30 };
            var changes = new System.Collections.Generic.List<string>();
            int rows = 0;
            batch.CollectionChanged += (s, e) => rows++;
            item.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            batch.Add(item);

            item.Position = 20;
            item.Position = 20;
            item.Status = "Measuring";
            Assert.Equal(1, rows);
            Assert.Equal(50.0, batch[0].Progress);
            Assert.Equal(new[] { "Progress", "Status" }, changes);

            // A row without a cancellable job cannot be cancelled; the job's cancel is what Cancel calls.
            IProgressCallback callback = item;
            Assert.False(callback.Cancel());
            bool cancelled = false;
            item.Cancellable = new CancellableImpl(() => cancelled = true);
            Assert.True(callback.Cancel());
            Assert.True(cancelled);
            Assert.True(callback.IsCancelled());
        }

        [Fact]
        public void TaskProgressImpl_ProgressIsZeroForAnEmptyRange()
        {
            var progress = new TaskProgress.TaskProgressImpl { From = 5, To = 5, Position = 5 };
            Assert.Equal(0.0, progress.Progress);
            progress.To = 15;
            Assert.Equal(0.0, progress.Progress);
            progress.Position = 15;
            Assert.Equal(100.0, progress.Progress);
        }
    }
}
