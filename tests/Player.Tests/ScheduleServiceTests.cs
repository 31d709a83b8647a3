using System;
using System.IO;
using System.Linq;
using System.Threading;
using D3Services.ScheduleService;
using TORBEVIA.Schedule.Types;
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
    }
}
