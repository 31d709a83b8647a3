/*
 * A permission context that carries a resource type, not an instance.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IPermissionContextResourceType : IPermissionContext
	{
		IResourceType Type { get; }
	}
}
