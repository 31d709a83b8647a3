using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TORBEVIA.Core;
using TORBEVIA.ExpressionFilter;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using LinqKit;
using TORBEVIA.LogView.Models;
using TORBEVIA.LogView.ViewModels;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// 134's log view: log files written in the debug log's own record format, read by its parser and filtered as a
    /// tab filters them. The parser reads the records' dates in the culture of the program's users (day-month-year).
    /// </summary>
    public class LogViewTests
    {
        private static byte[] SampleLog(params string[] streamsAndBodies)
        {
            var text = new StringBuilder("TORBEVIA.App log\r\n");
            for (var i = 0; i < streamsAndBodies.Length; i += 2)
                text.Append(new DebugLogItem(streamsAndBodies[i], LogLevelEnum.Info, "Theme", streamsAndBodies[i + 1]) + "\r\n");
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        /// <summary> Runs the action in the culture the sample logs are written in; tasks it starts take that culture. </summary>
        private static void InLogCulture(Action action)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static List<LogItem> Parse(byte[] log, int split)
        {
            var parser = new LogParser(Encoding.UTF8);
            List<LogItem> items = null;
            InLogCulture(() =>
            {
                var first = parser.PushByteArray(log.Take(split).ToArray(), split) ?? new List<LogItem>();
                var rest = parser.PushByteArray(log.Skip(split).ToArray(), log.Length - split);
                items = first.Concat(rest).ToList();
            });
            Assert.Equal("TORBEVIA.App log", parser.MetaData);
            return items;
        }

        [Fact]
        public void LogParser_SplitsALogIntoRecords_AndTheTabFilterKeepsTheMatchingOnes()
        {
            var log = SampleLog("LogViewDisk", "disk full", "LogViewNet", "link up", "LogViewDisk", "disk checked");
            var text = Encoding.UTF8.GetString(log);
            // The second chunk begins inside the " @ " separator of the second record.
            var items = Parse(log, text.IndexOf(" @ ", text.IndexOf("link up") - 20, StringComparison.Ordinal) + 1);

            Assert.Equal(new[] { "disk full", "link up", "disk checked" }, items.Select(i => i.Theme));
            Assert.Equal("LogViewNet", items[1].MainEventString);
            Assert.Equal("Theme", items[1].SubEventString);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, items[0].ThreadID);
            Assert.Equal(DateTime.Today, items[0].DateTime.Date);

            // The tab's filter tree, as its Execute command turns it into one predicate.
            var root = new LogFilterNodeItem();
            root.Items.Add(new LogFilterNodeItem(new TextFilterViewModel<LogItem>(new TextFilterBase<LogItem>("Theme")) { StringValue = "disk" }, "Theme"));
            var filter = root.GetExpression(root).Expand().Compile();
            Assert.Equal(new[] { "disk full", "disk checked" }, items.Where(filter).Select(i => i.Theme));

            var file = new LogFileInfo(Path.Combine("logs", "App_2024-12-13__10_15_30.txt"));
            Assert.Equal("App_2024-12-13__10_15_30", file.FileName);
            Assert.Equal("app", file.AppName);
            Assert.Equal(new DateTime(2024, 12, 13, 10, 15, 30), file.DateTime);
        }

        [Fact]
        public void EventsFilter_KeepsTheRecordsOfTheTickedEventSources()
        {
            var items = Parse(SampleLog("LogViewTicked", "one", "LogViewOther", "two", "LogViewTicked", "three"), 40);
            var filter = new EventsFilter();

            Assert.Null(filter.QueryExpression);
            filter.Events.Single(e => e.Name == "LogViewTicked").IsChecked = true;
            var kept = items.Where(filter.QueryExpression.Compile()).Select(i => i.Theme);

            Assert.Equal(new[] { "one", "three" }, kept);
            Assert.Equal("LogViewTicked.*; ", filter.EventsView);
            filter.Dispose();
        }

        [Fact]
        public void EventsFilter_OfAPartlyTickedSource_KeepsTheRecordsOfItsTickedSubEventsOnly()
        {
            var text = new StringBuilder("TORBEVIA.App log\r\n");
            var records = new[] { "Read", "read one", "Write", "written", "Read", "read two" };
            for (var i = 0; i < records.Length; i += 2)
                text.Append(new DebugLogItem("LogViewPartly", LogLevelEnum.Info, records[i], records[i + 1]) + "\r\n");
            var items = Parse(Encoding.UTF8.GetBytes(text.ToString()), 40);
            var filter = new EventsFilter();

            var source = filter.Events.Single(e => e.Name == "LogViewPartly");
            source.IsChecked = null;
            source.Children.Single(e => e.Name == "Write").IsChecked = true;
            var kept = items.Where(filter.QueryExpression.Compile()).Select(i => i.Theme);

            Assert.Equal(new[] { "written" }, kept);
            Assert.Equal("LogViewPartly.[Write; ]; ", filter.EventsView);
            filter.Dispose();
        }

        [Fact]
        public void LogReaderService_ReadOfATabAskedWhileAnotherIsRead_IsLeftToTheRunningTask()
        {
            var folder = Path.Combine(Path.GetTempPath(), "LogViewReader" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var first = Tab(Path.Combine(folder, "App_2024-12-13__10_15_30.txt"));
            var second = Tab(Path.Combine(folder, "App_2024-12-13__11_15_30.txt"));
            File.WriteAllBytes(first.FileInfo.FullPath, SampleLog("LogViewDisk", "disk full"));
            File.WriteAllBytes(second.FileInfo.FullPath, SampleLog("LogViewNet", "link up"));
            var scheduler = new CountingScheduler();
            LogReaderService service = null;
            using (var secondRead = new ManualResetEventSlim())
            {
                // The second tab is asked for while the reading task still hands over the first one's records.
                service = new LogReaderService(packet =>
                {
                    if (packet.Target == first) service.ReadFiles(second);
                    else secondRead.Set();
                });
                InLogCulture(() => Task.Factory.StartNew(() => service.ReadFiles(first), CancellationToken.None, TaskCreationOptions.None, scheduler));

                Assert.True(secondRead.Wait(TimeSpan.FromSeconds(30)));
                // The task that asked for the first tab, and the one reading task for both tabs.
                Assert.Equal(2, scheduler.Queued);
            }
            service.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogReaderService_PartOfARecordReadWithoutEndingAny_IsNotPassedToTheParserAgain()
        {
            var folder = Path.Combine(Path.GetTempPath(), "LogViewReader" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var tab = Tab(Path.Combine(folder, "App_2024-12-13__10_15_30.txt"));
            var other = Tab(Path.Combine(folder, "App_2024-12-13__11_15_30.txt"));
            File.WriteAllBytes(other.FileInfo.FullPath, SampleLog("LogViewNet", "link up"));
            var log = SampleLog("LogViewDisk", "disk full", "LogViewDisk", "disk checked twice over");
            var cut = Encoding.UTF8.GetString(log).IndexOf("checked", StringComparison.Ordinal);
            var packets = new System.Collections.Concurrent.BlockingCollection<LogItemDataPacket>();
            var service = new LogReaderService(packets.Add);
            Func<TabItemViewModel[], string[]> read = tabs =>
            {
                InLogCulture(() => { foreach (var t in tabs) service.ReadFiles(t); });
                LogItemDataPacket packet;
                Assert.True(packets.TryTake(out packet, TimeSpan.FromSeconds(30)));
                return packet.ScrData.Select(i => i.Theme).ToArray();
            };

            File.WriteAllBytes(tab.FileInfo.FullPath, log.Take(cut).ToArray());
            Assert.Equal(new[] { "disk full" }, read(new[] { tab }));
            // The middle part gives no record; the other tab, read after it, tells when that read is over.
            File.AppendAllText(tab.FileInfo.FullPath, "checked");
            Assert.Equal(new[] { "link up" }, read(new[] { tab, other }));
            File.AppendAllText(tab.FileInfo.FullPath, Encoding.UTF8.GetString(log.Skip(cut + 7).ToArray()));
            Assert.Equal(new[] { "disk checked twice over" }, read(new[] { tab }));
            service.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogReaderService_TabWhoseFileIsGone_DoesNotStopTheTabsQueuedAfterIt()
        {
            var folder = Path.Combine(Path.GetTempPath(), "LogViewReader" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var first = Tab(Path.Combine(folder, "App_2024-12-13__10_15_30.txt"));
            var gone = Tab(Path.Combine(folder, "App_2024-12-13__11_15_30.txt"));
            var second = Tab(Path.Combine(folder, "App_2024-12-13__12_15_30.txt"));
            File.WriteAllBytes(first.FileInfo.FullPath, SampleLog("LogViewDisk", "disk full"));
            File.WriteAllBytes(second.FileInfo.FullPath, SampleLog("LogViewNet", "link up"));
            LogReaderService service = null;
            using (var secondRead = new ManualResetEventSlim())
            {
                // Both are asked for while the reading task hands over the first tab's records, so both wait in its queue.
                service = new LogReaderService(packet =>
                {
                    if (packet.Target == first) { service.ReadFiles(gone); service.ReadFiles(second); }
                    else if (packet.Target == second) secondRead.Set();
                });
                InLogCulture(() => service.ReadFiles(first));

                Assert.True(secondRead.Wait(TimeSpan.FromSeconds(30)));
            }
            service.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogReaderService_ParserReleasedWhileItsTabIsRead_IsEndedOnceTheReadIsOver()
        {
            var folder = Path.Combine(Path.GetTempPath(), "LogViewReader" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var tab = Tab(Path.Combine(folder, "App_2024-12-13__10_15_30.txt"));
            // A log of several of the reader's 32 KB reads.
            File.WriteAllBytes(tab.FileInfo.FullPath, SampleLog(Enumerable.Range(0, 1000).SelectMany(i => new[] { "LogViewDisk", "disk check " + i }).ToArray()));
            var packets = new System.Collections.Concurrent.BlockingCollection<LogItemDataPacket>();
            var service = new LogReaderService(packets.Add);
            Thread release = null;
            tab.FileInfo.PropertyChanged += (sender, e) =>
            {
                // After the first read of the file, the tab's parser is released on another thread, which waits or is done.
                if (release != null || e.PropertyName != "StreamPostion") return;
                release = new Thread(() => service.ReleaseParser(tab));
                release.Start();
                var deadline = DateTime.Now.AddSeconds(30);
                while ((release.ThreadState & (ThreadState.Stopped | ThreadState.WaitSleepJoin)) == 0 && DateTime.Now < deadline)
                    Thread.Sleep(10);
            };
            InLogCulture(() => service.ReadFiles(tab));

            LogItemDataPacket packet;
            Assert.True(packets.TryTake(out packet, TimeSpan.FromSeconds(30)));
            Assert.Equal(1000, packet.ScrData.Count);
            Assert.True(release.Join(TimeSpan.FromSeconds(30)));
            service.Dispose();
            Directory.Delete(folder, true);
        }

        private static TabItemViewModel Tab(string path)
        {
            // The tab's constructor builds its WPF filter view, which Mono does not load; the reader uses only its file and filter.
            var tab = (TabItemViewModel)FormatterServices.GetUninitializedObject(typeof(TabItemViewModel));
            typeof(TabItemViewModel).GetField("FileInfo").SetValue(tab, new LogFileInfo(path));
            return tab;
        }

        private sealed class CountingScheduler : TaskScheduler
        {
            public int Queued;

            protected override void QueueTask(Task task)
            {
                Interlocked.Increment(ref Queued);
                ThreadPool.QueueUserWorkItem(_ => TryExecuteTask(task));
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return false; }

            protected override IEnumerable<Task> GetScheduledTasks() { return new Task[0]; }
        }
    }
}
