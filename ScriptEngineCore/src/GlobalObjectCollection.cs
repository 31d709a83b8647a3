/*
 * Holds the objects that compiled expressions can see, as an observable list of ObjectInfo with
 * shortcut adds and case-sensitive lookup by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScriptEngineCore
{
    public class GlobalObjectCollection : System.Collections.ObjectModel.ObservableCollection<ObjectInfo>
    {
        public void Add(Type type, string name, object value)
        {
            var obj = new ObjectInfo
            {
                Type = type,
                Name = name,
                Value = value
            };
            this.Add(obj);
        }

        public void Add(Type type, string name)
        {
            this.Add(type, name, null);
        }

        public void AddRange(IEnumerable<ObjectInfo> objects)
    {
        foreach (var obj in objects) {
            this.Add(obj);
        }
    }

        public ObjectInfo this[string name]
        {
            get
            {
                // Returns the first object whose name matches exactly, or null if none does, so
                // with duplicate names the later ones are never found.
                return this.FirstOrDefault(o => string.Compare(o.Name, name, false) == 0);
            }
        }
    }
}
