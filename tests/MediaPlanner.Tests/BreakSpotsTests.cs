using System.Collections.Generic;
using System.Linq;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The spots of one ad break: the conflicts the planner reports between them and the order the
    /// break plays them in.
    /// </summary>
    public class BreakSpotsTests
    {
        private static readonly Schedule CityFm = new Schedule(5) { Name = "City FM" };

        private static Phonogram Spot(string plan, short number)
        {
            return new Phonogram(null) { MediaPlan = new MediaPlan(null, false) { Name = plan, Schedule = CityFm }, PlanNumber = number };
        }

        /// <summary>The planner's (internal) check of the attributes with id 7 between the given spots.</summary>
        private static List<ConflictBlock> AttributeConflicts(params Phonogram[] spots)
        {
            return (List<ConflictBlock>)typeof(Phonogram).Assembly.GetType("MediaPlanner.SpotConflicts").GetMethod("GetAttributeConflicts")
                .Invoke(null, new object[] { spots.ToList(), new[] { 7 }, null });
        }

        [Fact]
        public void Spots_conflict_on_an_attribute_only_where_they_hold_the_same_value()
        {
            var brand = new PhonogramAttribute(7) { Name = "Brand" };
            var cola = new PhonogramAttributeValue(1, brand) { Text = "Cola" };
            var tea = new PhonogramAttributeValue(2, brand) { Text = "Tea" };
            brand.Values.Add(cola);
            brand.Values.Add(tea);
            Phonogram spring = Spot("Spring", 1), summer = Spot("Summer", 1), autumn = Spot("Autumn", 1);
            spring.SetAttributes(new[] { cola });
            summer.SetAttributes(new[] { tea });
            autumn.SetAttributes(new[] { cola });

            Assert.Empty(AttributeConflicts(spring, summer));
            Assert.Single(AttributeConflicts(spring, summer, autumn));
        }

        [Fact]
        public void A_spot_without_a_position_entry_takes_its_place_by_number_in_a_break_with_a_packed_spot()
        {
            var block = new ReferenceSet<Phonogram>();
            foreach (var spot in new[] { new { Id = 3, Placement = (TrailerPlacementMethod?)TrailerPlacementMethod.InBreak },
                new { Id = 2, Placement = (TrailerPlacementMethod?)null }, new { Id = 1, Placement = (TrailerPlacementMethod?)TrailerPlacementMethod.Unbound } })
            {
                var item = new ReferenceSet<Phonogram>.ReferenceItem(Spot("Spring", (short)spot.Id), spot.Id, null, null, spot.Id);
                item.AddParam(CityFm.Id, spot.Placement == null ? null : new PositionAttribute { Placement = spot.Placement.Value });
                block.Add(item);
            }

            // The packed spot makes the break sort by rank; all three rank alike, so their numbers decide.
            SpotsSorter.SortSpots(CityFm, block);

            Assert.Equal(new[] { 1, 2, 3 }, block.Select(x => x.Id));
        }
    }
}
