using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using RemoteIssueCreator.DjinDataProvider;
using RemoteIssueCreator.IssueManager;
using RemoteIssueCreator.ObjectModel;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The issue reporter (025): its client of the ticket service against the ticket service
    /// stand-in on this machine, and the station files it attaches.
    /// </summary>
    public class IssueReporterTests
    {
        static string FreeAddress()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void Issue_reporter_signs_in_writes_an_issue_with_an_archive_of_station_files_and_lists_it()
        {
            string address = FreeAddress();
            using (var server = new TicketServer.TicketServer(address, new Dictionary<string, string> { { "engineer", "on-air" } }))
            {
                var manager = new RemoteIssueManager();
                manager.Initialize(address);
                bool accepted;
                Assert.True(manager.TryCheckAuthentication(new Authentication { Login = "engineer", Password = "wrong" }, out accepted));
                Assert.False(accepted);
                Assert.False(manager.Logged);
                Assert.True(manager.TryCheckAuthentication(new Authentication { Login = "engineer", Password = "on-air" }, out accepted));
                Assert.True(accepted && manager.Logged);

                string log = Path.Combine(PluginJobsTests.TempFolder(), "station.log");
                File.WriteAllText(log, "DL_ERROR @ MAIN @ Player @ underrun");
                var logs = new AttachmentInfo("Debug logs", "Logs.zip", new Dictionary<string, string> { { "station.log", log } });
                logs.FilePath = DjinDataProvider.CreateArchiveFromMap(logs.FileName, logs.ArchiveContent, false);
                Assert.True(manager.TryWriteNewIssue(new IssueMessage { Title = "Player stops", Body = "At 07:00", AttachedFiles = { logs } }));

                IssueInfo listed = manager.GetActiveIssues().Single();
                Assert.Equal("Player stops", listed.Title);
                Assert.True(manager.TryWriteNewIssue(new IssueMessage { Id = listed.Id, Body = "Again at 08:00" }));
                TicketServer.Issue written = server.Issues.Single();
                Assert.Equal(new[] { "Logs.zip" }, written.Attachments);
                Assert.Equal(new[] { "Again at 08:00" }, written.Notes);
                using (var zip = System.IO.Compression.ZipFile.OpenRead(logs.FilePath))
                    Assert.Equal("station.log", zip.Entries.Single().FullName);
            }
        }

        [Fact]
        public void Issue_reporter_reports_a_ticket_service_that_cannot_be_reached()
        {
            var manager = new RemoteIssueManager();
            manager.Initialize(FreeAddress());
            bool accepted;

            Assert.False(manager.TryCheckAuthentication(new Authentication { Login = "engineer", Password = "on-air" }, out accepted));
            Assert.False(manager.TryWriteNewIssue(new IssueMessage { Title = "x", Body = "y" }));
        }
    }
}
