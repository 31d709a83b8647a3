using NetHelpers;
using TORBEVIA.Substitution.Base;
using Xunit;

namespace Services.Tests
{
    public class SubstitutionContractTests
    {
        [Fact]
        public void SubstitutionState_ShowsItsLocalizedName_AndNoneIsUnknown()
        {
            Assert.Equal("Warning", SubstitutionState.Warning.GetDisplayName());
            Assert.Equal("Unknown", SubstitutionStateContainer.NONE.State.GetDisplayName());
        }
    }
}
