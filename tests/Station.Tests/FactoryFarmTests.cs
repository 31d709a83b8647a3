using System.Linq;
using Solrovan.Plugins;
using ValueXPlayer.Plugins;
using ValueXPlayer.Plugins.ViewModel;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The FactoryFarm kernel plug-in with the Value X-Player factory in its point, reached over the
    /// event bus as the X-Player window reaches it.
    /// </summary>
    public class FactoryFarmTests
    {
        [Fact]
        public void X_player_factory_creates_a_player_asked_for_over_the_event_bus_and_lists_it()
        {
            var farm = BehindTheCheck.Kernel<FactoryFarm>();
            // The factory is an extender in the set that the farm created for its point.
            BehindTheCheck.Extender<ValueXPlayerPlugin>((ExtensionPointInstance)ValueClientsTests.Field(farm, "Extenders"));
            var factory = new RemoteFactoryAdv<ValueXPlayerConfiguration, ValueXPlayerState, string, string>();
            factory.SetKnownTypes(new[] { typeof(Solrovan.Events.EvtAddress) });
            factory.FactoryId = Constants.FactoryUID;
            var player = new ValueXPlayerConfiguration(new Solrovan.Events.EvtAddress(null, "SJMEMC"), "Main", new Solrovan.Events.EvtAddress(null, "ValueServer"), "XPlayer1");

            Assert.Equal(player.UID, factory.CreateObject(player));

            Assert.Contains(player.UID, factory.GetObjectIds());
            Assert.Equal("XPlayer1", factory.GetSettings(player.UID).RecieverVariable);
            Assert.True(factory.DeleteObject(player.UID));
            Assert.DoesNotContain(player.UID, factory.GetObjectIds());
        }
    }
}
