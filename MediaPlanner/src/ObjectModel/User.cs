/*
 * Represents an application user with login details and group memberships; the role flags are
 * derived on each read from the groups the user has been added to, and a user can hold several
 * roles at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MediaPlanner.ObjectModel
{
    public class User : BusinessEntity
    {
        private string login;
        private string fullName;
        private string description;

        private readonly List<UserGroup> groups;

        public User()
        {
            groups = new List<UserGroup>();
        }

        public User(int id) : base(id)
        {
            groups = new List<UserGroup>();
        }

        public string Login
        {
            get { return login; }
            set { login = value; }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public void AddToGroup(UserGroup group)
        {
            // Duplicates are detected with UserGroup's own equality, so a group added twice is
            // stored once.
            if (!groups.Contains(group))
                groups.Add(group);        
        }

        public bool IsSalesManager
        {
            get { return groups.Exists(g => g.IsSaleManagersGroup()); }
        }

        public bool IsChiefManager
        {
            get { return groups.Exists(g => g.IsChiefManagersGroup()); }
        }

        public bool IsTrafficManager
        {
            get { return groups.Exists(g => g.IsTrafficManagersGroup()); }
        }

        public bool BelongToPredefinedGroup()
        {
            // True as soon as any one group is a sales, chief or traffic managers group; with no
            // groups every role check is false.
            return groups.Exists(g => g.IsSaleManagersGroup() 
                || g.IsChiefManagersGroup() 
                || g.IsTrafficManagersGroup() );
        }

        public override string ToString()
        {
            // Null until FullName is set.
            return FullName;
        }
    }
}
