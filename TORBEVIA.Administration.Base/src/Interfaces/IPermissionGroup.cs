/*
 * A uniquely identified permission group that has a display name.
 */
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base.Interfaces
{
    public interface IPermissionGroup : IUnique
    {
        string DisplayName { get; }
    }
}
