extern alias IndicatorInfoSource;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Events;
using Solrovan.Plugins;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The device and stream plug-ins of the sample configuration with the stand-ins of
    /// the devices on free ports of this machine; the other config lines as the sample has them.
    /// </summary>
    public class DevicesTests
    {
        public DevicesTests()
        {
            // The station (and its event bus) is up before a test connects to the bus.
            Assert.NotNull(TestStation.Started);
        }

        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void GPI_node_switcher_puts_the_node_output_on_its_reserve_stream_when_the_indicator_turns_on()
        {
            using (var node = new AxiaNode.AxiaNode(IPAddress.Loopback, FreePort()))
            {
                node.Destinations[1] = "239.192.0.1";
                node.Start();
                var du_man = new BusEndPoint("DU_MAN", "NO_SUCH_EVENT");
                ValueClientsTests.Started("GpiAxiaNodeSwitcher", l => l[0] == "ip" ? new[] { "ip", "127.0.0.1:" + node.Port } : l);

                // The node's destinations as the switcher reads them after the login: the main stream.
                EventBus.WaitFor(() => { lock (node.Commands) return node.Commands.Contains("DST"); }, "the switcher asks the node");
                Assert.Equal(0, Convert.ToInt32(du_man.Next("SWITCH_IND").GetValue("ON")));
                du_man.Fire("DU_IND_ON", null, "IND_ID", "DU_OUT1");

                IEvent told = du_man.Next("SWITCH_IND");
                Assert.Equal(1, Convert.ToInt32(told.GetValue("ON")));
                Assert.Equal("DU_IN1", told.GetValue("STR_ID"));
                Assert.Equal("239.192.0.2", node.Destinations[1]);
            }
        }

        [Fact]
        public void Auto_reserve_receiver_switches_the_output_at_the_time_of_the_senders_interval()
        {
            var switcher = new BusEndPoint("Switcher", "NO_SUCH_EVENT");
            var sender = (NAutoReserveSender.AutoReserveSender)ValueClientsTests.Started("AutoReserveSender");
            ValueClientsTests.Started("AutoReserveReceiver");
            // A block of today's schedule two seconds from now, two seconds long (times in ms).
            IScheduleFolder folder = ScheduleManager.GetScheduleFolder("SCHEDULE/MAIN");
            ISchedule today = folder.OpenSchedule(DateTime.Today);
            IScheduleBlock block = SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(null, today, EBlockBehaviour.BB_BROADAST, default(BlockType), TimeSpan.Zero, "Reserve test");
            int start = (int)(DateTime.Now - DateTime.Today).TotalMilliseconds + 2000;
            block.Time = start;
            block.Size = 2000;
            DateTime begin = DateTime.Today.AddMilliseconds(start);

            switcher.Fire("SCHEDULE_CHANGED", null, "schedule_path", today.Path, "schedule_date", DateTime.Today.ToFileTimeUtc());

            // The output is off from the start of the day until the interval begins.
            IValueContainer on = Switched(switcher, 1);
            Assert.True(DateTime.Now >= begin.AddMilliseconds(-500), "switched before the interval");
            Assert.Equal("OUT1", on.GetValue("Output"));
            Switched(switcher, 0);
            Assert.True(DateTime.Now >= begin.AddMilliseconds(1500), "switched back before the interval's end");
        }

        static IValueContainer Switched(BusEndPoint switcher, int reserve_on)
        {
            while (true)
            {
                IValueContainer output = ((IValueContainer)switcher.Next("SWITCH_BY_SCH")).FindNode("0000");
                if (Convert.ToInt32(output.GetValue("ReserveOn")) == reserve_on)
                    return output;
            }
        }

        [Fact]
        public void Auto_reserve_sender_merges_overlapping_blocks_and_leaves_relayed_ones_out()
        {
            var sender = (NAutoReserveSender.AutoReserveSender)ValueClientsTests.Started("AutoReserveSender");
            var receiver = new BusEndPoint("ReserveInfoListener", "AUTO_RESERVE_INFO");
            ISchedule day = ScheduleManager.GetScheduleFolder("SCHEDULE/MAIN").OpenSchedule(DateTime.Today.AddDays(11));
            foreach (var b in new[] { new[] { 1000, 1000, 0 }, new[] { 1500, 2500, 0 }, new[] { 5000, 1000, 1 }, new[] { 7000, 1000, 0 } })
            {
                IScheduleBlock block = SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(null, day, b[2] == 1 ? EBlockBehaviour.BB_RETR : EBlockBehaviour.BB_BROADAST, default(BlockType), TimeSpan.Zero);
                block.Time = b[0];
                block.Size = b[1];
            }

            Assert.True(sender.OnScheduleChanged(new NAutoReserveSender.ScheduleFolderInfo("OUT7"), day));

            var info = (IValueContainer)receiver.Next("AUTO_RESERVE_INFO");
            Assert.Equal("OUT7", info.GetValue("out_id"));
            Assert.Equal(new[] { "i00:00:01.000", "i00:00:04.000", "i00:00:07.000", "i00:00:08.000" },
                         info.FindNode("blocks").Cast<IValueContainer>().Select(n => n.ContainerName));
        }

        [Fact]
        public void ProStream_sends_the_artist_and_title_the_player_plays_to_the_Omnia_processor()
        {
            using (var omnia = new Omnia.Omnia(IPAddress.Loopback, FreePort()))
            {
                omnia.Start();
                ValueClientsTests.Started("ProStream", l => l[0] == "port" ? new[] { "port", omnia.Port.ToString() } : l);
                var player = new BusEndPoint("SJMEMC", "NO_SUCH_EVENT");

                EventBus.WaitFor(() =>
                {
                    IEvent evt = EventManager.CreateFentetorEvent();
                    evt.Type = "NOTIFY";
                    evt.Sender = "SJMEMC";
                    evt.Receiver = "ProStream";
                    IValueContainer progress = ((IValueContainer)evt).CreateNode("PROGRESS", "");
                    progress.SetValue("ELEMS", 1);
                    IValueContainer elem = progress.CreateNode("ELEM_0", "");
                    elem.SetValue("NAME", "Morning song");
                    elem.SetValue("ARTIST", "House band");
                    elem.SetValue("ELEM_TYPE", (int)MediaType.MT_MUSIC);
                    EventManager.FireEvent(evt);
                    Tuple<string, string> now;
                    return omnia.NowPlaying.TryTake(out now, 500) && now.Item1 == "House band" && now.Item2 == "Morning song";
                }, "the now-playing document at the processor");
            }
        }

        [Fact]
        public void Background_player_control_starts_the_background_player_when_the_main_player_plays_nothing_and_stops_it_before_a_video()
        {
            var background = new BusEndPoint("SJMEMC2", "NO_SUCH_EVENT");
            ValueClientsTests.Started("BackgroundPlayerControl");

            // The main player's playlist is empty: background music on.
            IValueContainer mode = null;
            EventBus.WaitFor(() =>
            {
                IEvent evt = EventManager.CreateFentetorEvent();
                evt.Type = "NOTIFY";
                evt.Sender = "SJMEMC";
                evt.Receiver = "BackgroundPlayerManager";
                ((IValueContainer)evt).CreateNode("PROGRESS", "").SetValue("ELEMS", 0);
                EventManager.FireEvent(evt);
                return background.Received.TryTake(out IEvent got, 500) && got.Type == "SET_MODE" && (mode = (IValueContainer)got) != null;
            }, "SET_MODE at the background player");
            Assert.Equal(1, Convert.ToInt32(mode.GetValue("MODE_VALUE")));

            // The background player plays; the main player plays a video: background music off.
            ValueClientsTests.Notify("SJMEMC2", "BackgroundPlayerManager", 50, 1000);
            ValueClientsTests.Notify("SJMEMC", "BackgroundPlayerManager", 100, 6000, video: true);
            Assert.Equal(0, Convert.ToInt32(background.Next("SET_MODE").GetValue("MODE_VALUE")));
            background.Next("STOP");
        }

        [Fact]
        public void Node_meters_come_through_the_TCP_connect_module_to_the_indicator_sources_meter_client()
        {
            using (var node = new AxiaNode.AxiaNode(IPAddress.Loopback, FreePort()))
            {
                node.Meters[3] = new[] { -120, -131, -200, -210 };
                node.Start();
                var meters = new IndicatorInfoSource::Solrovan.Plugins.NodeMTRConnect("MeterTest", "MAIN", "AxiaNodeLink");
                bool linked = false;
                meters.ConnectionState += state => linked |= state;
                ValueClientsTests.Started("AxiaNodeLink", l => l[0] == "Address" ? new[] { "Address", "127.0.0.1:" + node.Port } : l);
                // The module's first attempt to connect comes ten seconds after its start.
                EventBus.WaitFor(() => linked, "the module's link to the node");
                int[] got = null;
                meters.Metr += (mtr, num, peak_l, peak_r, rms_l, rms_r) => { if (mtr == "ICH" && num == 3) got = new[] { peak_l, peak_r, rms_l, rms_r }; };

                EventBus.WaitFor(() => { meters.SendQueryMTR(); System.Threading.Thread.Sleep(300); return got != null; }, "the meters of the node");

                Assert.Equal(node.Meters[3], got);
                Assert.Contains("MTR", node.Commands);
            }
        }

        [Fact]
        public void TCP_connect_module_hands_on_a_reply_line_of_the_node_without_its_terminator()
        {
            using (var node = new AxiaNode.AxiaNode(IPAddress.Loopback, FreePort()))
            {
                node.Meters[3] = new[] { -120, -131, -200, -210 };
                node.Start();
                var client = new BusEndPoint("LineTestClient", "ON_DATA_RECEIVE");
                var link = new GalroTor.Connection.Plugins.DoTcpConnect("LineTestLink", "MAIN") { Host = "127.0.0.1", Port = node.Port, Terminator = new byte[] { 0x0D, 0x0A } };
                link.Start();
                try
                {
                    // The first attempt to connect comes ten seconds after the start; sends are taken once it is connected.
                    IEvent line = null;
                    EventBus.WaitFor(() =>
                    {
                        IEvent evt;
                        while (line == null && client.Received.TryTake(out evt))
                            if (evt.Sender == "LineTestLink" && evt.Type == "ON_DATA_RECEIVE") line = evt;
                        if (line == null && link.IsConnected)
                            client.Fire("SEND_DATA", "LineTestLink", "Data", System.Text.Encoding.ASCII.GetBytes("MTR"));
                        return line != null;
                    }, "a reply line of the node");

                    Assert.Equal("MTR ICH 3 PEEK:-120:-131 RMS:-200:-210", System.Text.Encoding.ASCII.GetString((byte[])line.GetValue("Data")));
                }
                finally
                {
                    link.Stop();
                }
            }
        }
    }
}
