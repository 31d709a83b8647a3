/*
 * A uniquely identified resource instance that names its resource type and display name.
 */
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base.Interfaces
{
    public interface IResourceInstance : IUnique
    {
        IResourceType ResourceType { get; }
        string DisplayName { get; }
    }
}
