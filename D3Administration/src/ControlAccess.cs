/*
 * Holds the in-memory access-control model as one shared instance: groups, users, the tree of
 * permission scopes, and a permission dictionary. The constructor resolves two database services
 * and runs Init, then subscribes to table-change and provider-update events. Each of those events
 * reruns Init and raises PermissionUpdate. Init first tries to build an Active Directory explorer,
 * then loads from the database through Import. When the database is disconnected or returns no
 * groups, it falls back to a local App_Data file through LoadConfiguration. Both load paths
 * rebuild _rightScopes from the RightsId enum before CheckAfterLoad sorts each group's rights
 * against those scopes.
 */
namespace D3Administration
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using Contracts;
	using BELTEZO;
	using D23Common.ActiveDirectory;
	using D3;
	using TORBEVIA.Administration.Base;
	using TORBEVIA.Administration.Base.Interfaces;
	using TORBEVIA.Core;
	using TORBEVIA.Schedule.Types;
	using Interfaces;
	using IPermission = TORBEVIA.Administration.Base.Interfaces.IPermission;
	using NetHelpers;

	/// <summary>
	/// The Shared creation policy gives one container-wide instance, which the constructor also
	/// publishes through AccessInstance.
	/// </summary>
	[Export (typeof (ControlAccess))]
	[PartCreationPolicy (CreationPolicy.Shared)]
	public class ControlAccess : IDisposable
	{
		/// <summary>
		/// AddRight uses this scope when no scope id is passed, and SetDefaultRights matches it
		/// against RightsId descriptions.
		/// </summary>
		private const string DEF_PERMISSION_GROUP = "Common";
		public const string GROUP_STR_ID_ADMIN = "ADMIN";
		private const string GROUP_STR_ID_TRAF_MAN = "trafman";
		private const string GROUP_STR_ID_SALE_MAN = "saleman";
		private const string GROUP_STR_ID_CHIF_MAN = "chifman";
		/// <summary>
		/// CheckAfterLoad looks this login up again to restore GainedUser after a reload, then
		/// empties it once that attempt ends.
		/// </summary>
		private string _previousGainedUser;
		public D3User GainedUser;
		private readonly object _lockMdb = new object ();
		private IValueContainer _container;
		private ContextExplorer _contextExplorer;
		private PermissionGroup _rightScopes;
		/// <summary>
		/// CheckAfterLoad creates each of these groups when it is missing, and renames an existing
		/// one to the display name given here.
		/// </summary>
		private readonly List<GroupStrID> _groupStrIDArr = new List<GroupStrID>
		{
			new GroupStrID { StrId = GROUP_STR_ID_ADMIN, Name = "[Administrators]" },
			new GroupStrID { StrId = GROUP_STR_ID_TRAF_MAN, Name = "[Traffic managers]" },
			new GroupStrID { StrId = GROUP_STR_ID_SALE_MAN, Name = "[Sales managers]" },
			new GroupStrID { StrId = GROUP_STR_ID_CHIF_MAN, Name = "[Chif managers]" }
		};

		/// <summary>
		/// Import replaces this with the rights loaded from the database; otherwise DictionaryMdb
		/// creates an empty one on first access.
		/// </summary>
		private DictionaryPermissions _dictionaryMdb;

		readonly IDebugLogStream _debugLogStream;
		readonly IDBAdministration _dbAdministration;
		readonly IDBApi _dbApi;
		readonly SettingsManager _settingsManager;
		readonly IMdbProvider _mdbProvider;

		public event EventHandler PermissionUpdate;

		private bool _isDisposed;

		/// <summary>
		/// All three arguments are required, and a missing IDBAdministration or IDBApi service
		/// raises TypeLoadException. Init runs before the event subscriptions, so the first load is
		/// complete before any change handler can fire.
		/// </summary>
		[ImportingConstructor]
		public ControlAccess (IMdbProvider mdb_provider, SettingsManager settings_manager, IDebugLog debug_log)
		{
			if ((_mdbProvider = mdb_provider) == null || (_settingsManager = settings_manager) == null || debug_log == null) throw new
				ArgumentNullException ();
			_debugLogStream = debug_log.GetStream (GetType ().Name);

			_dbAdministration = mdb_provider.GetDbService<IDBAdministration> ();
			if (_dbAdministration == null)
				throw new TypeLoadException ();

			if ((_dbApi = mdb_provider.GetDbService<IDBApi> ()) == null)
				throw new TypeLoadException ();

			AccessInstance = this;
			Init ();

			_dbApi.OnAttrTableChanged += OnTableChanged;
			_dbAdministration.OnTableChanged += OnTableChanged;
			_mdbProvider.ProvidersUpdate += OnProvidersUpdate;
		}

		public DictionaryGroups Groups { get; private set; }
		
		public DictionaryUsers Users { get; private set; }



		/// <summary>
		/// Any attribute or administration table change discards and reloads the whole model, then
		/// notifies PermissionUpdate listeners.
		/// </summary>
		private void OnTableChanged (object sender, EventArgs event_args)
		{
			_debugLogStream.Write (LogLevelEnum.Info, "Some db Table changes");
			Init ();
			PermissionUpdate?.Invoke (this, EventArgs.Empty);
		}

		private void OnProvidersUpdate (object sender, EventArgs event_args)
		{
			Init ();
			PermissionUpdate?.Invoke (this, EventArgs.Empty);
			_debugLogStream.WriteToConsole (LogLevelEnum.Debug, "Update ControlAccess of OnProvidersUpdate");
		}

		internal static ControlAccess AccessInstance { get; private set; }

		public D3Group FindGroupsByStrId (string key)
		{
			// Returns null for an absent key. Groups itself is still null if neither load path has
			// assigned it.
			return Groups.TryGetValue (key, out D3Group group) ? group : null;
		}

		internal DictionaryPermissions DictionaryMdb
		{
			get
			{
				// Creation uses a double check under _lockMdb, but Import replaces the field
				// directly without taking the lock.
				if (_dictionaryMdb == null)
					using (new DbgLock (_lockMdb))
						if (_dictionaryMdb == null)
							_dictionaryMdb = new DictionaryPermissions ();
				return _dictionaryMdb;
			}
		}

		public IUser FindUser (string key)
		{
			return Users.TryGetValue (key, out IUser user) ? user : null;
		}

		/// <summary>
		/// These lookups go to the scope tree, which is rebuilt on every Init, so any scope added
		/// at runtime is lost on the next reload.
		/// </summary>
		public IPermissionGroup FindByScopeId (string group_id)
		{
			return _rightScopes.FindByScopeId (group_id);
		}

		public IPermissionGroup FindScopeByRight (string permission_id)
		{
			return _rightScopes.FindScopeByRight (permission_id);
		}

		public IPrincipal FindByStrId (string str_id)
		{
			// Matches on Login rather than on the dictionary key, and returns the first matching
			// group.
			return Groups.Values.FirstOrDefault (groups => groups.Login == str_id);
		}

		public IUser TestUser (string user, string psw)
		{
			return Users.TestUser (user, psw);
		}

		public IUser GetFirstAdmin (IUser ignor_user = null)
		{
			return Users.GetFirstAdmin (ignor_user);
		}

		/// <summary>
		/// A null or empty scope id falls back to the Common scope. If that scope is not
		/// registered, the right is dropped without an error. The integer state is cast to
		/// PermissionState without a range check.
		/// </summary>
		public void AddRight (string permission_UID, string permission_name, int permission_state, string scope_id = null)
		{
			if (string.IsNullOrEmpty (scope_id))
				scope_id = DEF_PERMISSION_GROUP;

			PermissionGroup permission_group = _rightScopes.FindByScopeId (scope_id);
			if (permission_group != null)
				permission_group.AddRight (permission_UID, permission_name, (PermissionState)permission_state);
		}

		/// <summary>
		/// Scopes for resources are keyed by the resource type UID. The first resource of a type
		/// creates its scope; later resources of that type only register into it.
		/// </summary>
		public void AddScope (PermissionContextResource context)
		{
			PermissionGroup permission_group = (PermissionGroup)FindByScopeId (context.Instance.ResourceType.UID);
			if (permission_group == null)
			{
				permission_group = new PermissionGroup (context.Instance.ResourceType.UID, context.Instance.ResourceType.DisplayName);
				_rightScopes.AddScope (permission_group);
			}
			permission_group.RegisterResource (context.Instance);
		}

		public PermissionState GetDefaultPermissionState (string uid)
		{
			return _rightScopes.GetDefaultPermissionState (uid);
		}

		/// <summary>
		/// Returns true when uid's registered default equals def_state; for example, a right that
		/// SetNested created as Deny, compared with Deny.
		/// </summary>
		public bool ComparePermission (string uid, PermissionState def_state)
		{
			return GetDefaultPermissionState (uid) == def_state;
		}

		public MediaAttributeValue FindMediaAttributeValueById (int identity)
		{
			return _dbApi.FindById (identity);
		}

		public MediaAttributeValue FindMediaAttributeValueByName (string name, uint attrib_id)
		{
			return _dbApi.FindByName (name, (int)attrib_id);
		}

		/// <summary>
		/// Moves rights that CheckAfterLoad parked as unknown back into Rights once some scope
		/// claims their UID, for example after AddRight has registered it.
		/// </summary>
		public void OnKnownRightsUpdate ()
		{
			foreach (D3Group group in Groups.Values)
			{
				foreach (IPermission rights in group.UnknownRights.Values)
				{
					PermissionGroup permission_group = _rightScopes.FindScopeByRight (rights.UID);
					if (permission_group != null)
					{
						group.Rights.TryAdd (rights);
						group.UnknownRights.TryRemove (rights.UID, out IPermission _);
					}
				}
			}
		}

		public bool DoesDjinAdminExist ()
		{
			return Users.GetFirstAdmin (null) != null;
		}

		public bool DoesWindowsAdminExist ()
		{
			return false;
		}

		/// <summary>
		/// Active Directory groups count as users, so an AD-only setup is not reported as empty.
		/// Returns false before any user dictionary has been loaded.
		/// </summary>
		public bool DoesAnyUserExist ()
		{
			if (Users != null)
				return Users.User_GetItemCount () > 0 || Groups.IsAdGroups ();
			return false;
		}

		public bool DoesAnyDjinUserExist ()
		{
			return Users.User_GetItemCount () > 0;
		}

		/// <summary>
		/// Walks users and then groups, passing a running index to the destroy calls and stopping
		/// at the first null entry. It then prunes each user's group memberships through
		/// RemoveAbsentGroups.
		/// </summary>
		public void UpdateDelete ()
		{
			int index = 0;
			foreach (IUser user in Users.Values)
			{
				if (user == null)
					break;
				if (user.Disabled)
					index++;
				else
					Users.User_Destroy (index);
			}

			index = 0;
			foreach (D3Group group in Groups.Values)
			{
				if (group == null)
					break;
				if (group.Disabled)
					index++;
				else
					Groups.DestroyGroup (index);
			}
			RemoveAbsentGroups ();
		}

		/// <summary>
		/// Returns an empty set when Init could not create a domain explorer.
		/// </summary>
		public HashSet<UserGroupInfo> FindGroupsForUser (string login)
		{
			if (_contextExplorer == null)
				return new HashSet<UserGroupInfo> ();
			return _contextExplorer.FindGroupsForUser (login);
		}

		/// <summary>
		/// A failure to find or open the domain is logged and leaves _contextExplorer null, so
		/// lookups that need Active Directory return empty results instead of aborting the load.
		/// </summary>
		private void Init ()
		{
			try
			{
				string domain_name = ContextExplorer.FindDomainName ();
				_debugLogStream.Write (LogLevelEnum.Debug, $"Domain controller name is {domain_name}");
				_contextExplorer = ContextExplorer.CreateDomainExplorer (domain_name);
				_debugLogStream.Write (LogLevelEnum.Debug, "Principal Context has created");
			}
			catch (Exception ex)
			{
				_debugLogStream.WriteException (ex);
				_contextExplorer = null;
			}

			// Import is skipped when the administration service is disconnected. A connected
			// database with zero groups also falls through to the file.
			if (_dbAdministration.IsConnected && Import ())
				_debugLogStream.Write (LogLevelEnum.Info, "Administration permission read from db");
			else
			{
				_debugLogStream.Write (LogLevelEnum.Warning, "Couldn't load access rights from db");
				string path_to_pwd = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, @"App_Data\admin2.pwd");
				if (!LoadConfiguration (path_to_pwd))
					_debugLogStream.Write (LogLevelEnum.Warning, "Administration configuration not complete");
				// This message is written even when LoadConfiguration reported failure.
				_debugLogStream.Write (LogLevelEnum.Info, @"Administration permission read from App_Data\admin2.pwd");
			}
		}

		/// <summary>
		/// The order matters: the file must be read into _container, and the scopes rebuilt, before
		/// LoadFromContainer calls CheckAfterLoad, which looks rights up in _rightScopes.
		/// </summary>
		private bool LoadConfiguration (string path_to_pwd)
		{
			LoadAdmin2 (path_to_pwd);
			SetDefaultRights ();
			return LoadFromContainer ();
		}

		private bool Import ()
		{
			try
			{
				// Scopes are rebuilt first because CheckAfterLoad sorts the loaded rights against
				// them.
				SetDefaultRights ();

				IEnumerable<IPrincipal> set = _dbAdministration.LoadGroups ();
				Groups = new DictionaryGroups (set);

				set = _dbAdministration.LoadUsers ();
				Users = new DictionaryUsers (set);

				IEnumerable <IPermission> set_perm = _dbAdministration.LoadAccRights ();
				_dictionaryMdb = new DictionaryPermissions (set_perm, _settingsManager.D2SettingsInstance);

				// Success means the database held at least one group. The count is taken before
				// CheckAfterLoad adds the built-in groups, so an empty group table still triggers
				// the file fallback.
				bool has_groups = Groups.Count > 0;
				CheckAfterLoad ();
				return has_groups;
			}
			catch (Exception ex)
			{
				_debugLogStream.WriteException (ex);
			}
			return false;
		}

		private void CheckAfterLoad ()
		{
			// The loop stops, rather than skips, at the first entry with an empty id or name.
			foreach (GroupStrID group_strid in _groupStrIDArr)
			{
				if (string.IsNullOrEmpty (group_strid.StrId) || string.IsNullOrEmpty (group_strid.Name))
					break;

				D3Group group = Groups.FindByStrId (group_strid.StrId);
				if (group != null)
					group.FullName = group_strid.Name;
				else
				{
					group = new D3Group (group_strid.StrId, group_strid.Name, "", false);
					Groups.TryAdd (group);
				}
			}

			// UnknownRights is cleared and refilled on each load. A right with a resource-type
			// context creates its scope if missing and stays in Rights. A right with a
			// resource-instance context registers its resource in an existing scope and stays. Any
			// other right whose UID no scope claims moves from Rights to UnknownRights.
			foreach (D3Group groups in Groups.Values)
			{
				D3Group group = groups;
				group.UnknownRights.Clear();

				foreach (IPermission rights in group.Rights.Values)
				{
					if (string.IsNullOrEmpty (rights.UID))
						continue;
					var rp = rights as ResourcePermission;
					if (rp != null)
						if (rp.Context is PermissionContextResourceType context_type)
						{
							PermissionGroup permission_group = _rightScopes.FindByScopeId(context_type.Type.UID);
							if (permission_group == null)
								_rightScopes.AddScope(context_type.Type.UID, context_type.Type.DisplayName);
							continue;
						}
						else if (rp.Context is PermissionContextResource context_res)
						{
							PermissionGroup permission_group = _rightScopes.FindByScopeId(context_res.Instance.ResourceType.UID);
							if (permission_group != null)
							{
								var res_instances = permission_group.Resources.Values;
								IResourceInstance inst = res_instances.FirstOrDefault (instance => instance.UID == context_res.Instance.UID);
								if (inst == null)
									permission_group.RegisterResource(context_res.Instance);
								continue;
							}
						}
					PermissionGroup permission_gr = _rightScopes.FindScopeByRight(rights.UID);
					if (permission_gr == null)
					{
						group.UnknownRights.TryAdd (rights);
						group.Rights.TryRemove (rights.UID, out IPermission _);
					}
				}
			}
			
			// Restores the previously gained user from the freshly loaded users, and logs when
			// that login no longer exists.
			if (!string.IsNullOrEmpty(_previousGainedUser))
			{
				GainedUser = Users.GetUser (_previousGainedUser) as D3User;
				if (GainedUser == null)
				{
					_debugLogStream.Write(LogLevelEnum.Debug,
						$"LOGIN Can't re-gain user after loading administration settings. Gained user was: {_previousGainedUser}");
				}
			}
			_previousGainedUser = "";
		}

		/// <summary>
		/// Rebuilds the scope tree from every RightsId value, filing each value under the scope
		/// named by its description. Values with any other description are ignored. EditMpStatus is
		/// nested under MediaPlanner and is attached only when MediaPlanner exists.
		/// </summary>
		private void SetDefaultRights ()
		{
			_rightScopes = new PermissionGroup ();

			PermissionGroup common_gr = null;
			PermissionGroup schedule_gr = null;
			PermissionGroup f_categories_gr = null;
			PermissionGroup skeleton_gr = null;
			PermissionGroup podcasts_gr = null;
			PermissionGroup visas_gr = null;
			PermissionGroup networks_gr = null;
			PermissionGroup mediaPlanner_gr = null;
			PermissionGroup editMpStatus_gr = null;
			foreach (RightsId permissionType in Enum.GetValues (typeof (RightsId)))
			{
				int id = (int)permissionType;
				string scope_attr = permissionType.GetDescription ();
				switch (scope_attr)
				{
					case DEF_PERMISSION_GROUP:
						SetNested (ref common_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "Schedule":
						SetNested (ref schedule_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "F-Categories":
						SetNested (ref f_categories_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "Skeleton":
						SetNested (ref skeleton_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "Podcasts":
						SetNested (ref podcasts_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "Visas":
						SetNested (ref visas_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "Networks":
						SetNested (ref networks_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "MediaPlanner":
						SetNested (ref mediaPlanner_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
					case "EditMpStatus":
						SetNested (ref editMpStatus_gr, id.ToString(CultureInfo.InvariantCulture), permissionType.GetDisplayName(), scope_attr);
						break;
				}
			}
			_rightScopes.AddScope (common_gr);
			_rightScopes.AddScope (schedule_gr);
			_rightScopes.AddScope (f_categories_gr);
			_rightScopes.AddScope (skeleton_gr);
			_rightScopes.AddScope (podcasts_gr);
			_rightScopes.AddScope (visas_gr);
			_rightScopes.AddScope (networks_gr);
			if (mediaPlanner_gr != null)
			{
				mediaPlanner_gr.AddScope (editMpStatus_gr);
				_rightScopes.AddScope (mediaPlanner_gr);
			}
		}

		/// <summary>
		/// A missing file yields an empty root container rather than an error. Otherwise the file
		/// is read in fixed-size blocks; each block is reordered and XORed with one byte taken from
		/// the file's header, and the blocks are concatenated. The first three bytes of the result
		/// are skipped before ChunkStorage parses the rest.
		/// </summary>
		private void LoadAdmin2 (string path_to_admin)
		{
			byte[] arrAll = new byte[0];
			if (!File.Exists (path_to_admin))
				_container = new ValueContainer("root");
			else
			{
				using (Stream stream = File.Open (path_to_admin, FileMode.Open, FileAccess.Read, FileShare.Read))
				using (BinaryReader br = new BinaryReader (stream))
				{
					byte[] arr = br.ReadBytes (2);
					ushort key1 = BitConverter.ToUInt16 (arr, 0);
					key1 ^= 0x5500;
					key1 >>= 8;
					while ((arr = br.ReadBytes (148)).Length > 0)
					{
						int len = arr.Length;
						if (len > 0)
						{
							for (int i = 0; i < len / 2; i += 2)
							{
								byte b = arr[i];
								arr[i] = arr[len - i - 1];
								arr[len - i - 1] = b;
							}
							byte key2 = (byte)key1;
							for (int i = 0; i < len; i++)
								arr[i] ^= key2;
							arrAll = Combine (arrAll, arr);
						}
					}
				}
				using (MemoryStream stream = new MemoryStream (arrAll, 3, arrAll.Length - 3))
				using (ChunkStorage storage = new ChunkStorage (stream))
					_container = storage.Load ();

				// Init does not catch this exception, so a null container propagates out of the
				// constructor or the event handler.
				if (_container == null)
					throw new Exception ("Container == null");
			}
		}

		/// <summary>
		/// Returns false when the container lacks the group or user section. In the second case,
		/// Groups has already been replaced while Users keeps its previous value.
		/// </summary>
		private bool LoadFromContainer ()
		{
			if (_container == null)
				return false;
				
			IValueContainer container = _container.GetContainer ("AccTypeArr");
			if (container == null)
				return false;
			Groups = new DictionaryGroups (container);

			container = _container.GetContainer ("AccUserArr");
			if (container == null)
				return false;
			Users = new DictionaryUsers (container);

			CheckAfterLoad ();
			return true;
		}

		/// <summary>
		/// Concatenates the arrays into one new buffer. For example, lengths 4 and 148 give a
		/// 152-byte result, with the second array copied at offset 4.
		/// </summary>
		private static byte[] Combine (params byte[][] arrays)
		{
			byte[] ret = new byte[arrays.Sum (a => a.Length)];
			int offset = 0;
			foreach (byte[] data in arrays)
			{
				Buffer.BlockCopy (data, 0, ret, offset, data.Length);
				offset += data.Length;
			}
			return ret;
		}

		/// <summary>
		/// For each user, removes memberships whose group is no longer in Groups or is disabled;
		/// the index advances only past memberships that are kept. The loop stops at the first user
		/// that is not a D3User.
		/// </summary>
		private void RemoveAbsentGroups ()
		{
			foreach (IUser user in Users.Values)
			{
				D3User u = user as D3User;
				if (u == null)
					break;
				int index = 0;
				foreach (D3Group group in u.Groups.Values)
				{
					if (group == null)
						break;
					D3Group group2 = Groups.FindAccType (group);
					if (group2 == null || group2.Disabled)
						u.Groups.DestroyGroup (index);
					else
						index++;
				}
			}
		}

		/// <summary>
		/// Every right starts as Deny, except the three listed RightsId values, which default to
		/// Allow. The id string goes back through int.Parse for that comparison, so it must be a
		/// decimal integer, as SetDefaultRights produces.
		/// </summary>
		private static void SetNested(ref PermissionGroup gr_group, string id, string value, string scope)
		{
			if (gr_group == null)
				gr_group = new PermissionGroup(scope, scope);
			IPermission pm;
			int id_int = int.Parse(id);
			if (id_int != (int)RightsId.AR_Pg_GetDeleteInsertCopyExportImportMIS &&
				id_int != (int) RightsId.AR_Pg_GetDeleteInsertCopyExportImport &&
				id_int != (int) RightsId.AR_Pg_GetGridViewSchedule_UseCustomDateOnGrid)
				pm = new ResourcePermission (value, id, null, PermissionState.Deny);
			else
				pm = new ResourcePermission (value, id, null, PermissionState.Allow);
			gr_group.Rights.TryAdd (id, pm);
		}

		/// <summary>
		/// Repeated calls return early. The first call detaches all three event handlers so the
		/// sources no longer hold this instance, then clears the dictionaries and disposes the
		/// scope tree and the domain explorer.
		/// </summary>
		public void Dispose ()
		{
			if (_isDisposed)
				return;
			_isDisposed = true;

			if (_dbAdministration != null)
				_dbAdministration.OnTableChanged -= OnTableChanged;
			if (_dbApi != null)
				_dbApi.OnAttrTableChanged -= OnTableChanged;
			if (_mdbProvider != null)
				_mdbProvider.ProvidersUpdate -= OnProvidersUpdate;
			Users?.Clear ();
			Groups?.Clear ();
			_rightScopes?.Dispose ();
			_dictionaryMdb?.Clear ();
			_contextExplorer?.Dispose ();
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// If Dispose was never called, the finalizer runs the same path, including the event
		/// unsubscription.
		/// </summary>
		~ControlAccess ()
		{
			if (!_isDisposed)
				Dispose ();
		}
	}
}
