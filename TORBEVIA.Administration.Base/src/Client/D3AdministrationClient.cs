/*
 * A WCF duplex client that implements IAdministration by passing each call through DoThrow to the
 * administration service and casting the returned object to bool. It is also its own callback
 * target: PermissionUpdated from the service raises PermissionUpdate. CheckPermission picks the
 * service call by context type, sending database contexts to TestAccDb and all others to TestAcc.
 * RegisterPermission sends rights only for ResourcePermission. ConcurrencyMode.Multiple lets
 * callbacks run concurrently on this object.
 */
using System;
using System.ServiceModel;

using NetHelpers;
using TORBEVIA.Core;
using TORBEVIA.Administration.Base.Interfaces;
using D3Services.Base;

namespace TORBEVIA.Administration.Base.Client
	{
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class D3AdministrationClient : ServiceClient<IAdministrationService, IAdministrationCallback>, IAdministration, IAdministrationCallback
		{
		public const string SIBLING_USER_MARK = "ad_sibling_user";
		public const string IS_AUTHENTICATED = "is_authenticated_user";
		public const string ADMIN_NOT_ACTIVE = "administration_not_active_123";
		/// <summary>
		/// Cast to int this is -1 in the default unchecked context. A CatId of -1 is therefore sent
		/// as cat_id 0, the same as a null CatId.
		/// </summary>
		uint DB_ID_ALL_VALUES = 0xffffffff;

		public bool AnyUser
            {
            get
                {
                var res = DoThrow( service => service.DoesAnyUserExist());
				return (bool) res;
                }
            }

		public D3AdministrationClient(IDebugLog debug_log) : base(debug_log) 
			{
			}

		#region Implementation of IAdministration
		public bool Logon(string username, string password)
			{
			var res = DoThrow( service => service.AutoLogon(username, password));
			return (bool) res;
			}

		public bool ReEntry(string username)
			{
			var res = DoThrow(service => service.ReEnter(username));
			return (bool) res;
			}

		public event EventHandler PermissionUpdate;

		public bool CheckPermission(string login, string permission, IPermissionContext context, out string msg)
			{
			if (String.IsNullOrEmpty(login))
				{
				msg = "You need to sign in before checking rights";
				return false;
				}

			// Out parameters cannot be used inside lambdas, so the service writes its message here
			// and the value is copied to msg afterwards.
			string msg_lambda = String.Empty;
			if (context is PermissionContextMdb)
				{
				MdbInfo info = (context as PermissionContextMdb).MdbInfo as MdbInfo;
				if(info == null)
					{
					msg = "MdbInfo info == null for PermissionContextMdb";
					return false;
					}

				// For database contexts the permission must be numeric text. A value such as "abc"
				// makes Convert.ToUInt32 throw.
				uint action = Convert.ToUInt32(permission);
				int cat_id = 0;
				if (info.CatId != null && info.CatId.Value != (int)DB_ID_ALL_VALUES)
					cat_id = info.CatId.Value;
				
				var res = DoThrow( service => service.TestAccDb(login, action, (uint)info.PartitionEnumType, cat_id, info.CatName, info.Archive, out msg_lambda) );
				msg = msg_lambda;
				return (bool) res;
				}

			string permission_name = String.Empty;
			string resource_name = String.Empty;
			if (context is PermissionContextResource)
				{
				var res = context as PermissionContextResource;
				permission_name = res.Instance.DisplayName;
				resource_name = res.Instance.ResourceType.DisplayName;
				if (!String.IsNullOrEmpty(permission))
					{
					// The instance UID is appended to the permission id, so "view" with UID "7"
					// becomes "view7". An empty permission is left unchanged.
					permission += res.Instance.UID;
					}
				}

			var resu = DoThrow(service => service.TestAcc(login, permission, permission_name, resource_name, out msg_lambda));
			msg = msg_lambda;
			return (bool)resu;
			}

		public void RegisterPermission(string login, IPermission permission)
			{
			if (String.IsNullOrEmpty(login))
				return;

			// Database permissions need no registration with the service.
			if (permission is MdbPermission)
				return; //nothing to do here

			DoThrow( service =>
				{
				if (permission is ResourcePermission)
					{
					var p = permission as ResourcePermission;
					// No context registers a global right with a null type UID. A context carrying
					// a resource id uses the instance's resource type UID, and any other context
					// must be a resource type. If the context's class does not match, nothing is
					// sent.
					if (p.Context == null)
						{
						service.AddRight(login, p.UID, p.DisplayName, (int)p.DefaultState, null);
						}
					else if (p.HasResourceId())
						{
						var res = p.Context as PermissionContextResource;
						if (res != null)
							service.AddRight(login, p.UID, p.DisplayName, (int)p.DefaultState, res.Instance.ResourceType.UID);
						}
					else
						{
						var res = p.Context as PermissionContextResourceType;
						if (res != null)
							service.AddRight(login, p.UID, p.DisplayName, (int)p.DefaultState, res.Type.UID);
						}
					}

				// The lambda returns a value that is never read.
				return true;//fake;
				} );
			}

		#endregion

		#region Implementation of IAdministraionCallback

		public void PermissionUpdated()
			{
			if (PermissionUpdate != null)
				PermissionUpdate(this, EventArgs.Empty);
			}
		#endregion
		}
	}
