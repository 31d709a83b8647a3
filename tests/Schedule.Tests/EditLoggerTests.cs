using System;
using System.IO;
using EditLogger;
using TORBEVIA.Core;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.ScheduleManager.Editor;
using Xunit;

namespace Schedule.Tests
{
    public class EditLoggerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "EditLoggerTests_" + Guid.NewGuid().ToString("N"));
        private readonly DebugLog _log = new DebugLog();

        public EditLoggerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _log.Dispose();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void WriteLog_WritesTheOperationAndTheDiffOfTheEditToTheFile()
        {
            var file = Path.Combine(_dir, "EDIT_LOG.txt");
            using (var logger = new EditLoggerImplementation(_log))
            {
                logger.WriteLog(new RmtElem { Name = "Morning news" }, new RmtElem { Name = "Evening news" },
                    new EditOperationInfo("Rename", "Correction"), file);
                logger.Flush(TimeSpan.FromSeconds(5));
            }

            var text = File.ReadAllText(file);
            Assert.Contains("Title: Rename", text);
            Assert.Contains("Reason: Correction", text);
            Assert.Contains("Morning news -> Evening news", text);
        }

        [Fact]
        public void WriteLog_OfAnEditThatChangesNothing_WritesNoEntry()
        {
            var file = Path.Combine(_dir, "EDIT_LOG.txt");
            using (var logger = new EditLoggerImplementation(_log))
            {
                logger.WriteLog(new RmtElem { Name = "Same" }, new RmtElem { Name = "Same" }, new EditOperationInfo("Rename", "None"), file);
                logger.Flush(TimeSpan.FromSeconds(5));
            }

            Assert.False(File.Exists(file));
        }

        [Fact]
        public void WriteLog_AfterDispose_Throws()
        {
            var logger = new EditLoggerImplementation(_log);
            logger.Dispose();

            Assert.Throws<InvalidOperationException>(() =>
                logger.WriteLog(new RmtElem { Name = "a" }, new RmtElem { Name = "b" }, new EditOperationInfo("t", "r"), Path.Combine(_dir, "x.txt")));
        }
    }
}
