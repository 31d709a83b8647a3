/*
 * Queries Active Directory over LDAP for the current user's identity, the groups that user belongs
 * to, the users in a group and the list of all groups. Every search uses the domain naming context
 * as its base. The dnDomain property reads that context from RootDSE on first use and caches it in
 * _dnDomain. Single-entry lookups go through FindOne and list queries through FindAll; both
 * flatten each result to a dictionary of first attribute values, keyed by the requested attribute
 * names. Values placed into filters pass through EscapeFilterValue first, and search failures are
 * logged through FentetorException.AssertAndLog and turned into null or an empty or partial list.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using System.Text;
using Solrovan;

namespace AD
{
    /// <summary>
    /// An instance holds only the cached naming context, so one instance can serve many queries;
    /// GetCurrentUserLogin is static and needs none.
    /// </summary>
    public class AdBrowser
    {

        ///////////////////////////////////////////////////////////////////////////////////
        //  User Info
        //////////////////////////////////////////////////////////////////////////////////
        public static string GetCurrentUserLogin()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            string fullName = identity.Name;
            string exeName = System.IO.Path.GetFileName(fullName);
            return exeName;
        }
        ///////////////////////////////////////////////////////////////////////////////////
        //  Common
        //////////////////////////////////////////////////////////////////////////////////
        public string GetDomainDN()
        {
            // Reading the property runs Init on the first call, so this can reach the directory.
            return dnDomain;
        }
        /// <summary>
        /// Returns groups for user with all transitive groups
        /// </summary>
        /// <returns></returns>
        public HashSet<string> GetGroupsForCurrentUser(bool get_authorization_groups )
        {
            string user_dn = GetCurrentUserDN();
            // The matching-rule OID 1.2.840.113556.1.4.1941 (LDAP_MATCHING_RULE_IN_CHAIN) makes
            // the server follow nested membership, so a group that contains a group containing the
            // user also matches.
            string sf = String.Format("(member:1.2.840.113556.1.4.1941:={0})", EscapeFilterValue(user_dn));

            var all = FindAll(sf, str_name);
            // A group with no Name comes back from FindAll as an empty string, and duplicate names
            // collapse in the set.
            var res = new HashSet<string>(all.Select(x => x[str_name]));

            var res0 = new HashSet<string>();
            try
            {
                // Names from GetAuthorizationGroups are merged in only when requested; any
                // exception on that path is logged and the LDAP result is returned alone.
                if(get_authorization_groups )
                    res0 = FindGroupsForUserPrincipal(UserPrincipal.Current);
            }
            catch (Exception exc)
            {
                FentetorException.AssertAndLog("Exception during FindGroupsForUserPrincipal",exc );
            }

            res.UnionWith(res0);
            return res;
        }
        public List<AdUser> GetAllUsersFromGroup(string group)
        {
            // When the group is not found, GetGroupDN logs and returns null.
            string group_dn = GetGroupDN(group);
            // memberOf with the in-chain rule matches users nested at any depth below the group,
            // and objectCategory=person with objectClass=user limits the results to user accounts.
            string sf = String.Format("(&(objectCategory=person)(objectClass=user)(memberOf:1.2.840.113556.1.4.1941:={0}))",
                                    EscapeFilterValue(group_dn));

            var all = FindAll(sf, str_name, str_SAMAccountName, str_description, str_userAccountControl);
            // Bit 2 of userAccountControl is the account-disabled flag: 512 & 2 is 0, so enabled;
            // 514 & 2 is 2, so disabled. A missing value is read as 0, which means enabled.
            var res = all.Select(x => new AdUser()
                {
                    Login = x[str_SAMAccountName],
                    Description = x[str_description],
                    Enabled = ((uint.Parse(String.IsNullOrEmpty(x[str_userAccountControl]) ? "0" : x[str_userAccountControl])) & 2) == 0,
                    FullName = x[str_name]
                }).ToList();
            return res;
        }

        public List<string> GetAllGroups()
        {
            // Returns every group's name as a list without deduplication; a group with no Name
            // yields an empty string.
            var all = FindAll( "(objectCategory=group)", str_name );
            var res = all.Select(x => x[str_name]).ToList();
            return res;
        }

        ///////////////////////////////////////////////////////////////////////////////////
        //  Private
        ///////////////////////////////////////////////////////////////////////////////////
        private void Init()
        {
            AppDomain myDomain = AppDomain.CurrentDomain;
            // Sets the AppDomain principal policy so threads in this domain get a WindowsPrincipal
            // as their current principal; this side effect happens the first time any query runs.
            myDomain.SetPrincipalPolicy(
            PrincipalPolicy.WindowsPrincipal);
            // defaultNamingContext is the DN of the domain, e.g. DC=example,DC=com, and it becomes
            // the search base for every query.
            using (DirectoryEntry rootEntry = new DirectoryEntry("LDAP://RootDSE"))
                _dnDomain = rootEntry.Properties[str_defaultNamingContext].Value.ToString();
        }
        /// <summary>
        /// Returns the first match as a dictionary holding the first value of each requested field,
        /// or null when nothing matches or the search throws. A requested field that is absent on
        /// the found entry throws inside the try, so the whole call logs and returns null rather
        /// than a partial row.
        /// </summary>
        private Dictionary<string, string> FindOne(string filter, params string[] fields)
        {
            try
            {
                using (var entry = new DirectoryEntry("LDAP://" + dnDomain))
                using (var searcher = new DirectorySearcher(entry))
                {
                    // Search the entire current domain.
                    searcher.SearchScope = SearchScope.Subtree;
                    searcher.Filter = filter;
                    foreach (string x in fields)
                        searcher.PropertiesToLoad.Add(x);
                    var sr = searcher.FindOne();
                    if (sr == null)
                        return null;
                    var res = new Dictionary<string, string>();
                    foreach (string x in fields)
                        res[x] = sr.Properties[x][0].ToString();
                    return res;
                }
            }
            catch (Exception exc)
            {
                FentetorException.AssertAndLog("DirectorySearcher for current user failed ", exc);
            }
            return null;
        }
        /// <summary>
        /// Unlike FindOne, a missing or empty attribute becomes an empty string, so every row holds
        /// all requested keys.
        /// </summary>
        private List<Dictionary<string, string>> FindAll(string filter, params string[] fields)
        {
            var res = new List<Dictionary<string, string>>();
            try
            {
                using (var entry = new DirectoryEntry("LDAP://" + dnDomain))
                using (var searcher = new DirectorySearcher(entry))
                {
                    // Search the entire current domain.
                    searcher.SearchScope = SearchScope.Subtree;
                    searcher.Filter = filter;
                    // A nonzero PageSize turns on paged results, so the server returns all matches
                    // in pages of 500 instead of stopping at its per-query limit; SizeLimit 0 sets
                    // no client-side cap.
                    searcher.PageSize = 500;
                    searcher.SizeLimit = 0;
                    foreach (string x in fields)
                        searcher.PropertiesToLoad.Add(x);
                    using (var res0 = searcher.FindAll())
                    {
                    if (res0 == null)
                        return new List<Dictionary<string, string>>();
                    foreach (SearchResult sr in res0)
                    {
                        
                        // A row that throws while being read is dropped silently and the loop goes
                        // on to the next result.
                        try
                        {
                            var result_row = new Dictionary<string, string>();
                            foreach (string prop_name in fields)
                            {
                                if (!sr.Properties.Contains(prop_name) || sr.Properties[prop_name] == null)
                                {
                                    result_row[prop_name] = "";
                                    continue;
                                }
                                if (sr.Properties[prop_name].Count == 0 || sr.Properties[prop_name][0] == null)
                                {
                                    result_row[prop_name] = "";
                                    continue;
                                }
                                result_row[prop_name] = sr.Properties[prop_name][0].ToString();
                            }
                            res.Add(result_row);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    return res;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure during the search is logged and res is returned with the rows read
                // so far, so callers may get a partial list.
                FentetorException.AssertAndLog("DirectorySearcher for current user failed ", exc);
            }
            return res;
        }
        /// <summary>
        /// Tries the principal API first and falls back to an LDAP search by sAMAccountName. Throws
        /// FentetorException when neither finds the user.
        /// </summary>
        public string GetCurrentUserDN()
        {
            try
            {
                return UserPrincipal.Current.DistinguishedName;
            }
            catch (Exception exc)
            {
                FentetorException.AssertAndLog("Current.DistinguishedName failed", exc);
            }

            // Fallback path: the login part of the Windows identity is matched against
            // sAMAccountName, so login user gives (&(objectCategory=User)(sAMAccountName=user)).
            string user_login = GetCurrentUserLogin();
            string sf = String.Format("(&(objectCategory=User)({0}={1}))", str_SAMAccountName, EscapeFilterValue(user_login));
            Dictionary<string,string> all = FindOne(sf, str_DN);
            if (all == null)
                throw new FentetorException  ( "DirectorySearcher gives no result for user:" + user_login );
            return all[ str_DN ];
        }
        string GetGroupDN(string group)
        {
            // Only the escaped group name fills the filter, e.g. Sales gives
            // (&(objectCategory=group)(name=Sales)); FindOne takes the first match if several
            // groups share the name.
            string sf = String.Format("(&(objectCategory=group)(name={1}))",
                                                str_name,
                                                EscapeFilterValue(group));

            var all = FindOne(sf, str_DN);
            if (all == null)
            {
                FentetorException.AssertAndLog("Can not find DN for group: " + group);
                return null;
            }
            return all[str_DN];
        }
        HashSet<string> FindGroupsForUserPrincipal(UserPrincipal user)
        {
            var auth_groups = new HashSet<string>();
            // GetAuthorizationGroups returns the security groups, nested ones included, that the
            // user's token carries; only a failure reading one group's Name is skipped, and other
            // exceptions reach the caller.
            var authorizationGroups = user.GetAuthorizationGroups();
            foreach (Principal p in authorizationGroups)
            {
                try
                {
                    auth_groups.Add(p.Name);
                }
                catch (NoMatchingPrincipalException)
                {
                }
            }
            return auth_groups;
        
        }
        /// <summary>
        /// Escapes the characters that have a meaning in LDAP filter values as a backslash plus two
        /// hex digits, so a(b)* becomes a\28b\29\2a and cannot change the filter's structure. Null
        /// or empty input is returned as it is.
        /// </summary>
        static string EscapeFilterValue(string value)
        {
            if (String.IsNullOrEmpty(value))
                return value;
            var sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
        string dnDomain
        {
            get 
            {
                // Lazy load: the first read runs Init, and if Init throws, _dnDomain stays null so
                // the next read tries again.
                if (_dnDomain == null)
                    Init();
                return _dnDomain;
            } 
        }
        private string _dnDomain = null;
        /// <summary>
        /// LDAP attribute names, used both in PropertiesToLoad and as the keys of the result
        /// dictionaries.
        /// </summary>
        const string str_DN = "distinguishedName";
        const string str_name = "Name";
        const string str_description = "Description";
        const string str_SAMAccountName = "sAMAccountName";
        const string str_defaultNamingContext = "defaultNamingContext";
        const string str_userAccountControl = "userAccountControl";
    }


}
