using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MatrixServer;
using MatrixTypes;
using RouterManualControl;
using Solrovan.Events;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The router panels (024) with the matrix server stand-in on the test's event bus: the
    /// matrix manager and the panels are created behind the licence check.
    /// </summary>
    public class RouterTests
    {
        static readonly object Lock = new object();
        static RouterMatrix _matrix;

        /// <summary>
        /// The matrix server stand-in, and the station's matrix manager pointed at it as the router
        /// settings dialog does (its address, then SettingsManager.Update), once the main matrix is
        /// active.
        /// </summary>
        internal static RouterMatrix Matrix()
        {
            lock (Lock)
            {
                if (_matrix != null) return _matrix;
                TestStation.Started.ToString();
                var matrix = new RouterMatrix("RouterMatrix", new[]
                {
                    new Pin { Id = "in_studio1", UserName = "Studio 1", Type = InputType.Input },
                    new Pin { Id = "in_studio2", UserName = "Studio 2", Type = InputType.Input },
                    new Pin { Id = "out_air", UserName = "On air", Type = InputType.Output },
                    new Pin { Id = "out_record", UserName = "Recorder", Type = InputType.Output },
                    new Pin { Id = "out_pfl", UserName = "PFL", Type = InputType.Output, Caps = PinCaps.capsUsedAsCuePin },
                });
                matrix.Start();
                BehindTheCheck.Kernel<RouterMatrixManager>();
                IRouterControlSettings settings = RouterMatrixManager.SettingsManager.Settings;
                settings.FirstMatrixSettings.EvtAddress = new EvtAddress(matrix.EventEndPointName);
                DateTime next = DateTime.MinValue;
                EventBus.WaitFor(() =>
                {
                    if (DateTime.Now > next)
                    {
                        RouterMatrixManager.SettingsManager.Update();
                        next = DateTime.Now.AddSeconds(3);
                    }
                    return RouterMatrixManager.MatrixManager.ActiveMatrixControl != null;
                }, "the main matrix is active");
                RouterMatrixManager.MatrixManager.ActiveMatrixControl.GetConfigRequest();
                EventBus.WaitFor(() => RouterMatrixManager.MatrixManager.ActiveMatrixControl.GetMatrixConfig().Count > 0, "the pins of the main matrix");
                return _matrix = matrix;
            }
        }

        static IMatrixControl Active
        {
            get { return RouterMatrixManager.MatrixManager.ActiveMatrixControl; }
        }

        static T OnStation<T>(Func<T> job)
        {
            T result = default(T);
            TestStation.Started.MainThreadContext.Send(_ => result = job(), null);
            return result;
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static DataGridViewRow Row(DataGridView grid, string user_name)
        {
            return grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == "UserName").Value, user_name));
        }

        /// <summary>Saves the item through the manager and waits until the matrix notice reaches it.</summary>
        static void Saved(ICustomItemManager manager, ICustomItem item)
        {
            bool replied = false;
            IReplyError error = null;
            ReplyEvent handler = i => { if (i.Id == item.Id) replied = true; };
            ReplyErrorEvent failed = (i, e) => error = e;
            manager.OnReplyValue += handler;
            manager.OnReplyError += failed;
            try
            {
                manager.TrySaveItem(item);
                EventBus.WaitFor(() => replied || error != null, "the matrix notice of " + item.UserName);
                Assert.True(error == null, error == null ? "" : error.Text);
            }
            finally
            {
                manager.OnReplyValue -= handler;
                manager.OnReplyError -= failed;
            }
        }

        [Fact]
        public void Crosspoint_switched_on_the_manual_panel_reaches_the_matrix_and_comes_back_to_the_panel()
        {
            RouterMatrix matrix = Matrix();
            var panel = (RouterManualControlPlugin)BehindTheCheck.Configured("RouterManual");
            var inputs = Field<DataGridView>(panel, "MatrixGridViewLeft");
            var outputs = Field<DataGridView>(panel, "MatrixGridViewRight");
            // In a window of its own, as the station's main window holds it.
            OnStation(() => { if (panel.Parent == null) { var window = new Form(); panel.CreateChildWnd(window); window.Show(); } return 0; });
            EventBus.WaitFor(() => OnStation(() => Row(outputs, "On air") != null && Row(inputs, "Studio 2") != null), "the panel shows the matrix pins");
            // The grids below their headers, each in sight.
            Assert.Empty(OnStation(() => Layout.Overlaps(panel)));

            // The operator selects an input and an output, connects them and applies.
            OnStation(() =>
            {
                inputs.ClearSelection();
                Row(inputs, "Studio 2").Selected = true;
                outputs.ClearSelection();
                Row(outputs, "On air").Selected = true;
                Field<ToolStripMenuItem>(panel, "CommutateWithInputMenuItem").PerformClick();
                Field<ToolStripButton>(panel, "CommutationButton").PerformClick();
                return 0;
            });

            EventBus.WaitFor(() => matrix.InputsOf("out_air").SequenceEqual(new[] { "in_studio2" }), "the matrix connects Studio 2 to On air");
            EventBus.WaitFor(() => OnStation(() => Equals(Row(outputs, "On air").Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == "MatrixMix").Value, "Studio 2")),
                "the panel shows Studio 2 on air");
        }

        [Fact]
        public void Preset_stored_on_the_matrix_switches_its_connections_when_run()
        {
            RouterMatrix matrix = Matrix();
            var preset = new PresetItem { Id = Guid.NewGuid().ToString(), UserName = "Night", State = ItemState.Creating };
            preset.CommutationList.Add(new Commutation { InputPin = Active.FindPin("in_studio1", InputType.Input), OutputPin = Active.FindPin("out_record", InputType.Output), Action = MixAction.SetConn });

            Saved(Active.PresetManager, preset);
            Assert.NotNull(Active.PresetManager.Find(preset.Id));

            preset.State = ItemState.Executing;
            Active.PresetManager.ExecuteItem(preset);
            EventBus.WaitFor(() => matrix.InputsOf("out_record").Contains("in_studio1"), "the preset connects Studio 1 to the recorder");
            EventBus.WaitFor(() => Active.FindPin("out_record", InputType.Output).MatrixMixId == "in_studio1", "the matrix control learns the new state");
        }

        [Fact]
        public void Protected_output_keeps_its_connection_until_the_protection_is_reset()
        {
            RouterMatrix matrix = Matrix();
            Active.SetConnectRequest(new List<MatrixMixArgs> { new MatrixMixArgs { InputPin = new MatrixPin { Id = "in_studio1" }, OutputPin = new MatrixPin { Id = "out_pfl" } } });
            EventBus.WaitFor(() => matrix.InputsOf("out_pfl").Contains("in_studio1"), "Studio 1 on the PFL output");
            Active.SetPinState(new List<MatrixStateArgs> { new MatrixStateArgs { MatrixPin = new MatrixPin { Id = "out_pfl" }, ActionBits = StateActionBits.actProtectOn } });
            EventBus.WaitFor(() => Active.FindPin("out_pfl", InputType.Output).PinProtected, "the output is protected");

            Active.SetConnectRequest(new List<MatrixMixArgs> { new MatrixMixArgs { InputPin = new MatrixPin { Id = "in_studio2" }, OutputPin = new MatrixPin { Id = "out_pfl" } } });
            System.Threading.Thread.Sleep(500);
            Assert.Equal(new[] { "in_studio1" }, matrix.InputsOf("out_pfl"));

            Active.SetPinState(new List<MatrixStateArgs> { new MatrixStateArgs { MatrixPin = new MatrixPin { Id = "out_pfl" }, ActionBits = StateActionBits.actProtectOff } });
            EventBus.WaitFor(() => !Active.FindPin("out_pfl", InputType.Output).PinProtected, "the protection is reset");
        }

        [Fact]
        public void Prelisten_routes_the_source_to_the_PFL_output_and_the_panels_see_it_active()
        {
            RouterMatrix matrix = Matrix();
            // The prelisten output of the router settings (the sample settings name out_pfl).
            MatrixPin pfl = RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin;
            MatrixPin source = Active.FindPin("in_studio2", InputType.Input);
            Active.PflManager.LoadItems();

            PflHelper.SetPfl(Active, pfl, source);

            EventBus.WaitFor(() => PflHelper.IsActivePfl(Active, source), "the prelisten of Studio 2 is active");
            Assert.Contains("in_studio2", matrix.InputsOf(pfl.Id));
            PflHelper.ResetActivePfl(Active);
            EventBus.WaitFor(() => !PflHelper.IsActivePfl(Active, source), "the prelisten is off");
        }

        [Fact]
        public void Meter_subscription_gets_the_level_of_the_input_routed_to_the_output()
        {
            RouterMatrix matrix = Matrix();
            matrix.SetSignal("in_studio1", -12);
            Active.SetConnectRequest(new List<MatrixMixArgs> { new MatrixMixArgs { InputPin = new MatrixPin { Id = "in_studio1" }, OutputPin = new MatrixPin { Id = "out_air" } } });
            EventBus.WaitFor(() => matrix.InputsOf("out_air").Contains("in_studio1"), "Studio 1 on air");
            var meter = new MeterItem(Active.FindPin("out_air", InputType.Output)) { OwnerId = "test" };

            Active.SubscribeMeter.AddToSubscribe(new List<ICustomItem> { meter });
            Active.SubscribeMeter.Subscribe();
            try
            {
                EventBus.WaitFor(() => Math.Abs(meter.P0 + 12) < 0.01, "the meter of On air shows -12 dB");
            }
            finally
            {
                Active.SubscribeMeter.RemoveFromSubscribe(new List<ICustomItem> { meter });
                Active.SubscribeMeter.Subscribe();
            }
        }

        [Fact]
        public void Schedule_of_an_active_template_lists_its_switchings_on_the_checked_week_days()
        {
            Matrix();
            DateTime monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);
            var action = new CommutationAction(Guid.NewGuid().ToString()) { StartTime = TimeSpan.FromHours(6), Description = "Morning",
                InputPin = new MatrixPin { Id = "in_studio1" }, OutputPin = new MatrixPin { Id = "out_air" } };
            var template = new ScheduleTemplate { Id = Guid.NewGuid().ToString(), UserName = "Weekdays", StartDate = monday, IsActive = true,
                ActiveWeekDays = DayType.Monday | DayType.Wednesday, State = ItemState.Creating };
            template.Actions.Add(action);
            Saved(Active.TemplateManager, template);

            var schedule = (IScheduleBase)Active.ScheduleManager;
            schedule.Begin = monday;
            schedule.End = monday.AddDays(7);
            List<ICustomItem> loaded = null;
            CustomItemEvent handler = e => { if (e.EventType == EventType.Reply) loaded = e.Items.Collections().ToList(); };
            Active.ScheduleManager.OnReplyItemsLoaded += handler;
            try
            {
                Active.ScheduleManager.LoadItems();
                EventBus.WaitFor(() => loaded != null, "the schedule of the week");
            }
            finally
            {
                Active.ScheduleManager.OnReplyItemsLoaded -= handler;
            }

            List<IScheduleItem> items = loaded.Cast<IScheduleItem>().Where(i => i.TemplateId == template.Id).ToList();
            Assert.Equal(new[] { monday.AddHours(6), monday.AddDays(2).AddHours(6) }, items.Select(i => i.StartTime));
            Assert.All(items, i => Assert.IsAssignableFrom<ICommutationAction>(i.Action));
        }

        [Fact]
        public void Request_the_matrix_does_not_answer_times_out_after_the_router_timeout()
        {
            Matrix();
            IRouterControlSettings settings = RouterMatrixManager.SettingsManager.Settings;
            var control = new MaxtixControl(new MatrixControlProtocol(new MatrixSettings("Silent", ActiveMatrixType.Reserve) { EvtAddress = new EvtAddress("NoMatrix") }));
            int timeout = settings.Timeout;
            settings.Timeout = 1;
            bool timedOut = false;
            control.PresetManager.OnReplyTimeout += item => timedOut = true;
            control.Activate();
            try
            {
                control.PresetManager.LoadItems();
                EventBus.WaitFor(() => timedOut, "the timeout of the presets list");
            }
            finally
            {
                settings.Timeout = timeout;
                control.Deactivate();
            }
        }

        [Fact]
        public void Unknown_preset_run_is_refused_and_the_error_comes_back_to_the_preset_manager()
        {
            Matrix();
            IReplyError error = null;
            ReplyErrorEvent handler = (item, e) => error = e;
            Active.PresetManager.OnReplyError += handler;
            try
            {
                Active.PresetManager.ExecuteItem(new PresetItem { Id = "no-such-preset", State = ItemState.Executing });
                EventBus.WaitFor(() => error != null, "the error of the matrix");
            }
            finally
            {
                Active.PresetManager.OnReplyError -= handler;
            }
            Assert.Contains("no-such-preset", error.Text);
        }

        [Fact]
        public void Pin_whose_mix_names_no_pin_shows_that_id_and_equals_its_copy()
        {
            TestStation.Started.ToString();
            Solrovan.IValueContainer config = EventManager.CreateFentetorEvent();
            Solrovan.IValueContainer node = config.CreateNode("pin", "");
            node.SetValue("Id", "out_air");
            node.SetValue("UserName", "On air");
            node.SetValue("Type", (int)InputType.Output);
            node.CreateNode("mix", "").SetValue("AudioCrossId", "in_removed");
            var matrix = new MatrixTypes.Matrix();

            matrix.Load(config);

            MatrixPin air = matrix.Items.Single();
            Assert.False(air.IsMatrixMixNormal);
            Assert.Equal("in_removed", air.MatrixMix);
            Assert.True(air == (MatrixPin)air.Clone());
        }
    }
}
