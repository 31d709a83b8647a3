using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BPMIntegrationPlugin;
using BPMIntegrationPlugin.Models;
using Solrovan.Sys;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// 040's sync of the media planner with the CRM, against the CRM stand-in on this machine: the task's
    /// client logs in with the task's settings, takes the CRM's clients and sends it the planner's media plans.
    /// </summary>
    public class CrmSyncTests : IDisposable
    {
        /// <summary>The station's debug log, as far as the sync writes to it.</summary>
        private class Log : IDebugLog
        {
            public readonly List<string> Lines = new List<string>();
            public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type = EVT_LOG_TYPE.DL_NONE) { lock (Lines) Lines.Add(sub_id + ": " + data); }
            public void Assert(bool condition, string message1, string message2) { }
            public void EnableReleaseAssertion(bool enable) { }
            public void Register(string id, string user_name, bool enabled = false) { }
        }

        private readonly BPMOnlineServer.BPMOnlineServer crm;
        private readonly string url;
        private readonly Log log = new Log();

        public CrmSyncTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/";
            crm = new BPMOnlineServer.BPMOnlineServer(url, "Supervisor", "secret");
            crm.AddCovenantee("3f2504e0-4f89-11d3-9a0c-0305e82c3301", "Acme Radio Ads", 1, "Acme LLC");
            crm.Start();
        }

        public void Dispose()
        {
            crm.Dispose();
        }

        private BPMOnlineClient Client(string password)
        {
            var settings = new IntegrationSettings { ConnectionString = url, User = "Supervisor", Password = password };
            return new BPMOnlineClient(new D2LogStream(log, "BPMIntegrationPlugin"), settings);
        }

        [Fact]
        public void The_sync_logs_in_takes_the_crms_clients_and_sends_the_media_plans()
        {
            BPMOnlineClient client = Client("secret").Init().Result;

            List<ImportCovenantee> covenantees = client.GetCovenanties().Result;
            client.SendMediaplans(new List<ExportMediaPlan>
            {
                new ExportMediaPlan { MdbId = 42, Title = "Spring", CovenanteeId = Guid.Parse(covenantees[0].Id), Status = 3,
                    BeginDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 31), Spots = new List<ExportSpot>(), Discounts = new List<ExportDiscount>() }
            }).Wait();

            ImportCovenantee acme = Assert.Single(covenantees);
            Assert.Equal("Acme Radio Ads", acme.Name);
            Assert.Equal("Acme LLC", acme.LegalPersons.Single().Name);
            Assert.Equal("Spring", (string)crm.MediaPlans[42]["Title"]);
            Assert.Contains(log.Lines, l => l.Contains("Success auth"));
        }

        [Fact]
        public void A_wrong_password_stops_the_sync_at_the_login()
        {
            AggregateException failure = Assert.Throws<AggregateException>(() => Client("wrong").Init().Wait());
            Assert.Empty(crm.MediaPlans);
            Assert.DoesNotContain(log.Lines, l => l.Contains("Success auth"));
            Assert.NotNull(failure.InnerException);
        }
    }
}
