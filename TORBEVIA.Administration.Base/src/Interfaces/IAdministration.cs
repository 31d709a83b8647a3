/*
 * Declares logon, re-entry, permission checking and registration for a service client, plus an
 * AnyUser flag and a PermissionUpdate event.
 */
using System;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IAdministration : IServiceClient
	{
		bool AnyUser { get; }
		bool Logon(string username, string password);
		bool CheckPermission(string login, string permission, IPermissionContext permission_context, out string msg);
		void RegisterPermission(string login, IPermission permission);
		bool ReEntry(string username);

		event EventHandler PermissionUpdate;
	}
}
