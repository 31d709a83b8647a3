using System;
using System.Linq;
using D3API.Common.Debug;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Plugins;
using Solrovan.Sys;
using Xunit;

namespace Station.Tests
{
    public class EngineTests
    {
        public EngineTests()
        {
            Assert.NotNull(TestStation.Started);
        }

        static readonly DateTime SampleDay = new DateTime(2024, 6, 3, 12, 0, 0);

        [Fact]
        public void Schedule_manager_opens_a_schedule_of_the_sample_engine_file()
        {
            IScheduleFolder folder = ScheduleManager.GetScheduleFolders(false).Single(f => f.Name == "Main");
            using (ISchedule sch = folder.OpenSchedule(SampleDay))
            {
                var blocks = sch.Blocks.Cast<IScheduleBlock>().ToList();
                Assert.Equal(new[] { "Morning news", "Morning music", "Ads 7:00" }, blocks.Select(b => b.Name));
                Assert.Equal(new[] { "Station ID", "News intro" }, blocks[0].Elements.Cast<IMediaElem>().Select(e => e.Name));
            }
        }

        [Fact]
        public void Licences_are_refused_and_components_show_no_licence()
        {
            Assert.Equal(0, Configuration.CheckLicense("component:ScheduleHandler.BlockHandlerPlugin"));
            Assert.Equal(PlugStatus.NoLicense, PluginManager.FindComponentInfo(typeof(GCLog)).Status);
        }

        [Fact]
        public void A_block_edit_session_left_without_EndEdit_cancels_the_changes()
        {
            ISchedule sch = ScheduleManager.GetDefaultSchedule().OpenSchedule(SampleDay);
            IScheduleBlock block = sch.FindBlock(null, TimeSpan.Zero, BlockType.BLK_TYPE_MUS, null);
            using (BlockEditSession session = block.BeginEditSession(new FileEditInfo()))
            {
                Assert.True(session.IsEditInProgress);
                session.Editable.InsertElement(MdbEngine.MdbGetById(1), 0);
                Assert.Equal(2, block.Elements.Cast<object>().Count());
            }
            Assert.Equal(new[] { "Morning song" }, block.Elements.Cast<IMediaElem>().Select(e => e.Name));
        }
    }
}
