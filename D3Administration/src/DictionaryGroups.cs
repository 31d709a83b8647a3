using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;

namespace D3Administration
{
    /// <summary> Groups by their string id (login), whatever its case. </summary>
    public class DictionaryGroups : ConcurrentDictionary<string, D3Group>
    {
        public DictionaryGroups()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// The groups of the "AccTypeArr" container of admin2.pwd: one container a group with the values "StrId",
        /// "FullName", "AdGroups" and "Disabled", and its rights in the container "Rights".
        /// </summary>
        public DictionaryGroups(IValueContainer groups_container)
            : this()
        {
            foreach (IValueContainer account in groups_container.Containers)
            {
                var group = new D3Group();
                foreach (IValue propertie in account.Values)
                {
                    switch (propertie.Name)
                    {
                        case "StrId":
                            group.Login = propertie.Value.ToString();
                            break;
                        case "FullName":
                            group.FullName = propertie.Value.ToString();
                            break;
                        case "AdGroups":
                            group.Description = propertie.Value.ToString();
                            break;
                        case "Disabled":
                            group.Disabled = Convert.ToBoolean(propertie.Value);
                            break;
                    }
                }
                IValueContainer rights = account.GetContainer("Rights");
                if (rights != null)
                    group.Rights = new DictionaryPermissions(rights);
                TryAdd(group);
            }
        }

        public DictionaryGroups(IEnumerable<IPrincipal> groups)
            : this()
        {
            foreach (IPrincipal group in groups)
                TryAdd((D3Group)group);
        }

        /// <summary> The groups of these names (string ids or full names); names that no group has are left out. </summary>
        internal DictionaryGroups(IEnumerable<string> names, DictionaryGroups all)
            : this()
        {
            if (names == null || all == null)
                return;
            foreach (string name in names)
            {
                D3Group group = all.FindByStrId(name)
                    ?? all.Values.FirstOrDefault(g => string.Equals(g.FullName, name, StringComparison.OrdinalIgnoreCase));
                if (group != null)
                    TryAdd(group);
            }
        }

        public bool TryAdd(D3Group group)
        {
            return !string.IsNullOrEmpty(group.Login) && TryAdd(group.Login, group);
        }

        public D3Group FindByStrId(string str_id)
        {
            D3Group group;
            return !string.IsNullOrEmpty(str_id) && TryGetValue(str_id, out group) ? group : null;
        }

        public D3Group FindAccType(D3Group group)
        {
            return FindByStrId(group.Login);
        }

        public void DestroyGroup(int index)
        {
            D3Group group;
            TryRemove(Keys.ToArray()[index], out group);
        }

        /// <summary> Whether a group takes in the members of Windows groups. </summary>
        public bool IsAdGroups()
        {
            return Values.Any(group => AdGroupsOf(group).Any());
        }

        /// <summary> The groups that take in the members of any of these Windows groups. </summary>
        public IEnumerable<D3Group> FindByAdGroups(List<string> ad_groups)
        {
            return Values.Where(group => AdGroupsOf(group).Intersect(ad_groups, StringComparer.OrdinalIgnoreCase).Any()).ToList();
        }

        private static IEnumerable<string> AdGroupsOf(D3Group group)
        {
            return (group.Description ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim());
        }
    }
}
