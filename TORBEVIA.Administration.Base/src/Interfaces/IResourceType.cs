/*
 * A uniquely identified resource type that lists its available instances and has a display name.
 */
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base.Interfaces
{
    public interface IResourceType : IUnique
    {
        IEnumerable<IResourceInstance> AvailableInstances { get; }
        string DisplayName { get; }
    }
}
