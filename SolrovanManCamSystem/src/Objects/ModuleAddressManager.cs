/*
 * Keeps an in-memory list of module addresses. Modules are added by name with a generated id or as
 * ready-made objects, looked up by name or id, and saved to or loaded from an IValueContainer
 * under a count key plus "Module_{index}\Field" keys. ModuleList returns the live list, so changes
 * made through it skip the duplicate-name check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.ManCamSystem.Objects
{
    public class ModuleAddressManager
    {
        List<IModuleAddress> ModuleAddressList = new List<IModuleAddress>();
        public ModuleAddressManager()
        {
        }
        /// <summary>
        /// Returns the field itself rather than a copy.
        /// </summary>
        public List<IModuleAddress> ModuleList
        {
            get
            {
                return ModuleAddressList;
            }
        }

        /// <summary>
        /// Ignores duplicate names. The new id is one more than the largest id in the list, so it
        /// does not equal an id already in the list. Example: ids 1, 3; adding one gives 4.
        /// </summary>
        public void AddModule(string module, ModuleAddressType addType = ModuleAddressType.SolrovanEvt)
        {
            // Names are compared with ==, which is ordinal and case-sensitive.
            if (ModuleAddressList.Exists(addr => addr.ModuleName == module))
                return;

            // The name is also stored as the address. On an empty list, DefaultIfEmpty(0) yields
            // 0, so the first id is 1.
            ModuleAddressList.Add(new ModuleAddress(ModuleAddressList.Select(addr => addr.Id).DefaultIfEmpty(0).Max() + 1, module, module, addType));
        }

        /// <summary>
        /// No duplicate check; the module's own id is kept, even if that id is already in the list.
        /// </summary>
        public void AddModule(IModuleAddress module)
        {
            ModuleAddressList.Add(module);
        }

        /// <summary>
        /// Removes every entry with that id, or none if there is no match.
        /// </summary>
        public void RemoveModule(int id)
        {
            ModuleAddressList.RemoveAll(addr => addr.Id == id);
        }

        public void RemoveAll()
        {
            ModuleAddressList.Clear();
        }

        /// <summary>
        /// Find module by name
        /// </summary>
        public IModuleAddress GetModuleByName(string moduleName)
        {
            // Returns the first match, or null when no module has that name.
            return ModuleAddressList.Find(addr => addr.ModuleName == moduleName);
        }

        public void UpdateModuleAddress(int id, string address)
        {
            IModuleAddress moduleAddress = ModuleAddressList.Find(addr => addr.Id == id);
            // Find returns null for an unknown id, so the id must be in the list.
            moduleAddress.Address = address;
        }

        #region Save and Load ModuleAddressList
        /// <summary>
        /// Clears the list first, so afterwards it holds only the stored entries, with their stored
        /// ids. If GetValue returns null for the count, Convert.ToInt32 gives 0 and the list stays
        /// empty.
        /// </summary>
        public void Load(Solrovan.IValueContainer rootNode)
        {
            this.RemoveAll();

            int cnt = Convert.ToInt32(rootNode.GetValue("CountOfModuleAddress")); //구조체 객체 개수를 알려 준다.
            for (int idx = 0; idx < cnt; idx++)
            {
                // Example: idx 2 reads keys such as "Module_2\Id" and "Module_2\Address".
                string valuKind = String.Format("Module_{0}", idx);
                IModuleAddress addr = new ModuleAddress();
                addr.Id = Convert.ToInt32(rootNode.GetValue(String.Format("{0}\\Id", valuKind)));
                addr.ModuleName = rootNode.GetValue(String.Format("{0}\\ModuleName", valuKind)).ToString();
                addr.Address = rootNode.GetValue(String.Format("{0}\\Address", valuKind)).ToString();
                addr.AddressType = (ModuleAddressType)Convert.ToInt32(rootNode.GetValue(String.Format("{0}\\ModuleAddressType", valuKind)));

                // Uses the object overload, so stored ids are kept and names are not checked for
                // duplicates.
                this.AddModule(addr);
            }
        }

        /// <summary>
        /// Entries are written at indexes 0 to Count-1 along with the count. Keys left over from a
        /// longer earlier save are not removed, but Load reads only Count entries.
        /// </summary>
        public void Save(Solrovan.IValueContainer rootNode)
        {
            rootNode.SetValue("CountOfModuleAddress", this.ModuleAddressList.Count);
            for (int idx = 0; idx < this.ModuleAddressList.Count; idx++)
            {
                IModuleAddress addr = this.ModuleAddressList[idx];
                string valuKind = String.Format("Module_{0}", idx);
                rootNode.SetValue(String.Format("{0}\\Id", valuKind), addr.Id);
                rootNode.SetValue(String.Format("{0}\\ModuleName", valuKind), addr.ModuleName);
                rootNode.SetValue(String.Format("{0}\\Address", valuKind), addr.Address);
                // The enum is stored as an int; Load casts it back.
                rootNode.SetValue(String.Format("{0}\\ModuleAddressType", valuKind), Convert.ToInt32(addr.AddressType));
            }
        }
        #endregion
    }
}
