/*
 * Wraps System.DirectoryServices.AccountManagement so callers get plain UserInfo and UserGroupInfo
 * objects instead of principals tied to a directory connection. ContextExplorer owns one
 * PrincipalContext, created by its CreateDomainExplorer factories, and every lookup and search
 * runs against it; Convert turns search results into sets. Many methods catch per-item and
 * enumeration failures and record them in a bounded error queue kept separately for each thread.
 * They return partial results instead of throwing, and the caller reads the failures afterwards
 * with GetLastErrors on the same thread. Dispose releases the context and the error queues.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Threading;
using NetHelpers;

namespace D23Common.ActiveDirectory
{
    /// <summary>
    /// Equality and hash use Login alone, so HashSet&lt;UserInfo&gt; keeps one entry per account
    /// name, compared case-sensitively; an instance with a null Login, like the empty one FindUser
    /// returns on a miss, cannot be hashed.
    /// </summary>
    public class UserInfo : IEquatable <UserInfo>
    {
        public string Login;
        public string FullName;
        public string Description;
        public bool   Disabled;

        internal UserInfo(UserPrincipal user)
        {
            Login = user.SamAccountName;
            FullName = user.Name ;
            Description = user.Description ;
            // Enabled is nullable, and an unknown state counts as not disabled, so only an
            // explicit false sets Disabled.
            Disabled = user.Enabled.HasValue  && !user.Enabled.Value;
        }
        public UserInfo()
        {
        }

        public bool Equals(UserInfo other)
        {
            return Login == other.Login;
        }

        public override int GetHashCode()
        {
            return Login.GetHashCode();
        }
    }

    /// <summary>
    /// No equality override, so sets of UserGroupInfo compare by reference and the same group added
    /// twice gives two entries.
    /// </summary>
    public class UserGroupInfo
    {
        public string Name;

        internal UserGroupInfo(GroupPrincipal group)
        {
            // Name is taken from SamAccountName here, while FindGroupsForUser fills it from
            // Principal.Name, a different attribute.
            Name = group.SamAccountName;
        }
        public UserGroupInfo()
        {
        }
    }


    internal static class Convert
    {
        internal static HashSet<UserInfo> ToUserInfoSet(IEnumerable<UserPrincipal> all)
        {
            var users = new HashSet<UserInfo>();
            foreach (var user in all)
            {
                // Skips the null entries that FindGroupMembers adds when a re-lookup finds
                // nothing.
                if (user == null)
                    continue;
                users.Add(new UserInfo(user));
            }
            return users;
        }
        internal static HashSet<UserInfo> ToUserInfoSet(IEnumerable<Principal> all)
        {
            // OfType keeps only the users from a mixed principal sequence.
            return ToUserInfoSet(all.OfType<UserPrincipal>());
        }
        /// <summary>
        /// Errors are recorded at three levels: getting the enumerator returns an empty set, a
        /// failure on one item skips that item, and a failure while advancing stops with what was
        /// gathered.
        /// </summary>
        internal static HashSet<UserGroupInfo> ToGroupInfoSet(IEnumerable<Principal> all, FixedSizedConcurrentQueue<Exception> last_error_queue )
        {
            var users = new HashSet<UserGroupInfo>();
            IEnumerator<Principal> enumerator;
            try
            {
                enumerator = all.GetEnumerator();
            }
            catch (Exception exc)
            {
                last_error_queue.Enqueue(exc);
                return users;
            }
            try
            {
                using (enumerator)
                {
                    while (enumerator.MoveNext())
                    {
                        try
                        {
                            Principal p = enumerator.Current;
                            // Each principal is disposed once it has been read, whether or not it
                            // is a group.
                            using (p)
                            {
                                var group = p as GroupPrincipal;
                                if (group == null)
                                    continue;
                                users.Add(new UserGroupInfo(group));
                            }
                        }
                        catch (Exception exc)
                        {
                            last_error_queue.Enqueue(exc);
                            continue;
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                last_error_queue.Enqueue(exc);
            }

            return users;
        }
    }

    public class ContextExplorer : IDisposable
    {
        /// <summary>
        /// ThreadLocal gives each thread its own queue of the last 10 errors, so GetLastErrors and
        /// ClearLastErrors see only failures recorded on the calling thread.
        /// </summary>
        private ThreadLocal<FixedSizedConcurrentQueue<Exception>> _lastThreadLastErrors =
            new ThreadLocal<FixedSizedConcurrentQueue<Exception>>(() => new FixedSizedConcurrentQueue<Exception>(10));
        private const string DC_NAME = "DC=";
        private PrincipalContext _ctx;
        private bool _isDisposed = false;

        public static ContextExplorer CreateDomainExplorer()
        {
            var domain = FindDomainName();
            return CreateDomainExplorer(domain);
        }

        /// <summary>
        /// DirectoryEntry() binds to the default domain root, which normally has a relative name
        /// such as DC=example. When that name has no DC= part, the first component of
        /// defaultNamingContext is used instead. The text after the first DC= is returned, so
        /// DC=example and DC=example,DC=com both give example. Returns null when
        /// defaultNamingContext is empty.
        /// </summary>
        public static string FindDomainName()
        {
            string domain;
            using (var de = new System.DirectoryServices.DirectoryEntry())
                domain = de.Name;
            var index = domain.IndexOf(DC_NAME, StringComparison.OrdinalIgnoreCase);
            if (index == -1)
            {
                using (var de = new System.DirectoryServices.DirectoryEntry("LDAP://rootDSE"))
                    domain = de.Properties["defaultNamingContext"].Value as string;
                if (String.IsNullOrEmpty(domain))
                    return null;
                var components = domain.Split(',');
                if (components.Length == 0)
                    return null;
                domain = components[0];
            }
            //from last dc found get his name and return
            domain = domain.Substring(domain.IndexOf(DC_NAME, StringComparison.OrdinalIgnoreCase) + DC_NAME.Length);
            return domain;
        }

        /// <summary>
        /// A null or empty domain is handled like a failure. On failure it falls
        /// back to the current domain's name, then to the default domain context.
        /// </summary>
        public static ContextExplorer CreateDomainExplorer(string domain)
        {
            PrincipalContext ctx = null;
            try {
                if (!String.IsNullOrEmpty(domain))
                {
                    ctx = new PrincipalContext(ContextType.Domain, domain);
                }
                else
                {
                    throw new ArgumentException("domain");
                }
            }
            catch (Exception )
            {
                try
                {
                    using (var myDomain = Domain.GetCurrentDomain())
                        ctx = new PrincipalContext(ContextType.Domain, myDomain.Name);
                }
                catch (Exception )
                {
                    // Last resort: a domain context with no name uses the domain of the current
                    // machine, and an exception here is not caught and reaches the caller.
                    ctx = new PrincipalContext(ContextType.Domain);
                }
            }
            return new ContextExplorer(ctx);
        }

        public UserGroupInfo FindGroup(string name)
        {
            using (GroupPrincipal group = GroupPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, name))
            {
                // A miss returns an empty UserGroupInfo with a null Name rather than null.
                return group != null ? new UserGroupInfo(group) : new UserGroupInfo();
            }
        }
        
        public UserInfo FindUser(string name)
        {
            using (var user = UserPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, name))
            {
                // A miss returns an empty UserInfo with a null Login rather than null.
                return user != null ? new UserInfo(user) : new UserInfo();
            }
        }

        public HashSet<UserGroupInfo> FindAllGroups()
        {
            // A GroupPrincipal with no properties set acts as a query-by-example filter that
            // matches every group in the context.
            using (var filter = new GroupPrincipal(_ctx))
            using (var search_results = FindAllOfKind(filter))
            {
                var users = Convert.ToGroupInfoSet(search_results, _lastThreadLastErrors.Value);
                return users;
            }
        }

        /// <summary>
        /// Unlike FindAllGroups, errors here are not queued; they propagate to the caller.
        /// </summary>
        public HashSet<UserInfo> FindAllUsers()
        {
            using (var filter = new UserPrincipal(_ctx))
            using (var search_results = FindAllOfKind(filter))
            {
                var users = Convert.ToUserInfoSet(search_results );
                return users;
            }
        }

        public HashSet<UserInfo> FindUsersInGroup(string name, FindInGroupsMethod method)
        {
            // An exception from FindByIdentity propagates, while a missing group returns an empty
            // set.
            using (var group = GroupPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, name))
            {
                if (group == null)
                    return new HashSet<UserInfo>();
                HashSet<UserPrincipal> all = FindGroupMembers<UserPrincipal>(group, method);
                var users = Convert.ToUserInfoSet(all);
                return users;
            }
        }
        public HashSet<UserInfo> FindUsersInGroups(IEnumerable<string> group_names , FindInGroupsMethod method)
        {
            var all = new HashSet<UserPrincipal>();
            // Each name is handled on its own: an unknown group is skipped and a failing one is
            // recorded in this thread's error queue, so one bad name does not stop the rest.
            // Members are merged first and converted once, so a user in several groups appears
            // once by Login.
            foreach (var name in group_names)
            {
                try
                {
                    using (var group = GroupPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, name))
                    {
                        if (group == null)
                            continue;
                        var group_members = FindGroupMembers<UserPrincipal>(group, method);
                        all.UnionWith(group_members);
                    }
                }
                catch (Exception exc)
                {
                    _lastThreadLastErrors.Value.Enqueue(exc);
                }
            }
            var users = Convert.ToUserInfoSet(all);
            return users;
        }
        /// <summary>
        /// Walks every group in the context and lists each one's nested members looking for the
        /// user, so the cost grows with the number of groups times their sizes. FindGroupsForUser
        /// asks for the user's authorization groups instead.
        /// </summary>
        public HashSet<UserGroupInfo> FindGroupsForUser_solosh(string name)
        {
            using (var user = UserPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, name))
            {
                if (user == null)
                    return new HashSet<UserGroupInfo>();
                var groups = new HashSet<UserGroupInfo>();

                using (var group_filter = new GroupPrincipal(_ctx))
                using (var search_results = FindAllOfKind(group_filter))
                {
                    foreach (var group in search_results)
                    {
                        var actual_group = group as GroupPrincipal ;
                        if (actual_group == null)
                            continue;
                        var is_group_member = IsGroupMember(actual_group, user, FindInGroupsMethod.Recoursive);
                        if (is_group_member)
                            groups.Add(new UserGroupInfo(actual_group));
                    }
                }

                return groups;
            }
        }

        public HashSet<UserGroupInfo> FindGroupsForUser(string user_name)
        {
            var groups = new HashSet<UserGroupInfo>();
            using (var user = UserPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, user_name))
            {
                if (user == null)
                    return groups;
                // Authorization groups are the security groups, nested ones included, from the
                // user's token; a group whose Name cannot be resolved throws
                // NoMatchingPrincipalException and is skipped.
                var authorizationGroups = user.GetAuthorizationGroups();
                foreach (Principal p in authorizationGroups)
                {
                    try
                    {
                        groups.Add(new UserGroupInfo { Name = p.Name });
                    }
                    catch (NoMatchingPrincipalException)
                    {
                    }
                }

            }
            return groups;
        }

        ///<summary>
        /// Get all the errors that currently exists.
        /// The errors archive is limited to 10 errors.
        ///</summary>
        public Exception[] GetLastErrors()
        {
            // Snapshot of the calling thread's queue only; errors recorded on other threads are
            // not included.
            var res = _lastThreadLastErrors.Value.ToArray();
            return res;

        }
        ///<summary>
        /// Erases all existing errors
        ///</summary>
        public void ClearLastErrors()
        {
            Exception res;
            // Drains the queue one item at a time, and only this thread's queue is affected.
            while (_lastThreadLastErrors.Value.TryDequeue(out res))
            {

            }
        }
        ///////////////////////////////////////////////////////////////////////////////////
        //  Private
        ///////////////////////////////////////////////////////////////////////////////////

        private ContextExplorer(PrincipalContext ctx)
        {
            _ctx = ctx;

        }

        /// <summary>
        /// The searcher is disposed on return while the result set is handed back; callers
        /// enumerate it and dispose it with using.
        /// </summary>
        PrincipalSearchResult<Principal> FindAllOfKind<T>(T filter) where T : Principal
        {
            using (var searcher = new PrincipalSearcher(filter))
                return searcher.FindAll();
        }
        /// <summary>
        /// A user member is looked up again in this explorer's context, by Guid when it is known
        /// and otherwise by sAMAccountName, and the lookup gives null when nothing matches.
        /// Principals that are not users are returned as they are.
        /// </summary>
        Principal FindActualPrincipal(Principal p)
        {
            if (p is UserPrincipal)
            {
                if (p.Guid.HasValue)
                    return UserPrincipal.FindByIdentity(_ctx, IdentityType.Guid, p.Guid.ToString());
                return UserPrincipal.FindByIdentity(_ctx, IdentityType.SamAccountName, p.SamAccountName);
            }
            return p;
        }
        /// <summary>
        /// Only members of type T are kept, each replaced by its re-lookup; a failed re-lookup adds
        /// null, which the conversion to UserInfo skips. A per-member error skips that member, and
        /// an enumeration error stops the walk but keeps what was gathered; both are recorded in
        /// this thread's error queue.
        /// </summary>
        private HashSet<T> FindGroupMembers<T>(GroupPrincipal group , FindInGroupsMethod method) where T : Principal
        {
            HashSet<T> principals = new HashSet<T>();
            // Recursive expands nested groups and returns their non-group members; otherwise only
            // direct members, groups included, are listed.
            var recursive = method == FindInGroupsMethod.Recoursive;
            using (var search_results = group.GetMembers(recursive))
            {
                try
                {
                    foreach (var p in search_results)
                    {
                        try
                        {
                            if (p is T)
                                principals.Add(FindActualPrincipal(p) as T);
                        }
                        catch (Exception exc)
                        {
                            _lastThreadLastErrors.Value.Enqueue(exc);
                        }

                    }
                }
                catch (Exception exc)
                {
                    _lastThreadLastErrors.Value.Enqueue(exc);
                }
            }
            return principals;
        }

        /// <summary>
        /// Compares each member with object.Equals and stops at the first match; false covers both
        /// no match and a failed enumeration, which is recorded.
        /// </summary>
        private bool IsGroupMember( GroupPrincipal group , UserPrincipal user, FindInGroupsMethod method )
        {
            bool recursive = method == FindInGroupsMethod.Recoursive;
            using (var search_results = group.GetMembers(recursive))
            {
                try
                {
                    foreach (Principal p in search_results)
                    {
                        try
                        {
                            if (!object.Equals(p, user))
                                continue;
                            return true;

                        }
                        catch (Exception exc)
                        {
                            _lastThreadLastErrors.Value.Enqueue(exc);
                        }

                    }
                }
                catch (Exception exc)
                {
                    _lastThreadLastErrors.Value.Enqueue(exc);
                }

            }
            return false;
        }
        /////////////////////////////////////////////////////////////////////////////////////////
        // IDispose
        /////////////////////////////////////////////////////////////////////////////////////////
        public void Dispose()
        {
            // Releases the principal context and the ThreadLocal holding every thread's error
            // queue; reading the queue through this instance afterwards throws
            // ObjectDisposedException.
            if (_isDisposed)
                return;
            if (_ctx != null)
                _ctx.Dispose();
            if (_lastThreadLastErrors != null)
                _lastThreadLastErrors.Dispose();
        }
    }



}
