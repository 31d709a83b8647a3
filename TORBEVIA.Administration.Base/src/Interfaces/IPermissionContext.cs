namespace TORBEVIA.Administration.Base.Interfaces
{
	/// <summary>
	/// The context a permission is checked in: a media database, a resource type or one resource instance.
	/// </summary>
	public interface IPermissionContext
	{
	}
}
