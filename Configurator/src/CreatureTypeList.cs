/*
 * Holds the known creatable types, each identified by its TypeInfo.UID, under a lock on the list
 * itself. FillFromExportFactory replaces the whole content with the types built from MEF export
 * factories, and the getters hand out copies so callers can enumerate without holding the lock.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace Configurator
{
	//-------------------------------------------коллекция типов-----------------------------------------------
	class CreatureTypeList {

		List<CreatureTypeCreator> types = new List<CreatureTypeCreator>();

		public CreatureTypeList() { }

		public CreatureTypeCreator Find(string uid) {
			lock (types) { return types.FirstOrDefault(x => x.Type.TypeInfo.UID == uid); }
		}

		public void Add(CreatureTypeCreator type) {
			// A second type with an already listed UID is rejected with an exception.
			if (Find(type.Type.TypeInfo.UID) != null) { throw new System.Exception("Duplicate"); }
			lock (types) { types.Add(type); }
		}

		public List<CreatureTypeInfo> GetTypeList() {
			// A new list is built inside the lock, so later changes to the collection do not
			// affect the caller.
			lock (types) { return types.Select(x => x.Type).ToList(); }
		}

		public void FillFromExportFactory<TImport>(IEnumerable<ExportFactory<TImport, ICreatureMetadata>> factories)
		{
			var res = ExportFactoryHelper.GetTypesFromExportFactory(factories);
			lock (types) {
				types.Clear();
				types.AddRange(res);
			}
		}

        public IEnumerable<Type> GetSettingTypes() {
            // The HashSet keeps each settings type once, even when several creature types share
            // it.
            HashSet<Type> lst = new HashSet<Type>();

            lock (types) {
                foreach (var x in types) {
                    if (x.SettingsType != null)
                        lst.Add(x.SettingsType);
                }
            }

            return lst;
        }
	}
}
