using System;
using System.Threading;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins;
using ValueXPlayer.Plugins;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The FactoryFarm kernel plug-in, which defines the FactoryFarm point, with the Value X-Player
    /// factory (011) in the set it creates for that point.
    /// </summary>
    public class FactoryFarmTests
    {
        [Fact]
        public void X_player_factory_in_the_farms_point_follows_the_mode_its_X_player_notifies()
        {
            var farm = BehindTheCheck.Kernel<FactoryFarm>();
            var factory = BehindTheCheck.Extender<ValueXPlayerPlugin>((ExtensionPointInstance)ValueClientsTests.Field(farm, "Extenders"));
            var player = new ValueXPlayerConfiguration(new EvtAddress(null, "XPLAYER7"), "Main", new EvtAddress(null, "ValueServer"), "XPlayer7");
            ValueXPlayerState told = null;
            factory.ObjectChanged += (uid, state) => { if (uid == player.UID && state.IsPlaying) told = state; };

            Assert.Equal(player.UID, factory.CreateObject(player));
            Assert.Contains(player.UID, factory.GetObjectIds());

            // The X-player tells its parameters: playing, in live mode.
            EventBus.WaitFor(() =>
            {
                IEvent evt = EventManager.CreateFentetorEvent();
                evt.Type = "NOTIFY";
                evt.Sender = "XPLAYER7";
                evt.Receiver = "NOTIFY";
                IValueContainer param = ((IValueContainer)evt).CreateNode("PARAMS", "");
                param.SetValue("PLAYING", 1u);
                param.SetValue("MODE", (uint)XPlayerMode.Live);
                EventManager.FireEvent(evt);
                System.Threading.Thread.Sleep(200);
                return told != null;
            }, "the X-player's state at the factory");
            Assert.Equal(XPlayerMode.Live, told.XPlayerMode);
            Assert.Same(told, factory.GetObjState(player.UID));
            Assert.True(factory.DeleteObject(player.UID));
        }

        [Fact]
        public void X_player_disposed_on_the_station_thread_while_its_event_thread_waits_there_on_a_schedule_search_does_not_hang()
        {
            SynchronizationContext station = TestStation.Started.MainThreadContext;
            var handler = new ValueXPlayerHandler();
            var player = new ValueXPlayer.Plugins.ValueXPlayer(new ValueXPlayerConfiguration(new EvtAddress(null, "XPLAYER9"), "Main", new EvtAddress(null, "ValueServer"), "XPlayer9"), handler);
            // As the X-player's event thread does on a new queue: it has the station's thread search the schedule and waits.
            var search = new Thread(() => handler.FindBlockInSchedule(player)) { IsBackground = true };
            var deleted = new ManualResetEvent(false);
            station.Post(_ =>
            {
                search.Start();
                DateTime deadline = DateTime.Now.AddSeconds(20);
                while ((search.ThreadState & ThreadState.WaitSleepJoin) == 0 && DateTime.Now < deadline)
                    Thread.Sleep(20);
                player.Dispose();
                deleted.Set();
            }, null);

            bool gone = deleted.WaitOne(TimeSpan.FromSeconds(20));
            if (!gone)
                search.Abort();
            Assert.True(gone, "the station's thread was held in the X-player's Dispose");
            Assert.True(search.Join(TimeSpan.FromSeconds(20)), "the schedule search");
        }

        [Fact]
        public void X_player_window_gets_the_answers_of_the_farms_factory_over_the_event_bus()
        {
            BehindTheCheck.Kernel<FactoryFarm>();
            new BusEndPoint("XPlayerWindowTester", "NO_SUCH_EVENT");
            var player = new ValueXPlayerConfiguration(new EvtAddress(null, "XPLAYER8"), "Studio", new EvtAddress(null, "ValueServer"), "XPlayer8");
            // As 070's window calls the factory: requests (ASK) to the farm, answered with the factory's results.
            var window_factory = new RemoteFactoryAdv<ValueXPlayerConfiguration, ValueXPlayerState, string, string> { FactoryId = Constants.FactoryUID };

            Assert.Equal(player.UID, window_factory.CreateObject(player));
            Assert.Contains(window_factory.GetObjects(), p => p.UID == player.UID);
            Assert.True(window_factory.DeleteObject(player.UID));
        }
    }
}
