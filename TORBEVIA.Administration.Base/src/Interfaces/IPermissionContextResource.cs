/*
 * A permission context that carries a single resource instance.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IPermissionContextResource : IPermissionContext
	{
		IResourceInstance Instance { get; }
	}
}
