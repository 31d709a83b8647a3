/*
 * Keeps user accounts in a concurrent map keyed by login, ignoring case. The map is built from a
 * container of account records or from a sequence of principals. On top of the map it offers a
 * password check, position-based access, and queries for an administrator and for unique logins
 * and full names. Those last three queries pass over disabled accounts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using System.Linq;
using IUser = TORBEVIA.Administration.Base.Interfaces.IUser;

namespace D3Administration
{

    public class DictionaryUsers : ConcurrentDictionary<string, IUser>
    {

        public DictionaryUsers(IValueContainer groups_container)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            LoadFromIValueContainer(groups_container);
        }

        /// <summary>
        /// Each principal is cast to IUser, so one that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        public DictionaryUsers(IEnumerable<IPrincipal> users)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            foreach (IPrincipal user in users)
            {
                TryAdd((IUser)user);
            }
        }

        #region Users

        public bool TryAdd(IUser user)
        {
            // An empty login is refused. A duplicate login, ignoring case, returns false and keeps
            // the first account.
            return !string.IsNullOrEmpty(user.Login) && TryAdd(user.Login, user);
        }
        public bool TryAdd(string login, string full_name, string description, bool disabled, string psw, string groups)
        {
            return !string.IsNullOrEmpty(login) && TryAdd(new D3User(login, full_name, description, disabled, psw, groups));
        }

        /// <summary>
        /// Each child container is one account. Missing properties stay as empty strings or false,
        /// and Disabled goes through Convert.ToBoolean, so a bool or the text "True" or "False" is
        /// accepted.
        /// </summary>
        public void LoadFromIValueContainer(IValueContainer groups_container)
        {
            foreach (IValueContainer account in groups_container.Containers)
            {
                string login = "", full_name = "", descr = "", psw = "", groups = "";
                bool disabled = false;
                foreach (IValue propertie in account.Values)
                {
                    switch (propertie.Name)
                    {
                        case "Login":
                            login = propertie.Value.ToString();
                            break;
                        case "FullName":
                            full_name = propertie.Value.ToString();
                            break;
                        case "Descr":
                            descr = propertie.Value.ToString();
                            break;
                        case "Disabled":
                            disabled = Convert.ToBoolean(propertie.Value);
                            break;
                        case "Psw":
                            psw = propertie.Value.ToString();
                            break;
                        case "Group":
                            groups = propertie.Value.ToString();
                            break;
                    }
                }
                // An account without a login is dropped silently by TryAdd.
                TryAdd(login, full_name, descr, disabled, psw, groups);
            }
        }

        /// <summary>
        /// Only D3User accounts can pass. An empty password matches only an empty stored one.
        /// Otherwise the stored value is passed through D3User.DecodePsw and compared exactly. An
        /// unknown login or a mismatch yields null.
        /// </summary>
        public IUser TestUser(string login, string psw)
        {
            IUser user = GetUser(login);
            var c_user = user as D3User;
            if (c_user == null)
                return null;
            if (string.IsNullOrEmpty(psw) && string.IsNullOrEmpty(c_user.Psw))
                return user;
            if (!string.IsNullOrEmpty(psw) && D3User.DecodePsw(c_user.Psw) == psw)
                return user;
            return null;
        }


        public int User_GetItemCount()
        {
            return Count;
        }
        /// <summary>
        /// Positions come from a new snapshot on each call, so an index from User_GetAt refers to
        /// the same user only while the map is unchanged. An index out of range throws.
        /// </summary>
        public void User_Destroy(int index)
        {
            IUser i;
            TryRemove(Keys.ToArray()[index], out i);
        }
        public IUser User_GetAt(int index)
        {
            return Values.ToArray()[index];
        }

        public void User_DestroyAll()
        {
            Clear();
        }

        /// <summary>
        /// Returns null when the login is absent; the lookup ignores case.
        /// </summary>
        public IUser GetUser(string login)
        {
            IUser user;
            TryGetValue(login, out user);
            return user;
        }

        #endregion

        #region Admin

        /// <summary>
        /// Returns an enabled D3User whose IsAdmin is true, skipping the ignored account by
        /// reference. Enumeration order is not defined, so which admin comes back when there are
        /// several is not fixed.
        /// </summary>
        public IUser GetFirstAdmin(IUser acc_user_ignore = null)
        {
            foreach (IUser user in Values)
            {
                if (user.Disabled) continue;
                if (acc_user_ignore != null && user == acc_user_ignore)
                {
                    continue;
                }
                var d_user = user as D3User;
                if (d_user != null && d_user.IsAdmin())
                    return user;
            }
            return null;
        }
        /// <summary>
        /// Disabled accounts and the ignored account never count as a clash, and the comparison
        /// ignores case. A null value ends the scan and reports the login as unique.
        /// </summary>
        public bool IsLoginUnique(string login, IUser acc_user_ignore)
        {
            foreach (var user in Values)
            {
                if (user == null)
                    break;
                if (user == acc_user_ignore)
                {
                    continue;
                }
                if (user.Disabled) continue;
                if (string.Compare(user.Login, login, StringComparison.OrdinalIgnoreCase) == 0)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Applies the same rules as IsLoginUnique, but to FullName.
        /// </summary>
        public bool IsFullNameUnique(string full_name, IUser acc_user_ignore)
        {
            foreach (var user in Values)
            {
                if (user == null)
                    break;
                if (user == acc_user_ignore)
                {
                    continue;
                }
                if (user.Disabled) continue;
                if (String.Compare(user.FullName, full_name, StringComparison.OrdinalIgnoreCase) == 0)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
