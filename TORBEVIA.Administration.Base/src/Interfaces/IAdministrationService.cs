using D3Services.Base;
using D3Services.Base.Interfaces;
using System.ServiceModel;

namespace TORBEVIA.Administration.Base.Interfaces
{
	/// <summary>
	/// AdministrationService callback interface
	/// </summary>
	[ServiceContract(Namespace = "http://broadcastsuite.example")]
	public interface IAdministrationCallback
	{
		/// <summary>
		/// Permission has been updated
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void PermissionUpdated();
	}

	/// <summary>
	/// AdministrationService interface
	/// </summary>
	[ServiceContract(Namespace = "http://broadcastsuite.example", CallbackContract = typeof(IAdministrationCallback), SessionMode = SessionMode.Required)]
	public interface IAdministrationService : IServiceBase
	{
		/// <summary>
		/// Login automatically
		/// </summary>
		/// <param name="username">User login</param>
		/// <param name="password">User password</param>
		/// <returns>True if logged on otherwise false</returns>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		bool AutoLogon(string username, string password);
		/// <summary>
		/// Reenters the admin system
		/// </summary>
		/// <param name="username">User login</param>
		/// <returns>True if successful otherwise false</returns>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		bool ReEnter(string username);
		/// <summary>
		/// Determines whether there is any user in a database
		/// </summary>
		/// <returns>True if any user exists otherwise false</returns>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		bool DoesAnyUserExist();
		/// <summary>
		/// Tests User Access
		/// </summary>
		/// <param name="username">User login</param>
		/// <param name="permission_UID">Permission UID</param>
		/// <param name="permission_name">Permission name</param>
		/// <param name="resource_name">Resource name</param>
		/// <param name="msg">Message</param>
		/// <returns>True if permission allowed</returns>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		bool TestAcc(string username, string permission_UID, string permission_name, string resource_name, out string msg);
		/// <summary>
		/// Tests User Access for database objects (categories, musicbeds, playlists)
		/// </summary>
		/// <param name="username">User login</param>
		/// <param name="action">Action type</param>
		/// <param name="ph_type">Playlist type</param>
		/// <param name="cat_type">Category type</param>
		/// <param name="cat_name">Category name</param>
		/// <param name="archive">Database archive flag</param>
		/// <param name="msg">Message</param>
		/// <returns>True if permission allowed</returns>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		bool TestAccDb(string username, uint action, uint ph_type, int cat_type, string cat_name, bool archive, out string msg);

		/// <summary>
		/// Add or remove user permission
		/// </summary>
		/// <param name="username">User login</param>
		/// <param name="permission_UID">Permission UID</param>
		/// <param name="permission_name">Permission name</param>
		/// <param name="permission_state">Permission state</param>
		/// <param name="scope_id">Scope ID</param>
		[OperationContract]
		[FaultContract(typeof(ConnectionException))]
		void AddRight(string username, string permission_UID, string permission_name, int permission_state, string scope_id = null);
	}
}
