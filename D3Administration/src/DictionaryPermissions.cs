/*
 * Keeps permissions in a concurrent, case-insensitive map keyed by UID. The map is filled from a
 * container of group records, from a sequence of permissions, or left empty. Records from a
 * container become ResourcePermission entries, with a resource, resource-type or no context chosen
 * from the fields present. Entries that are MdbPermission carry an MdbInfo, and GetRights filters
 * those by user, archive flag, partition type and catalog. It then merges them level by level,
 * from general to specific, into one 32-bit mask whose high and low 16-bit halves oppose each
 * other.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;
using System.Linq;
namespace D3Administration
{
    public class DictionaryPermissions : ConcurrentDictionary<string, IPermission>
    {
        public const uint CAT_TYPE_NORMAL = 0x00000000;
        public const uint CAT_TYPE_UNDEF = 0x00000001;
        /// <summary>
        /// Only the constructor taking a sequence of permissions sets this; the other constructors
        /// leave it null.
        /// </summary>
        private readonly D2Settings _Settings;

        public DictionaryPermissions(IValueContainer container)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            LoadFromIValueContainer(container);
        }

        public DictionaryPermissions() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
        public DictionaryPermissions(IEnumerable<IPermission> container, D2Settings settings)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            _Settings = settings;
            foreach (IPermission r in container)
            {
                TryAdd(r);
            }
        }

        #region Access

        /// <summary>
        /// Both overloads scan every value and compare UID with case-sensitive equality, unlike the
        /// case-insensitive key lookup used by TryAdd and TryGetValue.
        /// </summary>
        public bool IsPresent(IPermission src)
        {
            var p = Values.ToArray().Any(permission => permission.UID == src.UID);
            return p;
        }
        public bool IsPresent(string permission_id)
        {
            var p=Values.Any(permission => permission.UID == permission_id);
            return p;
        }
        /// <summary>
        /// Rejects a null or empty UID. A UID already present, ignoring case, returns false and
        /// keeps the earlier entry.
        /// </summary>
        public bool TryAdd(IPermission permission)
        {
            return !string.IsNullOrEmpty(permission.UID) && TryAdd(permission.UID, permission);
        }
        /// <summary>
        /// Entries with a zero Rights mask are never stored, so they cannot occupy a level slot in
        /// GetRights.
        /// </summary>
        public bool TryAdd(MdbInfo info,PermissionState state)
        {
            return info.Rights != 0 && TryAdd(new MdbPermission(info,state));
        }
        #endregion
        /// <summary>
        /// Each child container is one record. Only the rightcode, resid, restype and perm
        /// properties are read, and any other property is ignored.
        /// </summary>
        private void LoadFromIValueContainer(IValueContainer groups_container)
        {
            foreach (var group in groups_container.Containers)
            {
                string rightcode="",
                resid="",
                restype="";
                object perm = "";
                foreach (var propertie in group.Values)
                {
                    switch (propertie.Name)
                    {
                        case "rightcode":
                            rightcode = propertie.Value.ToString();
                            break;
                        case "resid":
                            resid = propertie.Value.ToString();
                            break;
                        case "restype":
                            restype = propertie.Value.ToString();
                            break;
                        case "perm":
                            perm = propertie.Value.ToString();
                            break;
                    }
                }
                IPermissionContext resource_context = null;
                PermissionState state = 0;
                // Only values equal to Allow or Deny are kept. Any other number, or text that
                // fails to parse, leaves the state at 0.
                if (!string.IsNullOrEmpty(perm.ToString()))
                {
                    int _state;
                    int.TryParse(perm.ToString(), out _state);
                    switch (_state)
                    {
                        case (int)PermissionState.Allow:
                        case (int)PermissionState.Deny:
                            state = (PermissionState)_state;
                            break;
                    }
                }
                // resid wins and gets a resource context; otherwise restype gets a type context;
                // otherwise rightcode becomes the UID with no context. For example, resid "",
                // restype "T" and rightcode "5" give UID "T" with a type context.
                string uid;
                if (!string.IsNullOrEmpty(resid))
                {
                    resource_context=new PermissionContextResource(resid, restype);
                    uid = resid;
                }
                else if (string.IsNullOrEmpty(resid) && !string.IsNullOrEmpty(restype))
                {
                    resource_context=new PermissionContextResourceType(restype);
                    uid = restype;
                }
                else
                    uid = rightcode;

                // A record with none of the three fields set is skipped.
                if (string.IsNullOrEmpty(uid))
                    continue;
                ResourcePermission resource_permission;
                if (resource_context == null)
                    resource_permission = new ResourcePermission(uid, null, null, state);
                else
                {
                    // With a context, rightcode becomes rightcode plus UID. In the example above,
                    // "5" becomes "5T"; an empty rightcode stays empty.
                    if (!string.IsNullOrEmpty(rightcode) && !string.IsNullOrEmpty(uid)) rightcode = rightcode + uid;
                    resource_permission = new ResourcePermission(uid, rightcode, resource_context, state);
                }
                // When two records produce the same UID, the first one stays and the later one is
                // only logged.
                if (!TryAdd(resource_permission))
                {
                    Debug.WriteLine(LogLevelEnum.Info, string.Format("TryAdd(per) {0} {1}",resource_permission.UID,resource_permission.DisplayName));
                }
            }
        }

        #region Rights

        /// <summary>
        /// Returns null unless the permission is an MdbPermission whose context is a
        /// PermissionContextMdb holding an MdbInfo.
        /// </summary>
        private MdbInfo GetMdbInfo(IPermission permission)
        {
            var mdb_permission = permission as MdbPermission;
            if (mdb_permission == null)
                return null;
            var res_mdb = mdb_permission.MdbContext as PermissionContextMdb;
            if (res_mdb == null)
                return null;
            var info = res_mdb.MdbInfo as MdbInfo;
            if (info == null)
                return null;
            return info;
        }
        /// <summary>
        /// Returns 0 for an empty user. Each matching entry's Rights go into a slot by level. The
        /// slots are then merged in order: a slot's bits first clear their mirror image in the
        /// opposite half, then are added. For example, 0x00000001 from a general slot followed by
        /// 0x00010000 from a catalog slot yields 0x00010000.
        /// </summary>
        public uint GetRights(string user, uint type, string cat_name, int cat_type, bool archive, uint exact_mask_ptr = 0x00000000)
        {
            if (string.IsNullOrEmpty(user))
                return 0;
            if (!string.IsNullOrEmpty(cat_name))
                if (cat_type == CAT_TYPE_UNDEF) // запросили по умолчанию? 
                    // тогда игнорируем назвние каталога
                {
                    cat_name = "";
                }
            // Slots run from index 0 to 99, which is level plus 2. A general entry is level -2, a
            // partition-type entry is -1, and CAT_TYPE_UNDEF is 0. A named catalog uses its depth,
            // so "A" shares level 0 with undefined entries. Deeper levels are dropped.
            uint[] rights = new uint[100];
            int max_range = -1;
            // Set when low-half bits apply, either from a descendant catalog of the requested one
            // or in the merged result. It adds 0x8000 to the answer.
            bool has_blank_rights = false;
            foreach (IPermission permission in Values)
            {
                var mdb_info = GetMdbInfo(permission);
                if (mdb_info == null)
                    continue;
                if (mdb_info.UserName != user ||
                    mdb_info.Archive != archive)
                    continue;
                if (mdb_info.PartitionEnumType != 0 &&
                    mdb_info.PartitionEnumType != type)
                    continue;
                // A named catalog with CatType 0 applies only if it equals the requested catalog
                // or is its ancestor. With an empty request, every such entry is skipped, but any
                // of them with low-half bits still sets has_blank_rights.
                if (mdb_info.CatType == 0 &&
                    !string.IsNullOrEmpty(mdb_info.CatName))
                {
                    bool catname_equals = mdb_info.CatName == cat_name;
                    if (!has_blank_rights && !catname_equals && CatNames.IsParentChild(cat_name, mdb_info.CatName))
                    {
                        has_blank_rights = (mdb_info.Rights & 0x0000ffff) != 0;
                    }
                    if (!catname_equals && !CatNames.IsParentChild(mdb_info.CatName, cat_name))
                        continue;
                }
                // A nonzero CatType must match the requested cat_type exactly.
                if (mdb_info.CatType != 0 &&
                    mdb_info.CatType != cat_type)
                    continue;
                int i = -2;
                if (mdb_info.CatType == CAT_TYPE_UNDEF)
                    i = 0;
                else if (!string.IsNullOrEmpty(mdb_info.CatName))
                    i = CatNames.GetLevel(mdb_info.CatName);
                else if (mdb_info.PartitionEnumType != 0)
                    i = -1;
                i += 2; // от -2 до 97 = общее число 100, giving us a -2 shift.
                if (i < 100)
                {
                    // At most one entry per slot is expected; outside debug builds, a later entry
                    // overwrites an earlier one.
                    Debug.Assert(rights[i] == 0);
                    rights[i] = (uint)mdb_info.Rights;
                    max_range = Math.Max(max_range, i);
                }
                if (exact_mask_ptr != 0 && mdb_info.PartitionEnumType == type && (mdb_info.CatType != 0 || mdb_info.CatName == cat_name) && mdb_info.CatType == cat_type)
                {
                    exact_mask_ptr |= (uint)mdb_info.Rights;
                }
            }
            uint ret_val = 0;
            // Walks from the most general slot to the most specific, so more specific levels
            // override conflicting bits set earlier.
            for (int i = 0; i <= max_range; i++)
            {
                // Группа 12 формирует -- группа 34
                // Группа 34 формирует -- группа 12
                // Смешивание: левое пересекается с правым
                ret_val = ~(rights[i] << 16 | rights[i] >> 16) & ret_val; // Применить группа 12 -- > группа 34 
                ret_val = rights[i] | ret_val;
            }
            if (!has_blank_rights) has_blank_rights = (ret_val & 0x0000ffff) != 0;
            if (has_blank_rights) ret_val |= 0x8000;
            // The expected result has no bit set in both the high half and its mirror in the low
            // half.
            Debug.Assert((ret_val & ret_val >> 16) == 0);
            return ret_val;
        }

        #endregion
    }
}
