using System;
using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// One day's blocks of a media plan grid: a time of day finds the block that runs at that time.
    /// </summary>
    public class GridBlockListTests
    {
        [Fact]
        public void A_time_past_the_hour_finds_the_block_running_then()
        {
            var ten = new GridBlock(1) { Hour = 10, Offset = 0, Duration = 30 * 60 * 1000 };
            var halfPast = new GridBlock(2) { Hour = 10, Offset = 30 * 60 * 1000, Duration = 5 * 60 * 1000 };
            var day = new GridBlockList(new List<GridBlock> { ten, halfPast }, DateTime.Today);

            Assert.Same(halfPast, day[new TimeSpan(10, 32, 0)]);
        }
    }
}
