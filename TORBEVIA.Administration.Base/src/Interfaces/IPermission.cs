/*
 * A uniquely identified permission with its group, display name and default PermissionState.
 */
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base.Interfaces
{
    public interface IPermission : IUnique
    {
        IPermissionGroup Group { get; }
        string DisplayName { get; }
        PermissionState DefaultState { get; }
    }
}
