using System.Linq;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The planner's own hash set: an intersection keeps just the elements that both sets hold.
    /// </summary>
    public class PlannerSetTests
    {
        [Fact]
        public void Intersecting_keeps_only_the_common_elements()
        {
            var set = new Collections.HashSet<int>(new[] { 1, 2, 3, 4 }) & new Collections.HashSet<int>(new[] { 2, 4, 5 });

            Assert.Equal(new[] { 2, 4 }, set.OrderBy(x => x));
        }
    }
}
