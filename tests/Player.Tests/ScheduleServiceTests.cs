using System;
using System.IO;
using System.Linq;
using System.Threading;
using D3Services.ScheduleService;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.CatalogManager;
using Xunit;

namespace Player.Tests
{
    [Collection("PlayerProgram")]
    public class ScheduleServiceTests
    {
        private readonly PlayerProgram _program;

        public ScheduleServiceTests(PlayerProgram program)
        {
            _program = program;
        }

        [Fact]
        public void ScheduleService_ReturnsTheBlocksOfABlockFileThatTheScheduleManagerWrote()
        {
            var start = DateTime.Today.AddDays(2).AddHours(10);
            var wav = _program.WriteSineWav("news.wav", 1, 0.5);
            _program.AddBlock(start, "News at ten", wav);
            Assert.Single(Directory.GetFiles(Path.Combine(_program.ScheduleFolder, start.ToString("yyyy-MM-dd")), "*.blk"));

            var service = new ScheduleService(_program.ScheduleManager, _program.DebugLog);
            try
            {
                Assert.Contains("Default", service.GetSchedulesInfo().Select(s => s.Id));
                var interval = service.OpenScheduleInterval("Default", start.AddMinutes(-30), start.AddMinutes(30));
                var block = service.GetMediaBlock(interval.Id, interval.BlockInfo.Single());
                Assert.Equal("News at ten", block.Title);
                Assert.Equal(start, block.StartTime);
                Assert.Equal(wav, block.ScheduleItems.Single().MediaItem.File.File);
            }
            finally
            {
                service.Dispose();
            }
        }

        /// <summary>
        /// A block that the editor adds is written to the schedule folder, whose watcher then reports the file: the store
        /// knows it as its own and holds the block once. A block file that another program copies in afterwards shows when
        /// the watcher has reported the editor's file too.
        /// </summary>
        [Fact]
        public void AddedBlock_IsHeldOnce_AfterTheFoldersWatcherReportedItsFile()
        {
            var start = DateTime.Today.AddDays(4).AddHours(11);
            var added = _program.AddBlock(start, "Noon news", _program.WriteSineWav("noon.wav", 1, 0.5));
            var day = Path.Combine(_program.ScheduleFolder, start.ToString("yyyy-MM-dd"));
            File.Copy(Path.Combine(day, added.ShortId + ".blk"), Path.Combine(day, "COPY.blk"));

            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            var deadline = DateTime.Now.AddSeconds(30);
            IMediaBlock[] blocks;
            while (true)
            {
                using (var interval = schedule.OpenScheduleInterval(start.AddHours(-1), start.AddHours(1)))
                    blocks = interval.Blocks.ToArray();
                if (blocks.Any(b => b.ShortId == "COPY") || DateTime.Now > deadline)
                    break;
                Thread.Sleep(100);
            }
            Assert.Contains(blocks, b => b.ShortId == "COPY");
            Assert.Single(blocks, b => b.Id == added.Id);
        }

        /// <summary> A schedule edit in the service process is written to EDIT_LOG.txt of the block's day folder by 153's edit logger in its Modules. </summary>
        [Fact]
        public void ScheduleEdit_IsWrittenToTheEditLogOfTheBlocksDay()
        {
            var start = DateTime.Today.AddDays(3).AddHours(9);
            _program.AddBlock(start, "Morning show");
            var log = Path.Combine(_program.ScheduleFolder, start.ToString("yyyy-MM-dd"), "EDIT_LOG.txt");
            var deadline = DateTime.Now.AddSeconds(30);
            while (!(File.Exists(log) && File.ReadAllText(log).Contains("Title: Add block")) && DateTime.Now < deadline)
                Thread.Sleep(100);
            Assert.True(File.Exists(log), "no " + log);
            Assert.Contains("Title: Add block", File.ReadAllText(log));
        }

        /// <summary> An item after the first is planned to start its StartThis lead-in before its predecessor ends, as it is estimated to. </summary>
        [Fact]
        public void PlanStartTime_OfALaterItem_TakesOffItsStartThis_AsTheEstimateDoes()
        {
            var block = _program.TypesFactory.CreateMediaBlock();
            block.StartTime = DateTime.Today.AddHours(8);
            foreach (var name in new[] { "plan1.wav", "plan2.wav" })
            {
                var item = _program.TypesFactory.CreateScheduleItemFromFile(_program.WriteSineWav(name, 1, 0.5));
                item.Block = block;
                block.ScheduleItems.Add(item);
            }
            block.ScheduleItems[1].MediaItem.Marks.StartThis = TORBEVIA.Media.MediaTime.CreateFromSecondsInTicks(0.2);

            Assert.Equal(block.StartTime.AddSeconds(0.8), block.ScheduleItems[1].PlanStartTime);
            Assert.Equal(block.ScheduleItems[1].EstimateStartTime, block.ScheduleItems[1].PlanStartTime);
        }

        /// <summary> A block updated with two items of one id is written with the ids that the store renumbers it to. </summary>
        [Fact]
        public void UpdatedBlock_WithARepeatedItemId_IsWrittenWithTheIdsItIsHeldWith()
        {
            var start = DateTime.Today.AddDays(6).AddHours(10);
            var block = _program.AddBlock(start, "Renumber", _program.WriteSineWav("renumber1.wav", 1, 0.5), _program.WriteSineWav("renumber2.wav", 1, 0.5));
            block.ScheduleItems[1].InBlockId = block.ScheduleItems[0].InBlockId;

            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            using (var interval = schedule.OpenScheduleInterval(start.AddHours(-1), start.AddHours(1)))
            {
                PlayerProgram.Edit(interval, "Update block", operation => operation.UpdateBlock(block));
                var held = interval.Blocks.Single(b => b.Id == block.Id).ScheduleItems.Select(i => i.InBlockId).ToArray();
                var file = new FileInfo(Path.Combine(_program.ScheduleFolder, start.ToString("yyyy-MM-dd"), block.ShortId + ".blk"));
                var written = BlockReaderHepler.ReadMediaBlockFromFile(start.Date, file, _program.TypesFactory);
                Assert.Equal(2, held.Distinct().Count());
                Assert.Equal(held, written.ScheduleItems.Select(i => i.InBlockId));
            }
        }

        /// <summary>
        /// A block split at a time inside it keeps the span up to that time with its earlier items; the new block, with
        /// the split item and those after it, starts there and gets the rest of the span.
        /// </summary>
        [Fact]
        public void SplitBlock_AtATimeInsideTheBlock_LeavesTheLeadingSpanOnTheSourceAndGivesTheNewBlockTheRest()
        {
            var start = DateTime.Today.AddDays(5).AddHours(10);
            var block = _program.AddBlock(start, "Split", _program.WriteSineWav("split1.wav", 1, 0.5), _program.WriteSineWav("split2.wav", 1, 0.5));
            block.Size = TimeSpan.FromMinutes(60);

            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            using (var interval = schedule.OpenScheduleInterval(start.AddHours(-1), start.AddHours(2)))
            {
                PlayerProgram.Edit(interval, "Split block", operation => operation.SplitBlock(block, block.ScheduleItems[1].InBlockId, start.AddMinutes(20)));

                var deadline = DateTime.Now.AddSeconds(10);
                IMediaBlock[] blocks;
                while ((blocks = interval.Blocks.Where(b => b.Title == "Split").OrderBy(b => b.StartTime).ToArray()).Length < 2 && DateTime.Now < deadline)
                    Thread.Sleep(20);
                Assert.Equal(new[] { start, start.AddMinutes(20) }, blocks.Select(b => b.StartTime));
                Assert.Equal(TimeSpan.FromMinutes(20), blocks[0].Size);
                Assert.Equal(TimeSpan.FromMinutes(40), blocks[1].Size);
            }
        }
    }
}
