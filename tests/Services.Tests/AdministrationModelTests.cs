using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using Xunit;

namespace Services.Tests
{
    /// <summary> The permission model of 100, which the administration client hands to the service. </summary>
    public class AdministrationModelTests
    {
        [Fact]
        public void ResourcePermission_OnAnInstance_LiftsToItsTypeAndSplitsIntoRightAndResource()
        {
            var permission = new ResourcePermission("edit", null, new PermissionContextResource("a", "Doc"));

            Assert.True(permission.IsRightAndResource());
            Assert.True(permission.HasResourceId());
            var type_only = permission.ResourceTypeOnly();
            Assert.Equal("Doc", type_only.UID);
            Assert.Equal("Doc", ((IPermissionContextResourceType)type_only.Context).Type.UID);
            Assert.True(type_only.IsResourceTypeOnly());
            Assert.Equal("a", permission.ResourceOnly().UID);
            Assert.True(permission.RightOnly().IsRightOnly());
        }
    }
}
