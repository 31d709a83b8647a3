using System;
using System.Linq;
using Contracts;
using DBApi;
using IntegrationAdapter;
using Moq;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types.Interfaces;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The integration adapters (032) as the integration service's factory creates them, with the service
    /// process's debug log. The media base adapter and the test adapter's item sync read the media database
    /// (SQL Server, not here): the provider here has no database service.
    /// </summary>
    public class IntegrationAdapterTests
    {
        [Fact]
        public void Test_adapter_lists_its_stations_and_partition_categories_and_keeps_the_airings_it_reconciles_for_the_play_history()
        {
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var source = new Mock<IDataSource>();
                source.SetupAllProperties();
                source.Object.UID = "test-source";
                source.Object.AdapterName = "TestAdapter";
                var adapter = new TestAdapter(source.Object, composer.Composer.Container.GetExportedValue<IDebugLog>(), new Mock<IMdbProvider>().Object);
                var aired = new DateTime(2024, 6, 3, 10, 0, 0);

                adapter.ReconcileItem("TestRadio1", "42", aired, TimeSpan.FromMilliseconds(1500));

                Assert.Equal(new[] { "TestRadio1", "TestRadio2", "TestRadio3" }, adapter.GetAvailableStations().Select(s => s.UID));
                Assert.Equal(new[] { "MusicExtensionCategory" }, adapter.GetCategoriesWithType("TestRadio1", "0").Keys);
                Assert.Equal(4, adapter.GetCategoriesWithType("TestRadio1", null).Count);
                Assert.Empty(adapter.GetCategoriesWithType("TestRadio1", "9"));
                var reconciled = adapter.ReconcileItems.Single();
                Assert.True(reconciled.Equals(new PH_PLAY_HISTORY { ph_id = 42, PlayTime = aired, PlaySize = 1500 }));
                Assert.False(reconciled.Equals(new PH_PLAY_HISTORY { ph_id = 42, PlayTime = aired, PlaySize = 1000 }));
            }
        }
    }
}
