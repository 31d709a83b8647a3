using System.Collections.Generic;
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
        /// <summary>The planner the accessor belongs to, without a database server.</summary>
        private class Planner : IMediaPlannerComponent
        {
            private readonly ExternalEngine callbackTable = new ExternalEngine();
            public MediaPlanDBAccessor DataAccessor { get { return null; } }
            public MediaPlannerComponentSettings Settings { get; set; }
            public ExternalEngine CallbackTable { get { return callbackTable; } }
            public ExternalSettings SettingsNode { get { return null; } }
            public List<SpotShowType> SpotShowTypes { get; set; }
            public bool CheckPermissions { get { return true; } }
            public void SendAlert(string message) { }
            public void SendMessage(int importance, string message) { }
            public void WriteLog(string log, MediaPlanner.Utilities.Actions action) { }
            public bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent = true) { return true; }
        }

        public MediaPlanDBAccessorTests()
        {
            if (Solrovan.Sys.DebugLog.Implementation == null)
                Solrovan.Sys.DebugLog.Implementation = new Solrovan.Sys.ConsoleDebugLog();
        }

        [Fact]
        public void A_sponsoring_spot_keeps_its_plan_number_through_saves()
        {
            var planner = new Planner();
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
