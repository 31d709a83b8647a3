using System.Linq;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The spots of a plan kept as a reference set, with the attributes each holds for a schedule.
    /// </summary>
    public class ReferenceSetTests
    {
        private static readonly Schedule CityFm = new Schedule(5) { Name = "City FM" };

        private static Phonogram Spot(short number)
        {
            return new Phonogram(null) { MediaPlan = new MediaPlan(null, false) { Name = "Spring", Schedule = CityFm }, PlanNumber = number };
        }

        [Fact]
        public void Spots_inserted_after_a_schedule_is_added_each_get_their_own_attribute()
        {
            var set = new ReferenceSet<Phonogram>();
            set.AddParameter(CityFm.Id);
            set.Add(null, null, Spot(1));
            set.Add(null, null, Spot(2));
            set.Add(null, null, Spot(3));
            set.Change(1, null, null, Spot(4));
            set.Change(2, null, null, Spot(5));

            set.UpdateSortPositions(CityFm.Id);
            set.First()[CityFm.Id].DiscountsIdentifiers.Add(9);

            Assert.Equal(new[] { 1, 2, 3 }, set.Select(x => x[CityFm.Id].SortPosition));
            Assert.Equal(new[] { 1, 0, 0 }, set.Select(x => x[CityFm.Id].DiscountsIdentifiers.Count));
        }
    }
}
