/*
 * Forms a node in a tree of permission scopes. Each node owns a rights dictionary, child groups
 * keyed by UID, and a registry of resource instances. Searches check the node's own rights first,
 * then recurse depth-first through a snapshot of the children. GetDefaultPermissionState chains
 * FindScopeByRight and FindRegisteredRight to reach a right's default state. Rights and Nested are
 * built lazily, each under its own lock, while Resources is created on the first registration.
 * AddRight stores a new ResourcePermission and then notifies ControlAccess that the known rights
 * changed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace D3Administration
{
    public class PermissionGroup: IPermissionGroup, IUnique, IDisposable
    {
        /// <summary>
        /// Separate locks let the two lazy initializations proceed without blocking each other.
        /// </summary>
        private readonly object _lockRights = new object();
        private readonly object _lockNested = new object();

        private DictionaryPermissions _rights;
        private ConcurrentDictionary<string, PermissionGroup> _nested;

        private string _UID;
        private string _displayName;
        private ConcurrentDictionary<string, IResourceInstance> _resources;

        public string UID
        {
            get => _UID;
            private set => _UID = value;
        }

        public string DisplayName
        {
            get => _displayName;
            private set => _displayName = value;
        }

        public ConcurrentDictionary<string, IResourceInstance> Resources
        {
            get => _resources;
            private set => _resources = value;
        }

        /// <summary>
        /// The outer check skips the lock once the map exists. The inner check makes racing threads
        /// share a single map.
        /// </summary>
        public ConcurrentDictionary<string, PermissionGroup> Nested
        {
            get
            {
                if (_nested == null)
                {
                    using (new DbgLock(_lockNested))
                    {
                        if (_nested == null)
                        {
                            _nested = new ConcurrentDictionary<string, PermissionGroup>();
                        }
                    }
                }
                return _nested;
            }
        }

        /// <summary>
        /// Built empty, so it has no settings; same double-checked pattern as Nested.
        /// </summary>
        public DictionaryPermissions Rights
        {
            get
            {
                if (_rights == null)
                {
                    using (new DbgLock(_lockRights))
                    {
                        if (_rights == null)
                        { 
                            _rights = new DictionaryPermissions();
                            
                        }
                    }
                }
                return _rights;
            }
        }

        public PermissionGroup(string unique_name,string name)
        {
            UID = unique_name;
            DisplayName = name;
        }
        /// <summary>
        /// The parameterless constructor names the group "All" for both UID and display name.
        /// </summary>
        public PermissionGroup()
        {
            UID = "All";
            DisplayName = "All";
        }

        /// <summary>
        /// Returns the group that directly holds the right, or null. The match uses IsPresent's
        /// case-sensitive UID comparison.
        /// </summary>
        public PermissionGroup FindScopeByRight(string permission_id)
        {
            if (Rights.IsPresent(permission_id)) return this;
            PermissionGroup[] nestedGroups = Nested.Values.ToArray();
            foreach (PermissionGroup permission_scope in nestedGroups)
            {
                PermissionGroup ret_val = permission_scope.FindScopeByRight(permission_id);
                if (ret_val != null) return ret_val;
            }
            return null;
        }
        /// <summary>
        /// Uses a keyed, case-insensitive lookup at each level, then recurses into the children.
        /// </summary>
        public IPermission FindRegisteredRight(string permission_id)
        {
            IPermission ret_val;
            if (Rights.TryGetValue(permission_id, out ret_val)) return ret_val;
            PermissionGroup[] nestedGroups = Nested.Values.ToArray();
            foreach (PermissionGroup permission_scope in nestedGroups)
            {
                ret_val = permission_scope.FindRegisteredRight(permission_id);
                if (ret_val != null) return ret_val;
            }
            return null;
        }

        /// <summary>
        /// Only the leading digits are used: "12abc" looks up "12", while "x12" gives an empty id
        /// and so Absent. The right is then fetched from the scope that holds it.
        /// </summary>
        public PermissionState GetDefaultPermissionState(string permission_id)
        {
            string id = "";
            foreach (char c in permission_id)
            {
                if (char.IsDigit(c)) id += c;
                else
                    break;
            }
            if (string.IsNullOrEmpty(id)) return PermissionState.Absent;
            PermissionGroup scope = FindScopeByRight(id);
            if (scope == null) return PermissionState.Absent;
            IPermission right = scope.FindRegisteredRight(id);
            if (right != null) return right.DefaultState;
            return PermissionState.Absent;
        }

        /// <summary>
        /// Produces "Право: " followed by the group name and a colon, then the permission name. For
        /// example, group "Docs" and permission "Read" give "Право: Docs:Read". The name gets an
        /// "Unregistered right:" prefix when the tree lookup yields null or empty by IsNullOrEmpty.
        /// A null UID leaves the name part empty.
        /// </summary>
        public string GetRightFullName(IPermission permission)
        {
            string unregestered = null;
            if (permission.UID != null)
            {
                IPermission right = FindRegisteredRight(permission.UID);
                unregestered = right.IsNullOrEmpty() ? "Unregistered right:" + permission.DisplayName : permission.DisplayName;
            }
            string right_name = "Право: ";
            if (!string.IsNullOrEmpty(DisplayName)) right_name += DisplayName + ":";
            right_name += unregestered;
            return right_name;
        }

        /// <summary>
        /// Returns false if a child with that UID already exists, and the new group is discarded.
        /// </summary>
        public bool AddScope(string unique_name, string name)
        {
            PermissionGroup group = new PermissionGroup(unique_name,name);
            return Nested.TryAdd(unique_name,group);
        }

        public bool AddScope(PermissionGroup name)
        {
            return Nested.TryAdd(name.UID, name);
        }

        public void RegisterResource(IResourceInstance i_resource_instance)
        {
            // A resource whose UID is already registered is ignored.
            if (Resources == null) Resources = new ConcurrentDictionary<string, IResourceInstance>();
            Resources.TryAdd(i_resource_instance.UID,i_resource_instance);
        }

        /// <summary>
        /// Expects an earlier RegisterResource call; before one, Resources is null. A missing UID
        /// is only logged.
        /// </summary>
        public void UnregisterResource(IResourceInstance i_resource_instance)
        {
            IResourceInstance ret_val;
            if (!Resources.TryRemove(i_resource_instance.UID,out ret_val))
            {
                Debug.WriteLine(LogLevelEnum.Info, "Удалить ресурс не получилось");
            }
        }

        /// <summary>
        /// Searches direct children only. An exact UID match wins; failing that, it takes a child
        /// whose UID contains group_id, so "Adm" can find "Admin".
        /// </summary>
        public PermissionGroup FindByScopeId(string group_id)
        {
            PermissionGroup[] nestedGroups = Nested.Values.ToArray();
            foreach (PermissionGroup group in nestedGroups)
            {
                if (group.UID == group_id)
                    return group;
            }
            foreach (PermissionGroup group in nestedGroups)
            {
                if (group.UID.Contains(group_id))
                    return group;
            }
            return null;
        }
        /// <summary>
        /// Appends without clearing, in pre-order. The count returned is the whole list length,
        /// including entries the caller passed in.
        /// </summary>
        public int GetAllRightIds(ref List<string> ids)
        {
            ids.AddRange(Rights.Values.Select(right => right.UID));
            foreach (var permission_scope in Nested.Values)
            {
                permission_scope.GetAllRightIds(ref ids);
            }
            int res = ids.Count;
            return res;
        }

        /// <summary>
        /// Collects only ResourcePermission rights whose context is a resource-type context,
        /// appending through the whole subtree.
        /// </summary>
        public int GetAllResourceTypeIds(ref List<IResourceType> ids)
        {
            foreach (IPermission right in Rights.Values)
            {
                var resource_right = right as ResourcePermission;
                if (resource_right == null)
                {
                    continue;
                }
                var c_res_type =
                    resource_right.Context as IPermissionContextResourceType;
                if (c_res_type == null)
                {
                    continue;
                }
                ids.Add(c_res_type.Type);
            }
            foreach (var permission_scope in Nested.Values)
            {
                permission_scope.GetAllResourceTypeIds(ref ids);
            }
            return ids.Count;
        }

        /// <summary>
        /// Добавляет право с именем name.
        /// </summary>
        /// <param name="unique_right_id">Устанавливаемый идентификатор права</param>
        /// <param name="name">Имя присваиваемое праву. Отображается в редакторе прав</param>
        /// <param name="permission_state">Флаг прав по умолчанию. Значение -1 не допускается</param>
        public void AddRight(string unique_right_id, string name, PermissionState permission_state)
        {
            // An empty id is only logged, and execution continues.
            if (string.IsNullOrEmpty(unique_right_id))
            {
                Debug.WriteLine(LogLevelEnum.Info,"unique_right_id Is Null Or Empty");
            }
            // The value -1 is refused with a log entry only; no exception is thrown.
            if ((int) permission_state == (-1))
            {
                Debug.WriteLine(LogLevelEnum.Info,"Default right permission can only be ALLOW or DENY");
            }
            else
            { 
                IPermission permission = new ResourcePermission(name, unique_right_id, null, permission_state);
                Rights.TryAdd(permission);
                // The notification fires even when TryAdd refused a duplicate.
                ControlAccess.AccessInstance.OnKnownRightsUpdate();
            }
        }

        /// <summary>
        /// The Rights and Nested getters create empty maps on access, so those two checks always
        /// pass. Child groups are removed from this group but are not disposed.
        /// </summary>
        public void Dispose()
        {
            if (Rights != null)
                Rights.Clear(); 
            
            if (Nested != null)
                Nested.Clear();
            if (Resources != null)
                Resources.Clear();
        }
    }
}
