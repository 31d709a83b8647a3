using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using D23API.Fields;
using IntegrationContracts;
using Xunit;

namespace Services.Tests
{
    /// <summary> An integration service with one schedule whose "Artist" field takes its values from a list. </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class IntegrationTestService : ID2ScheduleIntegration
    {
        public int ValueQueries;

        public List<int> GetIntegratedSchedules() { return new List<int> { 7 }; }
        public List<byte[]> GetD2Schedule(int d2_schedule_id, DateTime from, DateTime to) { return new List<byte[]>(); }
        public byte[] GetVariants(int d2_schedule_id, string pos_id, DateTime time, int max_result, List<FieldOperation> filter) { return new byte[0]; }
        public void UpdateSchItem(int d2_schedule_id, string pos_id, string id_number, int partition) { }
        public string AddSchItem(int d2_schedule_id, string pos_id, bool before_or_after, string id_number, int partition) { return pos_id; }
        public void DelSchItem(int d2_schedule_id, string pos_id) { }

        public List<FieldDescription> GetAvailableFields(int d2_schedule_id, FieldPurposes purpose)
        {
            return new List<FieldDescription>
            {
                new FieldDescription { UID = "Artist", Title = "Artist", Options = FieldOptions.EnumerableValues },
                new FieldDescription { UID = "Title", Title = "Title" }
            };
        }

        public List<object> GetAvailableValues(int d2_schedule_id, FieldDescription field)
        {
            Interlocked.Increment(ref ValueQueries);
            return new List<object> { field.UID + " 1", field.UID + " 2" };
        }
    }

    public class IntegrationClientTests
    {
        [Fact]
        public void IntegrationClient_GivesListedFieldsTheirValues_AndCachesThemUntilReset()
        {
            var port = TestAddress.FreePort();
            var service = new IntegrationTestService();
            var host = new ServiceHost(service, new Uri(TestAddress.Url(port, "")));
            host.AddServiceEndpoint(typeof(ID2ScheduleIntegration), new NetTcpBinding(SecurityMode.None), "D3Services/IntegrationService");
            host.Open();
            var client = new D2ScheduleIntegrationClient(TestAddress.Host, port);
            try
            {
                Assert.Equal(new[] { 7 }, client.GetIntegratedSchedules());
                var fields = client.GetAvailableFields(7, FieldPurposes.ForChange);
                var artist = fields.Single(f => f.UID == "Artist");
                Assert.Null(fields.Single(f => f.UID == "Title").ValuesEnumerator);

                Assert.Equal(new object[] { "Artist 1", "Artist 2" }, artist.ValuesEnumerator(null));
                artist.ValuesEnumerator(null);
                Assert.Equal(1, service.ValueQueries);
                artist.ValueCacheReseter();
                artist.ValuesEnumerator(null);
                Assert.Equal(2, service.ValueQueries);
            }
            finally
            {
                client.Abort();
                host.Abort();
            }
        }
    }
}
