extern alias ValueGPI;
extern alias ValueTextEditor;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using D3API.Common.Action;
using Scheduler;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Plugins.ScheduledTasks;
using StationHost;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The value server's clients of the sample configuration, created behind the licence
    /// check and handed their config lines as the station's start hands them.
    /// </summary>
    public class ValueClientsTests
    {
        public ValueClientsTests()
        {
            // The station (and its event bus) is up before a test connects to the bus.
            Assert.NotNull(TestStation.Started);
        }

        /// <summary>
        /// A plug-in of the sample configuration (one per id), its config lines (changed where a test points one
        /// elsewhere) handed before ConfigFinished, as the station's start hands them.
        /// </summary>
        internal static IBasePlugin Started(string id, Func<string[], string[]> change = null)
        {
            lock (StartedPlugins)
            {
                IBasePlugin started;
                if (!StartedPlugins.TryGetValue(id, out started))
                    StartedPlugins.Add(id, started = Start(id, change));
                return started;
            }
        }

        static readonly System.Collections.Generic.Dictionary<string, IBasePlugin> StartedPlugins = new System.Collections.Generic.Dictionary<string, IBasePlugin>();

        static IBasePlugin Start(string id, Func<string[], string[]> change)
        {
            StationHost.Station station = TestStation.Started;
            PluginEntry entry = StationConfig.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "station.cfg")).Plugins.Single(p => p.Id == id);
            var site = new LinesFirstSite(new StationSite(id, station), entry.Lines.Select(l => change == null ? l : change(l)).ToArray());
            Type type = Assembly.Load(entry.Assembly).GetType(entry.Class, true);
            IBasePlugin plugin = null;
            station.MainThreadContext.Send(_ => plugin = PluginManager.CreateLicensedPluginObject(type, site), null);
            return plugin;
        }

        /// <summary>The station's site of a plug-in, which hands the config lines when the plug-in is created.</summary>
        class LinesFirstSite : IPluginSite, IPluginSitePersist
        {
            readonly StationSite _site;
            readonly string[][] _lines;

            public LinesFirstSite(StationSite site, string[][] lines) { _site = site; _lines = lines; }

            public string UniqueId { get { return _site.UniqueId; } }

            public object this[string index] { get { return _site[index]; } set { _site[index] = value; } }

            public void OnCreatePlugin(IBasePlugin created_plugin)
            {
                foreach (string[] line in _lines)
                    Assert.True(((IConfigMember)created_plugin).ProcessConfig(line), string.Join(" ", line));
            }

            public void OnShutdownPlugin() { }

            public IValueContainer GetSettingsNode(SettingsScope scope) { return _site.GetSettingsNode(scope); }

            public object Do(string method, params object[] args) { return _site.Do(method, args); }
        }

        internal static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void Value_XML_writer_writes_the_value_to_its_file_when_the_value_server_is_told_a_new_one()
        {
            PluginJobsTests.ValueServer();
            string file = Path.Combine(PluginJobsTests.TempFolder(), "studio9.xml");
            var writer = (IConfigMember)Started("ValueXMLWriter");
            Assert.True(writer.ProcessConfig(new[] { "SettingItem", "Studio9;\"" + file + "\";;\"\";\"\";\"\";0;ValueServer" }));

            // The writer's subscription may reach the bus after the value is told: it is told again until the file has it.
            var teller = new BusEndPoint("XmlWriterTester", "NO_SUCH_EVENT");
            EventBus.WaitFor(() =>
            {
                teller.Fire("SET_VALUE:Studio9", "ValueServer", "ON_AIR", "Jazz hour");
                System.Threading.Thread.Sleep(200);
                return File.Exists(file) && File.ReadAllText(file).Contains("Jazz hour");
            }, "the value in the XML file");
        }

        [Fact]
        public void Value_text_editor_sends_its_text_to_the_value_server_and_reads_it_back()
        {
            PluginJobsTests.ValueServer();
            var editor = Started("ValueTextEditor");
            // Its window, as the station's main window makes it: the values are shown on its thread.
            TestStation.Started.MainThreadContext.Send(_ => ((System.Windows.Forms.Control)editor).Handle.ToString(), null);
            var work = (ValueTextEditor::ValueTextEditor.DoValueTextEditor)Field(editor, "_do");
            var item = work.Items.Fixed.Single(i => i.ValueName == "OnAirText");
            IEvent told = null;
            work.ReceivedSetValue += e => told = e;

            item.CurrentText = "<b>Live</b> from the studio";
            item.Format = ValueTextEditor::Solrovan.Plugins.SettingItem.EValueTextFormat.flash;
            Assert.True(work.SendWrite(item));
            EventBus.WaitFor(() => { told = null; work.SendRead(item); System.Threading.Thread.Sleep(200); return told != null && (string)told.GetValue("value") == item.CurrentText; }, "the text back from the value server");
            Assert.Equal("flash", told.GetValue("format"));
        }

        [Fact]
        public void Value_timer_started_by_the_task_scheduler_action_publishes_its_count_down()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("TimerListener", "SET_VALUE:NewsTime");
            Started("ValueTimer");
            ActionInfo run = PluginJobsTests.ScheduledTask("RunValueTimer");
            var args = (ValueTimer.TimerActionArgs)((IActionWithArgs)run.Action).CreateArgObject();
            args.ValueTimerName = "NewsTimer";

            TaskInProgress task = PluginJobsTests.Run(new ActionStep(new ActionWithArgs(run, args), NextStepCondition.Any, "Start the news timer"));

            Assert.Equal(ActionResult.Success, task.WholeTaskResult);
            IValueContainer time = null;
            EventBus.WaitFor(() =>
            {
                time = (IValueContainer)listener.Next("SET_VALUE:NewsTime");
                return (string)time.GetValue("State") == "Running" && Convert.ToSingle(time.GetValue("Position")) < 60f;
            }, "a running count down");
            Assert.Equal(60f, Convert.ToSingle(time.GetValue("StartPos")));
        }

        [Fact]
        public void Value_timer_counts_up_to_its_stop_position_and_resets_when_set_to()
        {
            var timer = new TimerInfo { TimerID = "Up", ValueName = "UpTime", StartPos = 0, StopPos = 0.2f, Autoreset = true };
            ETimerStateRecorder states = new ETimerStateRecorder(timer);
            timer.Start();
            // Stepped as the plug-in's clock steps it, until it has reached its stop position and reset.
            EventBus.WaitFor(() => { timer.Step(); return timer.State == D3API.Common.ETimerState.Idle; }, "the timer at its stop position");

            Assert.Equal("Running 0", states.Sent.First());
            Assert.Equal(new[] { "Running 0.2", "Stopped 0.2", "Idle 0" }, states.Sent.Skip(states.Sent.Count - 3));
            Assert.Equal(0f, timer.Position);
        }

        class ETimerStateRecorder
        {
            public readonly System.Collections.Generic.List<string> Sent = new System.Collections.Generic.List<string>();
            public ETimerStateRecorder(TimerInfo timer) { timer.SendToValueServer = t => Sent.Add(t.State + " " + t.Position.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        [Fact]
        public void Indicator_info_source_sends_the_levels_of_its_test_signal_to_the_value_server()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("LevelListener", "SET_VALUE:TestLevel");
            Started("IndicatorInfoSource");

            var level = (IValueContainer)listener.Next("SET_VALUE:TestLevel");
            float left = Convert.ToSingle(level.GetValue("L"));
            Assert.InRange(left, -60f, 0f);
            Assert.Equal(left, Convert.ToSingle(level.GetValue("PL")));
        }

        [Fact]
        public void ValueGPI_sends_the_state_of_an_indicator_to_the_value_server_when_it_turns_on()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("GpiListener", "SET_VALUE:StudioLamp");
            var gpi = (IConfigMember)Started("ValueGPI");
            var lamp = new ValueGPI::Solrovan.Plugins.SettingItem { SourceHost = "", ValueName = "StudioLamp", IndID = "LAMP1", Description = "Studio" };
            Assert.True(gpi.ProcessConfig(new[] { "SettingItem", lamp.ToString() }));
            Assert.Equal(0, Convert.ToInt32(listener.Next("SET_VALUE:StudioLamp").GetValue("State")));

            new BusEndPoint("LampSource", "NO_SUCH_EVENT").Fire("DU_IND_ON", null, "IND_ID", "LAMP1");

            EventBus.WaitFor(() => Convert.ToInt32(listener.Next("SET_VALUE:StudioLamp").GetValue("State")) == 1, "the lamp on in the value server");
        }

        [Fact]
        public void ValueGPI_item_dialog_takes_only_the_GPI_fields_for_a_new_or_a_GPI_item()
        {
            var port = new ValueGPI::Solrovan.Plugins.SettingItem { ValueName = "StudioLamp", DuGPI_COMName = "COM3", DuGPIBitNum = 2, Description = "Studio" };
            foreach (var source in new[] { null, port })
                using (var dialog = new ValueGPI::Solrovan.Plugins.EditSettingItem(null, source))
                {
                    Assert.True(dialog.Controls["tlpGPI"].Enabled);
                    Assert.False(dialog.Controls["tlpInd"].Enabled);
                }
        }

        /// <summary>
        /// A NOTIFY of a player with its progress: one element, POS_S10 of its SIZE_S10 played (flags as
        /// numbers: the event frames carry no booleans).
        /// </summary>
        internal static void Notify(string player, string receiver, int pos_s10, int size_s10, bool video = false)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "NOTIFY";
            evt.Sender = player;
            evt.Receiver = receiver;
            IValueContainer param = ((IValueContainer)evt).CreateNode("PARAMS", "");
            param.SetValue("MODE", 1u);
            param.SetValue("PLAYING", 1u);
            IValueContainer progress = ((IValueContainer)evt).CreateNode("PROGRESS", "");
            progress.SetValue("ELEMS", 1);
            IValueContainer elem = progress.CreateNode("ELEM_0", "");
            elem.SetValue("ID", 1u);
            elem.SetValue("POS_S10", (uint)pos_s10);
            elem.SetValue("SIZE_S10", (uint)size_s10);
            elem.SetValue("IS_VIDEO", video ? 1 : 0);
            EventManager.FireEvent(evt);
        }

        [Fact]
        public void Player_info_source_sends_the_time_left_of_the_playing_element_to_the_value_server()
        {
            PluginJobsTests.ValueServer();
            var listener = new BusEndPoint("ProgressListener", "SET_VALUE:Studio.progress.0");
            Started("PlayerInfoSource");

            IValueContainer timer = null;
            EventBus.WaitFor(() =>
            {
                Notify("PLAYER5", "PlayerInfoSource", 300, 1200);
                return listener.Received.TryTake(out IEvent got, 500) && (timer = (IValueContainer)got) != null;
            }, "the element's timer at the value server");
            Assert.Equal("Running", timer.GetValue("State"));
            Assert.Equal(120f, Convert.ToSingle(timer.GetValue("StartPos")));
            Assert.Equal(90f, Convert.ToSingle(timer.GetValue("Position")));
        }
    }
}
