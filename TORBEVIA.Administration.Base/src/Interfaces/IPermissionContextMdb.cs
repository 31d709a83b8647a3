/*
 * A permission context that also exposes an IMdbInfo.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IPermissionContextMdb : IPermissionContext
	{
		IMdbInfo MdbInfo { get;}
	}
}
