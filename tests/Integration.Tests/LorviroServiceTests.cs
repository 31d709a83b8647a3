using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using D3Services;
using D3Services.Services;
using Moq;
using TORBEVIA.LORVIRO.Base;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using Xunit;

[assembly: TestFramework("Integration.Tests.FreePortSettings", "Integration.Tests")]

namespace Integration.Tests
{
    /// <summary>
    /// The LORVIRO booking service (093) as its host control creates it behind the licence, with the service process's
    /// exports; the schedules' accounts log in to the LORVIRO server stand-in at the setting LORVIRO.ObbeVex. The media
    /// database (SQL Server, not here) is the test's: the LORVIRO category that the service looks its media folder up with.
    /// </summary>
    public class LorviroServiceTests
    {
        private static readonly string Url = ConfigurationManager.AppSettings["LORVIRO.ObbeVex"];

        private static LORVIROServer.LORVIROServer StartServer()
        {
            var server = new LORVIROServer.LORVIROServer(Url, new Dictionary<string, string> { { "station", "s-pw" } }, TimeSpan.FromMinutes(5));
            server.Start();
            return server;
        }

        private static LORVIROService Service(AppComposerExports exports, ConcurrentDictionary<string, LORVIROSettingItem> items)
        {
            var db = new Mock<IDBApi>();
            db.Setup(x => x.FindByName(It.IsAny<string>(), (int)BaseParameters.IdOwning.Yes)).Returns(new MediaAttributeValue { Id = 7 });
            return new LORVIROService(exports.DebugLog, db.Object, items, exports.Settings, exports.Get<IMediaScheduleManager>(),
                exports.TypesFactory, exports.MediaSystem);
        }

        private static LORVIROSettingItem Account(string password)
        {
            return new LORVIROSettingItem { Login = "station", Password = password, ScheduleKey = "FM1" };
        }

        [Fact]
        public void Service_adds_a_schedule_account_that_logs_in_to_the_server_and_reports_it_connected()
        {
            using (var exports = new AppComposerExports())
            using (StartServer())
            {
                var service = Service(exports, new ConcurrentDictionary<string, LORVIROSettingItem>());
                var added = service.ExecuteAction(ServiceAction.Add, "FM1", Account("s-pw"));

                Assert.True(added.IsSuccess);
                var data = service.GetData().Single();
                Assert.Equal(ObbeVexState.OK, data.State.State);
                Assert.True(data.State.IsLogin);
                Assert.Equal("station", service.GetSetting("FM1").Login);
                service.Dispose();
            }
        }

        [Fact]
        public void Refused_login_is_kept_as_error_a_second_account_for_a_schedule_is_refused_and_delete_removes_it()
        {
            using (var exports = new AppComposerExports())
            using (StartServer())
            {
                var service = Service(exports, new ConcurrentDictionary<string, LORVIROSettingItem>());
                service.ExecuteAction(ServiceAction.Add, "FM1", Account("wrong"));
                var again = service.ExecuteAction(ServiceAction.Add, "FM1", Account("s-pw"));

                Assert.Equal(ObbeVexState.Error, service.GetData().Single().State.State);
                Assert.False(again.IsSuccess);
                Assert.True(service.ExecuteAction(ServiceAction.Edit, "FM1", Account("s-pw")).IsSuccess);
                Assert.Equal(ObbeVexState.OK, service.GetData().Single().State.State);
                Assert.True(service.ExecuteAction(ServiceAction.Delete, "FM1", null).IsSuccess);
                Assert.Empty(service.GetSettings());
                Assert.False(service.ChangeServiceState("FM1", true).IsSuccess);
                service.Dispose();
            }
        }
    }
}
