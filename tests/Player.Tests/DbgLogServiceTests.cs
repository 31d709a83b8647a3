using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using D3Services.Services.DbgLogService;
using TORBEVIA.Core;
using Xunit;

namespace Player.Tests
{
    /// <summary> 113's debug-log service as its host control makes it, over the log files that the program's debug log writes. </summary>
    [Collection("PlayerProgram")]
    public class DbgLogServiceTests
    {
        private readonly PlayerProgram _program;

        public DbgLogServiceTests(PlayerProgram program)
        {
            _program = program;
        }

        /// <summary>
        /// The program's log files of today, in a folder that the filter finds: it upper-cases the path it is given
        /// (on Windows the case of a path does not matter), so the folder is named in capitals, relative to the
        /// working directory.
        /// </summary>
        private string LogFolderWith(string stream_id, int records)
        {
            var stream = _program.DebugLog.GetStream(stream_id);
            for (int i = 1; i <= records; i++)
                stream.Write(LogLevelEnum.Info, "record " + i, "Probe");
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBG_LOG");
            var pattern = string.Format("*_{0:yyyy-MM-dd}_*.txt", DateTime.Now);
            var last = string.Format(" @ {0} @ Probe @ record {1} @ ", stream_id, records);
            var deadline = DateTime.Now.AddSeconds(15);
            string written;
            // This process's log file: the newest that holds the last record (earlier runs of the tests wrote theirs too).
            while ((written = Directory.GetFiles(logs, pattern).Where(f => Read(f).Contains(last))
                       .OrderByDescending(f => File.GetLastWriteTimeUtc(f)).FirstOrDefault()) == null && DateTime.Now < deadline)
                Thread.Sleep(50);
            Assert.NotNull(written);
            var folder = "DBGLOG_" + stream_id.ToUpperInvariant();
            var full = Path.Combine(Environment.CurrentDirectory, folder);
            if (Directory.Exists(full))
                Directory.Delete(full, true);
            Directory.CreateDirectory(full);
            File.WriteAllText(Path.Combine(full, Path.GetFileName(written)), Read(written));
            return folder;
        }

        private static string Read(string file)
        {
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static string[] Records(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        [Fact]
        public void DbgLogService_GivesTheRecordsOfTheAskedStream_PageByPage()
        {
            var folder = LogFolderWith("FilterProbe", 3);
            var service = new DbgLogService(_program.DebugLog);
            Assert.Contains("FilterProbe", service.GetDebugLogStreams());

            var filter = new DbgLogFilterData { LogStreamId = "FilterProbe", ViewDate = DateTime.Today, SortOrder = DbgLogSortOrder.ASC, LogItemsForRequest = 2 };
            var page = Records(service.GetLogStream(new DbgLogSimpleFilter(folder, filter)));
            Assert.Equal(2, page.Length);
            Assert.All(page, r => Assert.Contains(" @ FilterProbe @ Probe @ ", r));
            Assert.Contains("record 1 @", page[0]);
            Assert.Contains("record 2 @", page[1]);

            filter.LogItemsOffset = 2;
            Assert.Contains("record 3 @", Records(service.GetLogStream(new DbgLogSimpleFilter(folder, filter))).Single());
        }

        [Fact]
        public void DbgLogService_InDescendingOrder_GivesTheLatestRecordsFirst()
        {
            var folder = LogFolderWith("OrderProbe", 3);
            var service = new DbgLogService(_program.DebugLog);

            var filter = new DbgLogFilterData { LogStreamId = "OrderProbe", ViewDate = DateTime.Today, SortOrder = DbgLogSortOrder.DESC, LogItemsForRequest = 2 };
            var page = Records(service.GetLogStream(new DbgLogSimpleFilter(folder, filter)));

            Assert.Equal(2, page.Length);
            Assert.Contains("record 3 @", page[0]);
            Assert.Contains("record 2 @", page[1]);
        }

        [Fact]
        public void DbgLogService_OfAFolderThatIsNotThere_GivesAnEmptyStream()
        {
            var filter = new DbgLogFilterData { ViewDate = DateTime.Today, LogItemsForRequest = 10 };
            var service = new DbgLogService(_program.DebugLog);
            Assert.Empty(Records(service.GetLogStream(new DbgLogSimpleFilter("NO_SUCH_LOG_FOLDER", filter))));
        }
    }
}
