/*
 * A permission that also carries a permission context through MdbContext.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IMdbPermission : IPermission
	{
		IPermissionContext MdbContext { get; }
	}
}
