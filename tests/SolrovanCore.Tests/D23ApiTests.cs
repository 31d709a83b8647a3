using System;
using System.Collections.Generic;
using System.Reflection;
using D23API;
using D23API.Broadcasts.Extensions;
using D23API.Broadcasts.Helpers;
using D23API.Broadcasts.Models;
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using Solrovan.Tests;
using Xunit;

namespace SolrovanCore.Tests
{
    public class ValueContainerTests
    {
        [Fact]
        public void VCToXmlSerializer_StoresValuesByPathInXml()
        {
            var root = new VCToXmlSerializer("Settings");
            root.SetValue("Player/Volume", 80);
            root.SetValue(@"Player\Name", null);

            Assert.Equal("80", root.GetValue(@"Player\Volume"));
            Assert.Equal("", root.GetValue("Player/Name"));
            Assert.Throws<Exception>(() => root.GetValue("Player/Missing"));

            var parsed = (IValueContainer)VCToXmlSerializer.Parse(root.ToString());
            Assert.Equal("80", parsed.GetValue("Player/Volume"));
        }

        [Fact]
        public void CopyContainer_CopiesNodesRecursivelyAndValues()
        {
            var from = new SolrovanEngine.ParamTree("from");
            from.SetValue("a", 1);
            from.CreateNode("child").CreateNode("grandchild").SetValue("b", "x");

            var to = new SolrovanEngine.ParamTree("to");
            ValueContainerHelper.CopyContainer(from, to);

            Assert.Equal(1, to.GetValue("a"));
            Assert.Equal("x", to.FindNode("child").FindNode("grandchild").GetValue("b"));
        }
    }

    public class PluginsTestRunnerTests
    {
        public class Plugin
        {
            public List<string> Calls = new List<string>();
            public bool FailDefault;

            [TestBegin] public void Begin() { Calls.Add("begin"); }
            [TestMethod(Default = true)] public void Default() { Calls.Add("default"); if (FailDefault) throw new InvalidOperationException("broken"); }
            [TestMethod] public void OnlyForced() { Calls.Add("forced"); }
            [TestEnd] public void End() { Calls.Add("end"); }
        }

        public class PluginWithoutDefaultTests
        {
            public List<string> Calls = new List<string>();
            [TestBegin] public void Begin() { Calls.Add("begin"); }
            [TestMethod] public void OnlyForced() { Calls.Add("forced"); }
        }

        [Fact]
        public void Test_RunsBeginDefaultTestsEndAndLogsSuccess()
        {
            var log = RecordingLog.Install();
            var plugin = new Plugin();

            PluginsTestRunner.Test(plugin);

            Assert.Equal(new[] { "begin", "default", "end" }, plugin.Calls);
            Assert.Single(log.Lines);
            Assert.StartsWith("DL_OK|MAIN|Self test ok|Default", log.Lines[0]);
        }

        [Fact]
        public void Test_ForcedRunsNonDefaultTests()
        {
            RecordingLog.Install();
            var plugin = new Plugin();

            PluginsTestRunner.Test(plugin, forced: true);

            Assert.Contains("forced", plugin.Calls);
            Assert.Equal("end", plugin.Calls[plugin.Calls.Count - 1]);
        }

        [Fact]
        public void Test_FailureIsLoggedRethrownAndSkipsEnd()
        {
            var log = RecordingLog.Install();
            var plugin = new Plugin { FailDefault = true };

            var ex = Assert.Throws<TargetInvocationException>(() => PluginsTestRunner.Test(plugin));

            Assert.IsType<InvalidOperationException>(ex.InnerException);
            Assert.DoesNotContain("end", plugin.Calls);
            Assert.StartsWith("DL_ERROR|MAIN|Self test fail|Default", log.Lines[0]);
        }

        [Fact]
        public void Test_WithoutSelectedTestsRunsNothing()
        {
            RecordingLog.Install();
            var plugin = new PluginWithoutDefaultTests();

            PluginsTestRunner.Test(plugin);

            Assert.Empty(plugin.Calls);
        }
    }

    public class BroadcastsTests
    {
        class Day : IDay
        {
            public int? WeekDay { get; set; }
            public int? MonthNum { get; set; }
            public int? MonthDay { get; set; }
            public int? Week { get; set; }
        }

        // 2024-03-08 is a Friday in the tenth ISO week and the second week of March.
        static readonly DateTime Friday = new DateTime(2024, 3, 8);

        [Fact]
        public void GetPriorityDay_PrefersCalendarDateThenWeekThenWeekday()
        {
            var any_day = new Day();
            var work_day = new Day { WeekDay = 8 };
            var friday = new Day { WeekDay = 5 };
            var second_week_friday = new Day { WeekDay = 5, Week = 2 };
            var this_date = new Day { MonthNum = 3, MonthDay = 8 };
            var other_date = new Day { MonthNum = 3, MonthDay = 9 };

            var days = new List<IDay> { any_day, work_day, friday, second_week_friday, other_date };
            Assert.Same(second_week_friday, DayHelpers.GetPriorityDay(days, Friday));

            days.Add(this_date);
            Assert.Same(this_date, DayHelpers.GetPriorityDay(days, Friday));

            days = new List<IDay> { any_day, work_day, other_date };
            Assert.Same(work_day, DayHelpers.GetPriorityDay(days, Friday));
            Assert.Same(any_day, DayHelpers.GetPriorityDay(days, Friday.AddDays(2)));
        }

        [Fact]
        public void GetPriorityDay_ReturnsNullWhenNoRuleMatches()
        {
            var days = new List<IDay> { new Day { WeekDay = 9 }, new Day { WeekDay = 5, Week = 3 }, new Day { MonthNum = 1, MonthDay = 1 } };

            Assert.Null(DayHelpers.GetPriorityDay(days, Friday));
            Assert.False(new Day { WeekDay = 9 }.CheckDayForDate(Friday));
            Assert.True(new Day { WeekDay = 5, Week = 10 }.CheckDayForDate(Friday));
        }

        [Fact]
        public void CheckDayForDate_MatchesACalendarDateRuleOnlyOnItsOwnDate()
        {
            Assert.True(new Day { MonthNum = 3, MonthDay = 8 }.CheckDayForDate(Friday));
            Assert.False(new Day { MonthNum = 3, MonthDay = 9 }.CheckDayForDate(Friday));
        }

        [Fact]
        public void WeekAndDayHelpers_NumberWeeksAndDaysIsoStyle()
        {
            WeekData week = WeekHelper.GetCurrentWeek(Friday);
            Assert.Equal(2, week.WeekOfMonth);
            Assert.Equal(10, week.WeekOfYear);
            Assert.True(week.IsEvenWeek);

            Assert.Equal(7, new DateTime(2024, 3, 10).GetDayOfWeek());
            Assert.False(new DateTime(2024, 3, 10).IsWorkDay());
            Assert.True(Friday.IsWorkDay());
        }
    }

    public class EventAndLogTests
    {
        [Fact]
        public void EvtAddress_ParsesHostAndModule()
        {
            RecordingLog.Install();

            var remote = new EvtAddress("/studio.player.main");
            Assert.Equal("studio", remote.Host);
            Assert.Equal("player.main", remote.Module);
            Assert.Equal("/studio.player.main", remote.Address);

            var local = new EvtAddress("player");
            Assert.True(local.IsLocal);
            Assert.Equal("player", local.ToString());

            var wrong = new EvtAddress("/nodot");
            Assert.False(wrong.IsValid);
            Assert.Null(wrong.Address);
        }

        [Fact]
        public void EvtAddress_HostRejectsSeparatorsWithAssert()
        {
            var log = RecordingLog.Install();
            var address = new EvtAddress("studio", "player");

            Assert.Throws<FentetorAssException>(() => address.Host = "a.b");

            Assert.Equal("studio", address.Host);
            Assert.Single(log.FailedAsserts);
        }

        [Fact]
        public void EventManager_ForwardsToImplementation()
        {
            var manager = LoopbackEventManager.Install();
            IEvent evt = EventManager.CreateFentetorEvent();

            Assert.True(EventManager.FireEvent(evt));
            Assert.Same(evt, manager.Fired[0]);
        }

        [Fact]
        public void AssertAndLog_LogsWholeExceptionChainAndFailsAssert()
        {
            var log = RecordingLog.Install();
            var inner = new InvalidOperationException("inner cause");

            FentetorException.AssertAndLog("outer", new Exception("wrapper", inner));

            string line = log.Lines[log.Lines.Count - 1];
            Assert.StartsWith("DL_ERROR|ERR_MSG|ASSERTION|outer\nwrapper", line);
            Assert.Contains("\n + + + \ninner cause", line);
            Assert.Single(log.FailedAsserts);
        }

        [Fact]
        public void LogDuration_LogsElapsedTimeOnlyPastTheLimit()
        {
            var log = RecordingLog.Install();

            using (DebugLog.LogDuration("DB", "query", "select", EVT_LOG_TYPE.DL_TEXT, TimeSpan.Zero)) { }
            using (DebugLog.LogDuration("DB", "query", "slow", EVT_LOG_TYPE.DL_TEXT, TimeSpan.FromHours(1))) { }

            Assert.Single(log.Lines);
            Assert.StartsWith("DL_TEXT|DB|query|duration:", log.Lines[0]);
            Assert.EndsWith("; select", log.Lines[0]);
        }

        [Fact]
        public void D2LogStream_FormatsOnlyWithArguments()
        {
            var log = new RecordingLog();
            var stream = new D2LogStream(log, "PLAYER");

            stream.Warning("load", "{0} of {1}", 1, 2);
            stream.Info("raw", "{not a format}");

            Assert.Equal("DL_WARN|PLAYER|load|1 of 2", log.Lines[0]);
            Assert.Equal("DL_TEXT|PLAYER|raw|{not a format}", log.Lines[1]);
        }
    }

    public class ServiceProviderTests
    {
        class Service : IDisposable
        {
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        class Factory : IServiceFactory
        {
            public int Calls;
            public object Construct(Type type)
            {
                Calls++;
                return type == typeof(Service) ? new Service() : null;
            }
        }

        [Fact]
        public void GetService_CachesOneInstancePerTypeAndDisposesThem()
        {
            var factory = new Factory();
            var provider = new ServiceProvider(factory);

            var service = (Service)provider.GetService(typeof(Service));
            Assert.Same(service, provider.GetService(typeof(Service)));
            Assert.Null(provider.GetService(typeof(string)));
            Assert.Null(provider.GetService(typeof(string)));
            Assert.Equal(3, factory.Calls);

            provider.Dispose();
            Assert.True(service.Disposed);
            Assert.Throws<ObjectDisposedException>(() => provider.GetService(typeof(Service)));
        }
    }
}
