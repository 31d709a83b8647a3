using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Events;
using Solrovan.ServicePlugins.NotifyMonitor;
using Solrovan.ServicePlugins.NotifySender;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The window plug-ins of the sample configuration: the media device API test window (066)
    /// and the event bus monitor and sender windows (075), created behind the licence check and
    /// shown in a window on the station's UI thread.
    /// </summary>
    public class WindowPluginsTests
    {
        static T OnStation<T>(Func<T> job)
        {
            T result = default(T);
            TestStation.Started.MainThreadContext.Send(_ => result = job(), null);
            return result;
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The plug-in window of the configuration in a form of its own, loaded.</summary>
        static UserControl Shown(string id)
        {
            return OnStation(() =>
            {
                var window = (UserControl)BehindTheCheck.Configured(id);
                if (window.Parent == null)
                {
                    var form = new Form { Text = id, Size = new System.Drawing.Size(900, 600) };
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
                }
                return window;
            });
        }

        static string Command(UserControl test_window, string command)
        {
            return OnStation(() =>
            {
                Find<ComboBox>(test_window, "ComboCommand").Text = command;
                Find<Button>(test_window, "BtnGo").PerformClick();
                return Find<TextBox>(test_window, "textBox1").Text;
            });
        }

        [Fact]
        public void Device_test_window_lists_the_engine_devices_and_gets_data_from_each()
        {
            UserControl window = Shown("DmApiTest");

            Assert.Equal(new[] { "PLAY:Out 1", "REC:In 1" }, OnStation(() => Find<ComboBox>(window, "ComboDevices").Items.Cast<string>().ToArray()));
            string log = Command(window, "TestAllMediaDevices");
            Assert.Contains("GetMediaDevicesInfo count=2", log);
            Assert.DoesNotContain("FAILED", log);
            Assert.EndsWith("TestMediaDevices OK", log);
        }

        [Fact]
        public void Device_test_window_records_an_input_to_a_wave_file()
        {
            UserControl window = Shown("DmApiTest");
            string dir = PluginJobsTests.TempFolder();
            string recorded = Path.Combine(dir, "rec.wav");
            OnStation(() =>
            {
                Find<ComboBox>(window, "ComboDevices").Text = "REC:In 1";
                Find<TextBox>(window, "EditRecFileName").Text = recorded;
                return 0;
            });
            Command(window, "FileRecorder.Start()");
            EventBus.WaitFor(() => File.Exists(recorded) && new FileInfo(recorded).Length >= 44 + 44100 * 4 / 10, "a tenth of a second in the wave file");
            Command(window, "FileRecorder.Stop()");

            byte[] wave = File.ReadAllBytes(recorded);
            int data_length = BitConverter.ToInt32(wave, 40);
            Assert.Equal(wave.Length - 44, data_length);
            Assert.True(data_length >= 44100 * 4 / 10, "less than a tenth of a second recorded");
        }

        [Fact]
        public void Bus_monitor_shows_the_events_of_the_bus_that_pass_its_type_filter()
        {
            UserControl monitor = Shown("NotifyMonitor");
            Func<bool, int> monitoring = on => OnStation(() =>
            {
                Control bar = monitor.Controls[0].Controls.OfType<FlowLayoutPanel>().Single();
                Control[] items = bar.Controls.Cast<Control>().ToArray();
                ((CheckBox)items.Single(c => c.Text == "On")).Checked = on;
                items[Array.FindIndex(items, c => c is Label && c.Text == "Type") + 1].Text = "MON_TEST";
                ((Button)items.Single(c => c.Text == "Apply")).PerformClick();
                return 0;
            });
            monitoring(true);
            try
            {
                var sender = new BusEndPoint("MonitorTester", "NO_SUCH_EVENT");

                var grid = Find<DataGridView>(monitor, "LogDgv");
                // The monitor's own subscription may reach the server after the sender's connection: the two events
                // go again until the monitor shows one. On one connection they arrive in order, so an event that
                // passed the filter wrongly would stand before the first shown.
                EventBus.WaitFor(() =>
                {
                    sender.Fire("OTHER_EVENT", null, "N", 1);
                    sender.Fire("MON_TEST_1", null, "N", 2);
                    return OnStation(() => grid.RowCount) > 0;
                }, "the monitor shows the event");
                Assert.All(OnStation(() => grid.Rows.Cast<DataGridViewRow>().Select(r => new[] { "Sender", "Type" }.Select(c => r.Cells[c].Value).ToArray()).ToList()),
                    row => Assert.Equal(new object[] { "MonitorTester", "MON_TEST_1" }, row));
            }
            finally
            {
                // The monitor takes every event of the bus while it is on: the other tests' requests too.
                monitoring(false);
            }
        }

        [Fact]
        public void Bus_monitor_puts_each_value_under_its_own_column_after_a_column_is_put_before_the_others()
        {
            TestStation.Started.ToString();
            var log = new Solrovan.ServicePlugins.NotifyMonitor.Controls.NotifyMonitorBl { MaxCount = 10 };
            log.ValueColumns = new List<ValueColumnSettings> { new ValueColumnSettings { Name = "Title", ValuePath = "TITLE" } };
            log.RefreshValueColumns();
            log.ValueColumns = new List<ValueColumnSettings> { new ValueColumnSettings { Name = "Artist", ValuePath = "ARTIST" }, new ValueColumnSettings { Name = "Title", ValuePath = "TITLE" } };
            log.RefreshValueColumns();

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = "Player";
            evt.Type = "ON_AIR";
            evt.SetValue("TITLE", "Morning song");
            evt.SetValue("ARTIST", "House band");
            log.AddNotify(new List<NotifyElement> { new NotifyElement("10:00:00.000", evt) });

            Assert.Equal("Morning song", log.MainTable.Rows[0]["Title"]);
            Assert.Equal("House band", log.MainTable.Rows[0]["Artist"]);
        }

        [Fact]
        public void Bus_sender_shows_the_saved_events_and_sends_one_with_its_parameters()
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "NotifySenderSettings.xml"),
                @"<NotifySenderSettings>
                    <Event><Id>e1</Id><Name>On air</Name><Type>NS_TEST</Type><Sender>Tester</Sender><Receiver>NsTarget</Receiver>
                      <Parameters>&lt;ARGS&gt;&lt;ON_AIR&gt;News&lt;/ON_AIR&gt;&lt;COUNT dt=""i4""&gt;5&lt;/COUNT&gt;&lt;/ARGS&gt;</Parameters>
                      <ParametersIsChecked>True</ParametersIsChecked></Event>
                    <Event><Id>e2</Id><Name>Broken</Name><Type>NS_TEST</Type><Sender>Tester</Sender><Receiver>NsTarget</Receiver>
                      <Parameters>not xml</Parameters><ParametersIsChecked>False</ParametersIsChecked></Event>
                  </NotifySenderSettings>");
            UserControl window = Shown("NotifySender");
            Assert.Equal(new[] { "On air", "Broken" }, OnStation(() => Find<DataGridView>(window, "MainDgv").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["NameColumn"].Value).ToArray()));
            var target = new BusEndPoint("NsTarget", "NS_TEST");

            var saved = NsSettingsHelper.LoadSettings("NotifySender");
            Assert.Equal("The parameter is incorrect.", Assert.Throws<Exception>(() => saved[1].SendEvent()).Message);
            saved[0].SendEvent();

            var got = (IValueContainer)target.Next("NS_TEST");
            Assert.Equal("Tester", ((IEvent)got).Sender);
            Assert.Equal("News", got.GetValue("ON_AIR"));
            Assert.Equal(5, Convert.ToInt32(got.GetValue("COUNT")));
        }
    }
}
