using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Contracts;
using DBApi;
using IntegrationAdapter;
using Moq;
using MusicMasterServer;
using TORBEVIA.Core.Settings;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.Extensions;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// The MusicMaster adapter of 032, made as the factory makes it once the licence allows it, against the stand-in of
    /// the MusicMaster Nexus server at the address of the setting MusicMaster; the service hands it the station's field
    /// mappings before it asks for a schedule.
    /// </summary>
    public class MusicMasterAdapterTests
    {
        private static readonly string Url = ConfigurationManager.AppSettings["MusicMaster"];
        private static readonly DateTime Hour10 = new DateTime(2026, 12, 14, 10, 0, 0);

        private static MusicMasterServer.MusicMasterServer StartServer()
        {
            return new MusicMasterServer.MusicMasterServer(Url, new Dictionary<string, List<ScheduledElement>>
            {
                {
                    "FM1", new List<ScheduledElement>
                    {
                        new ScheduledElement { HistoryId = "1001", SongId = "17", Title = "Morning Song", AirTime = Hour10, RunTime = TimeSpan.FromSeconds(210) },
                        new ScheduledElement { HistoryId = "1002", SongId = "23", Title = "Second Song", AirTime = Hour10.AddSeconds(210), RunTime = TimeSpan.FromSeconds(240),
                            SongFields = { { "MDB_ID", "A-230" } } },
                        new ScheduledElement { HistoryId = "1003", SongId = "17", Title = "Morning Song", AirTime = Hour10.AddHours(1), RunTime = TimeSpan.FromSeconds(210) },
                        new ScheduledElement { HistoryId = "1004", SongId = "31", Title = "Late Song", AirTime = Hour10.AddHours(5), RunTime = TimeSpan.FromSeconds(180) },
                    }
                }
            });
        }

        private static MusicMasterAdapter Adapter(AppComposerExports exports)
        {
            var source = new intgr_DataSources { UID = "mm", AdapterName = IntegrationAdapterFactory.MUSIC_MASTER_ADAPTER, ConnectionString = Url };
            var templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PATTERN");
            Directory.CreateDirectory(templates);
            return new MusicMasterAdapter(source, new PropertyLayoutHelperBase(), exports.TypesFactory, exports.DebugLog,
                new Mock<IMdbProvider>().Object, new MediaBlockTemplates(templates, exports.TypesFactory));
        }

        [Fact]
        public void Adapter_fetches_the_schedule_of_a_station_and_makes_an_hour_block_of_its_elements()
        {
            using (var exports = new AppComposerExports())
            using (StartServer())
            {
                var adapter = Adapter(exports);
                adapter.SetFieldMapping("FM1", new[] { new intgr_FieldMapping { ExternalFieldId = "MDB_ID", SolrovanFieldId = "Identity", SyncToExternal = true } });

                var schedule = adapter.GetSchedule("FM1", Hour10, Hour10.AddHours(2), ".fm1");

                Assert.Equal(new[] { "FM1" }, adapter.GetAvailableStations().Select(s => s.UID));
                Assert.Equal(new[] { Hour10, Hour10.AddHours(1) }, schedule.Blocks.Select(b => b.StartTime));
                var first = schedule.Blocks.First().ScheduleItems;
                Assert.Equal(new[] { "17.fm1", "A-230" }, first.Select(i => i.MediaItem.MediaInfo.ID_Number));
                Assert.Equal(new[] { "1001", "1002" }, first.Select(i => i.GetStringByXpath(IntegrationAdapterFactory.SCHEDULE_POSITION_NAME_PATH)));
                Assert.Equal(new[] { "Morning Song", "Second Song" }, first.Select(i => i.MediaItem.Description.Title));
                Assert.Equal((int)PartitionEnum.MT_MUSIC, first[0].DataBaseItem.PartitionType);
            }
        }

        [Fact]
        public void Played_elements_are_reported_to_the_server_and_errors_of_the_server_are_thrown()
        {
            using (var exports = new AppComposerExports())
            using (var server = StartServer())
            {
                var adapter = Adapter(exports);
                adapter.SetFieldMapping("FM9", new intgr_FieldMapping[0]);

                adapter.ReconcileItem("FM1", "1002", Hour10.AddMinutes(4), TimeSpan.FromSeconds(240));

                Assert.Equal(Hour10.AddMinutes(4), server.Schedules["FM1"].Single(e => e.HistoryId == "1002").PlayedAt);
                Assert.ThrowsAny<Exception>(() => adapter.GetSchedule("FM9", Hour10, Hour10.AddHours(1), null));
                Assert.ThrowsAny<Exception>(() => adapter.ReconcileItem("FM1", "9999", Hour10, TimeSpan.Zero));
            }
        }
    }
}
