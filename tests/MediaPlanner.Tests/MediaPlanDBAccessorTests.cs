using MediaPlanner.DataAccess;
using MediaPlanner.ObjectModel;
using Solrovan;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// Saving spots: what a save leaves in the spot it was given.
    /// </summary>
    public class MediaPlanDBAccessorTests
    {
        public MediaPlanDBAccessorTests()
        {
            if (Solrovan.Sys.DebugLog.Implementation == null)
                Solrovan.Sys.DebugLog.Implementation = new Solrovan.Sys.ConsoleDebugLog();
        }

        [Fact]
        public void A_sponsoring_spot_keeps_its_plan_number_through_saves()
        {
            var planner = new StoredSettingsTests.Planner();
            var db = new MediaPlanDBAccessor(planner);
            var spot = new Phonogram(planner) { Id = 7, PlanNumber = 5, Type = new SpotShowType(1, 1, "Sponsoring") };
            Assert.Equal(SpotType.SponsoringSpot, spot.Type.Template);

            // With no server the writes are only reported; the second save writes what the first left.
            db.UpdatePhonogram(spot);
            db.UpdatePhonogram(spot);

            Assert.Equal(5, spot.PlanNumber);
        }
    }
}
