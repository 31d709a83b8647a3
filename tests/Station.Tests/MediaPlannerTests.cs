using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The media planner window of the sample configuration (095), created behind the licence check as the
    /// station creates its window plug-ins. Its data are in SQL Server, which does not run here: its
    /// Initialize stops at the database (and asks the user about it), so the window is not opened here.
    /// </summary>
    public class MediaPlannerTests
    {
        [Fact]
        public void The_media_planner_window_is_created_from_the_configuration()
        {
            object window = null;
            TestStation.Started.MainThreadContext.Send(_ => window = BehindTheCheck.Configured("MediaPlanner"), null);

            var planner = Assert.IsType<MediaPlanner.MediaPlannerControl>(window);
            Assert.Equal("MediaPlanner", planner.EventEndPointName);
        }
    }
}
