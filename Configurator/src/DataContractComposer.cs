/*
 * Resolves a data-contract name and namespace to a local type through a table built once, on first
 * use of Instance, from the exported types of every non-dynamic assembly loaded at that moment;
 * assemblies loaded later are not seen.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;

    public class DataContractComposer
    {
        public static readonly Lazy<DataContractComposer> Instance = new Lazy<DataContractComposer>(() => new DataContractComposer(), true);
        private Dictionary<NameAndNamespace, Type> _typeDictionary;

        private DataContractComposer()
        {
            _typeDictionary = new Dictionary<NameAndNamespace, Type>();

            foreach(var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies do not support ExportedTypes, so they are skipped.
                if(asm.IsDynamic)
                {
                    continue;
                }
                foreach(var t in asm.ExportedTypes)
                {
                    var nan = NameAndNamespace.CreateFromType(t);
                    if(nan.Valid)
                    {
                        // When two types map to one key, the one scanned last wins.
                        this._typeDictionary[nan] = t;
                    }
                }
            }
        }

        public Type ResolveDataContract(string name, string space)
        {
            Type result = null;
            // An empty name or namespace gives null, like an unknown pair.
            if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(space))
            {
                return null;
            }
            if(!this._typeDictionary.TryGetValue(new NameAndNamespace(name, space), out result))
            {
                return null;
            }
            return result;
        }
    }
}
