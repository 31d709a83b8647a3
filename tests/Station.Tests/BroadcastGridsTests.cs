using System;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Converters;
using BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.FastManagers;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;
using D23API.Broadcasts.Managers;
using Solrovan.Plugins;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The broadcast grids (005, 076): the programme data that the station's composition hands to its
    /// users (095's media planner), and the data layer's models, one instance per record.
    /// </summary>
    public class BroadcastGridsTests
    {
        public BroadcastGridsTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        [Fact]
        public void Station_composition_hands_out_the_broadcast_data_manager()
        {
            var manager = (IBroadcastDataManager)PluginManager.CompositeImport(typeof(IBroadcastDataManager));

            Assert.IsType<BroadcastDataManagerProxy>(manager);
            Assert.Same(manager, PluginManager.CompositeImport(typeof(IBroadcastDataManager)));
        }

        [Fact]
        public void Data_layer_gives_one_model_per_programme_record_and_updates_it_from_the_newer_row()
        {
            var cache = new GenericModelCache();
            var row = new BROADCASTS { id = 7, name = "Morning show", color_rgb = 0xFF8800, duration = TimeSpan.FromHours(2) };
            Broadcast first = row.ToModel(cache);
            row.name = "Breakfast show";

            Broadcast second = row.ToModel(cache);
            BroadcastTemplatePosition template = new BROADCAST_TEMPLATES { id = 3, broadcasts_id = 7, BROADCASTS = row, start_time = TimeSpan.FromHours(6), week_day = 1 }.ToModel(cache);

            Assert.Same(first, second);
            Assert.Equal("Breakfast show", first.Name);
            Assert.Same(first, template.Broadcast);
            Assert.Equal(TimeSpan.FromHours(6), template.TimeStart);
            Broadcast cached;
            Assert.True(cache.TryGetModel(typeof(Broadcast), 7, out cached));
            Assert.Same(first, cache.AddOrGet(new Broadcast { Id = 7 }));
        }

        [Fact]
        public void Template_read_again_without_its_programme_keeps_the_programme_it_had()
        {
            var cache = new GenericModelCache();
            var row = new BROADCASTS { id = 8, name = "News", color_rgb = 0x0088FF, duration = TimeSpan.FromMinutes(30) };
            BroadcastTemplatePosition template = new BROADCAST_TEMPLATES { id = 4, broadcasts_id = 8, BROADCASTS = row, start_time = TimeSpan.FromHours(9) }.ToModel(cache);

            new BROADCAST_TEMPLATES { id = 4, broadcasts_id = 8, start_time = TimeSpan.FromHours(10) }.ToModel(cache);

            Assert.Equal(TimeSpan.FromHours(10), template.TimeStart);
            Assert.Equal("News", template.Broadcast?.Name);
        }
    }
}
