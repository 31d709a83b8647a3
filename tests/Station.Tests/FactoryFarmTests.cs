using System;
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
