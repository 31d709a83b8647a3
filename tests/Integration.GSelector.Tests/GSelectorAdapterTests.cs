using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Contracts;
using DBApi;
using GSelectorServer;
using IntegrationAdapter;
using Moq;
using TORBEVIA.Core.Settings;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using Xunit;

[assembly: TestFramework("Integration.Tests.FreePortSettings", "Integration.GSelector.Tests")]

namespace Integration.Tests
{
    /// <summary>
    /// The GSelector adapter of 032, made as the factory makes it once the licence allows it, against the stand-in of the
    /// GSelector web service at the address of the setting GSelector; the data source's "?db=" names the database. The
    /// service process's exports are composed once, before the first SOAP call (which swaps Mono's configuration system).
    /// </summary>
    public class GSelectorAdapterTests : IClassFixture<AppComposerExports>
    {
        private readonly AppComposerExports _exports;

        public GSelectorAdapterTests(AppComposerExports exports)
        {
            _exports = exports;
        }

        private static readonly string Url = ConfigurationManager.AppSettings["GSelector"];

        private static GSelectorServer.GSelectorServer StartServer()
        {
            var station = new GSStation { Id = 1, Name = "FM One" };
            station.SongCategories["Currents"] = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("A", "Power"), new KeyValuePair<string, string>("B", "Medium") };
            station.LinkCategories["Imaging"] = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("J", "Jingles") };
            return new GSelectorServer.GSelectorServer(new Uri(Url).GetLeftPart(UriPartial.Authority) + "/", new List<GSDatabase>
            {
                new GSDatabase { Name = "Archive", Stations = { new GSStation { Id = 9, Name = "Old FM" } } },
                new GSDatabase { Name = "Music", Stations = { station } },
            });
        }

        private GSelectorAdapter Adapter(string query)
        {
            var source = new intgr_DataSources { UID = "gs", AdapterName = IntegrationAdapterFactory.GS_ADAPTER, ConnectionString = Url + query };
            return new GSelectorAdapter(_exports.DebugLog, new Mock<IMdbProvider>().Object, _exports.TypesFactory, new PropertyLayoutHelperBase(), source,
                _exports.MediaSystem, new MediaBlockTemplates(Path.GetTempPath(), _exports.TypesFactory));
        }

        [Fact]
        public void Adapter_connects_to_the_named_database_and_reads_its_stations_and_categories()
        {
            using (StartServer())
            {
                var adapter = Adapter("?db=Music");

                var station = adapter.GetAvailableStations().Single();
                Assert.Equal("1", station.UID);
                Assert.Equal("FM One", station.Title);
                Assert.Equal(new Dictionary<string, string> { { "A", "Power" }, { "B", "Medium" } }, adapter.GetCategoriesWithType("1", "0"));
                Assert.Equal(new[] { "A", "B", "J" }, adapter.GetCategoriesWithType("1", null).Keys.OrderBy(k => k));
            }
        }

        [Fact]
        public void Unknown_databases_and_stations_and_other_arguments_are_refused()
        {
            using (StartServer())
            {
                Assert.Equal("Database not found", Assert.ThrowsAny<Exception>(() => Adapter("?db=Nope")).Message);
                Assert.Equal("Bad URL", Assert.ThrowsAny<Exception>(() => Adapter("?database=Music")).Message);
                Assert.Empty(Adapter("?db=Music").GetCategoriesWithType("5", "0"));
            }
        }
    }
}
