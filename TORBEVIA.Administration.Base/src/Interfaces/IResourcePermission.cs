/*
 * A permission bound to a specific permission context through Context.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
    public interface IResourcePermission : IPermission
    {
        IPermissionContext Context { get; }
    }
}
