using System;
using ReportService.Extentions;
using Xunit;

namespace Libraries.Tests
{
    public class ReportServiceTests
    {
        [Fact]
        public void ConvertDayOfWeek_GivesTheRussianAbbreviation()
        {
            // 2024-01-01 was a Monday.
            var monday = new DateTime(2024, 1, 1);

            Assert.Equal("Пн", monday.ConvertDayOfWeek());
            Assert.Equal("Вс", monday.AddDays(6).ConvertDayOfWeek());
        }
    }
}
