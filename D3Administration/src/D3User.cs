using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Administration.Base.Interfaces;

namespace D3Administration
{
    /// <summary>
    /// A user account: its password as stored (Psw) and its groups, which hold its rights. The groups are those of the
    /// administration loaded when the account is made (ControlAccess.Groups), found by the names the account keeps.
    /// </summary>
    public class D3User : IUser
    {
        /// <summary>
        /// The place of each action's bit in the allow half of a media database rights mask (DictionaryPermissions.GetRights).
        /// </summary>
        private static readonly DbAction[] DbActionBits =
            { DbAction.Create, DbAction.Delete, DbAction.Edit, DbAction.View, DbAction.OutOfOrder, DbAction.TeamEdit };

        private IEnumerable<string> _strGroups;

        public D3User()
        {
            Groups = new DictionaryGroups();
        }

        public D3User(string login, string psw) : this()
        {
            Login = login;
            Psw = psw;
        }

        /// <summary> groups: the string ids of the account's groups, separated by ';'. </summary>
        public D3User(string login, string full_name, string description, bool disabled, string psw, string groups)
            : this(login, psw)
        {
            FullName = full_name;
            Description = description;
            Disabled = disabled;
            StrGroups = (groups ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).ToList();
        }

        public string Login { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        public bool Disabled { get; set; }

        public string Psw { get; set; }

        /// <summary> The names (string ids or full names) of the account's groups; setting them finds the groups. </summary>
        public IEnumerable<string> StrGroups
        {
            get { return _strGroups; }
            set
            {
                _strGroups = value;
                Groups = new DictionaryGroups(value, ControlAccess.AccessInstance?.Groups);
            }
        }

        public DictionaryGroups Groups { get; private set; }

        /// <summary>
        /// The password as the user types it. The administration keeps passwords as they are typed (admin2.pwd as a whole
        /// is encoded, see ControlAccess.LoadAdmin2); a missing password is the empty one.
        /// </summary>
        public static string DecodePsw(string psw)
        {
            return psw ?? string.Empty;
        }

        public static string DecodePsw(IUser user)
        {
            return DecodePsw((user as D3User)?.Psw);
        }

        /// <summary> Whether the account is in the administrators' group. </summary>
        public bool IsAdmin()
        {
            return Groups.Values.Any(group => !group.Disabled &&
                string.Equals(group.Login, ControlAccess.GROUP_STR_ID_ADMIN, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A group that denies the right denies it; else a group that allows it allows it; else the right's registered
        /// default decides. Disabled groups do not count.
        /// </summary>
        public bool Test(IPermission permission)
        {
            if (permission?.UID == null)
                return false;
            bool allowed = false;
            foreach (D3Group group in Groups.Values.Where(group => !group.Disabled))
            {
                IPermission right;
                if (!group.Rights.TryGetValue(permission.UID, out right))
                    continue;
                if (right.DefaultState == PermissionState.Deny)
                    return false;
                allowed |= right.DefaultState == PermissionState.Allow;
            }
            ControlAccess access = ControlAccess.AccessInstance;
            return allowed || access != null && access.GetDefaultPermissionState(permission.UID) == PermissionState.Allow;
        }

        /// <summary> Whether the media database rights of the account allow the action on the partition and category. </summary>
        public bool TestDb(uint action, uint ph_type, int cat_type, string cat_name, bool archive)
        {
            int bit = Array.IndexOf(DbActionBits, (DbAction)action);
            ControlAccess access = ControlAccess.AccessInstance;
            if (bit < 0 || access == null)
                return false;
            return (access.DictionaryMdb.GetRights(Login, ph_type, cat_name, cat_type, archive) & (1u << bit)) != 0;
        }
    }
}
