/*
 * Reads access rights, groups and users from an Entity Framework database as permission and
 * principal objects, and passes on table-change notifications. Each load method checks
 * IsConnected, opens a new DBEntities context built from EntityConnectionString, projects the rows
 * and disposes the context. Setting a new EntityConnectionString starts a DbWatcher over the five
 * account tables. The watcher's change events are re-raised through OnTableChanged with this
 * instance as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using D3;
using TORBEVIA.Core;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using D3Administration;
using D3Administration.Interfaces;

namespace DBApi
{
  /// <summary>
  /// The Shared creation policy gives one instance per composition container, so all importers
  /// share the watcher and the cached connection flag.
  /// </summary>
  [Export(typeof(IDBAdministration))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  internal class DBAdministration : IDBAdministration, Contracts.IMdbService, IDisposable
  {
    #region Debug

    IDebugLogStream _DebugLogStream;

    #endregion


    #region Non Public Members

    DbWatcher _Watcher;

    #endregion

    #region IDBAdministration Members

    public event EventHandler OnTableChanged;

    [ImportingConstructor]
    public DBAdministration(IDebugLog debug_log)
    {
      if (debug_log == null)
        throw new ArgumentNullException();

      // The log stream is named after the runtime class name.
      _DebugLogStream = debug_log.GetStream(GetType().Name);

      // These are the tables the load methods below read. The watcher is created here but only
      // started once a connection string is assigned.
      _Watcher = new DbWatcher(this, new[] { "ACC_RIGHTS", "GROUPS", "RIGHTS", "USER_GROUP", "USERS" }, _DebugLogStream);
      _Watcher.OnTableChanged += _Watcher_OnTableChanged;
    }

    DBEntities GetEntities
    {
      get { return (DBEntities)GetDbContext; }
    }

    /// <summary>
    /// Each access builds a new context that the caller owns and must dispose. The command timeout
    /// is 120 seconds. If construction fails, the exception is logged and null is returned.
    /// </summary>
    public DbContext GetDbContext
    {
      get
      {
        var db = default(DBEntities);
        try
        {
          db = new DBEntities(EntityConnectionString);
          ((System.Data.Entity.Infrastructure.IObjectContextAdapter)(db)).ObjectContext.CommandTimeout = 120;
          return db;
        }
        catch (Exception e)
        {
          _DebugLogStream.WriteException(e);
          return null;
        }
      }
    }

    public Type MyDbType
    {
      get { return typeof(IDBAdministration); }
    }



    /// <summary>
    /// Set only by IsConnected, so once a test has succeeded the flag stays true for the life of
    /// the instance.
    /// </summary>
    bool _IsConnected;

     public bool IsConnected
    {
      get
      {
        // After the first successful test this returns true without touching the database again.
        // Failed tests are retried on every call.
        if (_IsConnected)
          return true;

        string str;
        bool is_conneted = EF_FIX.TestConnectionEF(GetEntities, out str);
        if (!is_conneted)
          _DebugLogStream.Write(LogLevelEnum.Error, str);


        _IsConnected = is_conneted;
        return is_conneted;
      }
    }

    string _EntityConnectionString;

    public string EntityConnectionString
    {
      get { return _EntityConnectionString; }
      set
      {
        _DebugLogStream.Write(LogLevelEnum.Debug, "EntityConnectionString set");
        // The debug line is written even when the value is unchanged. An equal value returns here
        // so the watcher is not started again.
        if (_EntityConnectionString == value)
          return;

        _EntityConnectionString = value;
        _Watcher.StartWatch();
      }
    }

    /// <summary>
    /// Returns an empty list when the database cannot be reached. Every row becomes an allowed
    /// permission, and the Archive column maps 1 to true and any other value to false.
    /// </summary>
    public IEnumerable<IPermission> LoadAccRights()
    {
      if (!IsConnected)
        return new List<IPermission>();

      using (var entities = GetEntities)
      {
        var db_rights = from right in entities.ACC_RIGHTS
                        select new MdbInfo()
                        {
                          DbId = right.id,
                          PartitionEnumType = right.Type,
                          CatType = right.CatType,
                          CatId = right.CatId,
                          Archive = right.Archive == 1,
                          UserName = right.UserName,
                          Rights = right.Rights,
                          CatName = right.ATTRIB_VALS.Name,
                        };

        var acc_rights = new List<IPermission>();
        // The query runs during this enumeration, so the loop must stay inside the using block
        // while the context is still open.
        foreach (var db_right in db_rights)
        {
          var acc_right = new MdbPermission(db_right, PermissionState.Allow);
          acc_rights.Add(acc_right);
        }
        return acc_rights;
      }
    }


    #region Группы

		/// <summary>
		/// A group's Login is its str_id, or its name when str_id is empty. Its description is
		/// taken from the ad_groups column.
		/// </summary>
		public IEnumerable<IPrincipal> LoadGroups()
		{
			if (!this.IsConnected)
			{
				return new List<IPrincipal>();
			}
			using (DBEntities entities = this.GetEntities)
			{
				List<GROUPS> db_groups = entities.GROUPS.ToList<GROUPS>();
				List<D3Group> groups = new List<D3Group>();
				foreach (GROUPS db_group in db_groups)
				{
          var group = new D3Group()
				{
					Login = (string.IsNullOrEmpty(db_group.str_id) ? db_group.name : db_group.str_id),
					FullName = db_group.name,
					Description = db_group.ad_groups
				};

				// Each right is mapped by which resource fields are filled. With neither, the UID
				// is the right_id text. With only a type, the right is type-scoped. With both, the
				// UID is right_id followed by resource_id; for example, right_id 5 and resource
				// "X" give "5X", and right_id 0 gives just "X".
				foreach (RIGHTS right in db_group.RIGHTS)
				{
					ResourcePermission item = null;
					if (string.IsNullOrEmpty(right.resource_id) && string.IsNullOrEmpty(right.resource_type))
					{
						item = new ResourcePermission
						{
							UID = right.right_id.ToString(System.Globalization.CultureInfo.InvariantCulture),
							DisplayName = right.right_id.ToString(System.Globalization.CultureInfo.InvariantCulture),
							DefaultState = (PermissionState)right.permission
						};
					}
					else
					{
						if (string.IsNullOrEmpty(right.resource_id) && !string.IsNullOrEmpty(right.resource_type))
						{
							item = new ResourcePermission
							{
								UID = right.resource_type,
								DisplayName = right.resource_type,
								DefaultState = (PermissionState)right.permission,
								Context = new PermissionContextResourceType
								{
									Type = new ResourceType
									{
										DisplayName = right.resource_type
									}
								}
							};
						}
						else
						{
							if (!string.IsNullOrEmpty(right.resource_id) && !string.IsNullOrEmpty(right.resource_type))
							{
								string uID;
								if (right.right_id != 0)
								{
									uID = right.right_id.ToString() + right.resource_id;
								}
								else
								{
									uID = right.resource_id;
								}
								item = new ResourcePermission
								{
									UID = uID,
									DisplayName = right.resource_id,
									DefaultState = (PermissionState)right.permission,
									Context = new PermissionContextResource
									{
										Instance = new ResourceInstance
										{
											DisplayName = right.resource_type,
											ResourceType = new ResourceType
											{
												DisplayName = right.resource_type
											}
										}
									}
								};
							}
						}
					}
					// A right with a resource_id but no resource_type matches no case and is left
					// out.
					if (item != null)
					{
						group.Rights.TryAdd(item);
					}
				}
				groups.Add(group);
			}
				return groups;
			}
		}

    #endregion


    #region User

		/// <summary>
		/// Returns an empty list when not connected. Disabled maps 1 to true, and StrGroups holds
		/// the names of the groups linked through USER_GROUP.
		/// </summary>
		public IEnumerable<IPrincipal> LoadUsers()
		{
			if (!this.IsConnected)
			{
				return new List<IPrincipal>();
			}
			IEnumerable<IPrincipal> result;
			using (DBEntities entities = this.GetEntities)
			{
        var user_infos = from user in entities.USERS
                         select new D3User()
                         {
                           Login = user.Login,
                           FullName = user.FullName,
                           Description = user.Description,
                           Disabled = (user.Disabled == 1),
                           Psw = user.password,
                           StrGroups = from @group in user.USER_GROUP
                                       select @group.GROUPS.name
                         };

        // ToArray runs the query before the context is disposed at the end of the using block.
        result = user_infos.ToArray<D3User>();
			}
			return result;
		}
    #endregion
    #endregion


    #region Watcher

    /// <summary>
    /// Re-raises the watcher's event with this service as sender, and only when someone has
    /// subscribed.
    /// </summary>
    void _Watcher_OnTableChanged(object sender, EventArgs e)
    {
      if (OnTableChanged != null)
        OnTableChanged(this, e);
    }

    #endregion

    #region IDisposable

    bool _IsDisposed;

    public void Dispose()
    {
      // Repeated calls do nothing, so the watcher is disposed only once.
      if (_IsDisposed)
        return;
      _IsDisposed = true;
      _Watcher.Dispose();
    }

    #endregion
  }
}
