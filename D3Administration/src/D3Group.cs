using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;

namespace D3Administration
{
    /// <summary>
    /// A group of users (an access type): its login is the group's string id, its description the names of the Windows
    /// (Active Directory) groups whose members it takes in, separated by ';'. Rights holds the rights that a scope knows,
    /// UnknownRights those that no scope has registered yet (ControlAccess moves them).
    /// </summary>
    public class D3Group : IPrincipal
    {
        public D3Group()
        {
            Rights = new DictionaryPermissions();
            UnknownRights = new DictionaryPermissions();
        }

        public D3Group(string login, string full_name, string description, bool disabled) : this()
        {
            Login = login;
            FullName = full_name;
            Description = description;
            Disabled = disabled;
        }

        public string Login { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        public bool Disabled { get; set; }

        public DictionaryPermissions Rights { get; internal set; }

        public DictionaryPermissions UnknownRights { get; private set; }

        /// <summary> Gives the group the right, allowed, in place of any state it had. </summary>
        public void AllowRight(ResourcePermission permission)
        {
            permission.DefaultState = PermissionState.Allow;
            Rights[permission.UID] = permission;
        }
    }
}
