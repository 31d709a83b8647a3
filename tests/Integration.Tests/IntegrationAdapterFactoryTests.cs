using System;
using System.Linq;
using Contracts;
using DBApi;
using IntegrationAdapter;
using Moq;
using TORBEVIA.Core;
using TORBEVIA.Core.Settings;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// The integration service (143) and the adapter factory of 032 as the service creates adapters: with the service
    /// process's exports (debug log, types factory, media system, licence manager, whose stand-in refuses every licence).
    /// </summary>
    public class IntegrationAdapterFactoryTests
    {
        private static IIntegrationAdapter Create(AppComposerExports exports, string adapter_name, string uid = "source-1")
        {
            var source = new intgr_DataSources { UID = uid, AdapterName = adapter_name, ConnectionString = "http://127.0.0.1:1/" };
            return IntegrationAdapterFactory.CreateAdapter(source, new PropertyLayoutHelperBase(), exports.TypesFactory, exports.DebugLog,
                new Mock<IMdbProvider>().Object, new MediaBlockTemplates(null, exports.TypesFactory), exports.MediaSystem, exports.Licence);
        }

        [Fact]
        public void Factory_makes_the_test_adapter_whose_stations_the_service_lists_and_publishes_the_first_one()
        {
            using (var exports = new AppComposerExports())
            {
                var adapter = Create(exports, IntegrationAdapterFactory.TEST_ADAPTER);
                var second = Create(exports, IntegrationAdapterFactory.TEST_ADAPTER, "source-2");

                Assert.IsType<TestAdapter>(adapter);
                Assert.Same(adapter, TestAdapter.Instance);
                Assert.NotSame(second, TestAdapter.Instance);
                Assert.Equal(new[] { "TestRadio1", "TestRadio2", "TestRadio3" }, adapter.GetAvailableStations().Select(s => s.UID));
            }
        }

        [Fact]
        public void Licensed_adapters_are_refused_without_a_licence_and_the_service_offers_none()
        {
            using (var exports = new AppComposerExports())
            using (var service = new IntegrationService.IntegrationService(exports.DebugLog.GetStream("IntegrationService"), exports.Settings,
                exports.Get<IMediaScheduleManager>(), exports.TypesFactory, new Mock<IMdbProvider>().Object, exports.MediaSystem, exports.Licence))
            {
                Assert.Null(Create(exports, IntegrationAdapterFactory.MUSIC_MASTER_ADAPTER));
                Assert.Null(Create(exports, IntegrationAdapterFactory.GS_ADAPTER));
                Assert.Null(Create(exports, IntegrationAdapterFactory.MDB_ADAPTER));
                Assert.Empty(service.GetAdapters());
            }
        }

        [Fact]
        public void Unknown_adapter_names_and_sources_without_uid_are_errors()
        {
            using (var exports = new AppComposerExports())
            {
                var unknown = Assert.Throws<Exception>(() => Create(exports, "NoSuchAdapter"));
                Assert.Contains("NoSuchAdapter", unknown.Message);
                Assert.Throws<ArgumentNullException>(() => Create(exports, IntegrationAdapterFactory.TEST_ADAPTER, ""));
            }
        }
    }
}
