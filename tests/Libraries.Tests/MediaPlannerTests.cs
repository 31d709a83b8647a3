using System;
using System.IO;
using MediaPlanner.Utilities;
using Xunit;

namespace Libraries.Tests
{
    public class MediaPlannerTests
    {
        [Fact]
        public void LogWriter_AppendsTheLineToTheDayFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mp_log_" + Guid.NewGuid().ToString("N"));
            try
            {
                var writer = new LogWriter(new LogbookAction(Actions.AddSpot, true), dir);
                writer.WriteLog("spot added");
                writer.WriteLog("spot moved");

                string file = Path.Combine(dir, "MediaPlanner_" + DateTime.Now.ToString("yyyy.MM.dd") + ".txt");
                string[] lines = File.ReadAllLines(file);
                Assert.Equal(2, lines.Length);
                Assert.EndsWith(" spot added", lines[0]);
                Assert.EndsWith(" spot moved", lines[1]);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DefaultShortcut_GivesTheDefaultKeysAndTheirName()
        {
            var shortcut = new MpShortcut(ShortCutType.SpotDelete);

            Assert.Equal("Ctrl + Delete", shortcut.ShortCut);
            Assert.Equal("Удалить выделенный ролик", shortcut.Description);
            Assert.Equal("Добавление ролика в план", new LogbookAction(Actions.AddSpot, true).ActionName);
        }

        [Fact]
        public void ShortCut_ShowsModifiersAndDigitKeysAsTheUserPressesThem()
        {
            Assert.Equal("Ctrl + 1", DefaultShortcut.Get(ShortCutType.SetSpotToFirstPosition).ShortCut);
            Assert.Equal("Alt + Ctrl + E", DefaultShortcut.Get(ShortCutType.ShowGridEmptyRows).ShortCut);
            Assert.Equal("Insert", DefaultShortcut.Get(ShortCutType.SpotInsert).ShortCut);
            // Shift + Ctrl alone: a modifier without a key shows nothing.
            Assert.Equal(string.Empty, new MpShortcut(0x00030000 | 0x11).ShortCut);
        }
    }
}
