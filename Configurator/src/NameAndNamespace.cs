/*
 * Pairs a data contract name with its namespace; Valid needs both to be non-empty. CreateFromType
 * reads the type's DataContractAttribute, inherited ones included, and returns the default,
 * invalid value unless both Name and Namespace are set explicitly on the attribute.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace Configurator
{
    public struct NameAndNamespace
    {
        public string Name;
        public string Namespace;

        public NameAndNamespace(string name, string space) { Name = name; Namespace = space; }
        public NameAndNamespace(DataContractAttribute attr) { Name = attr.Name; Namespace = attr.Namespace; }

		public Boolean Valid { get { return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Namespace); } }

        public static NameAndNamespace CreateFromType(Type t)
        {
            var attrib = t.GetCustomAttribute<DataContractAttribute>(true);
            if (attrib == null)
                return new NameAndNamespace();

            if (string.IsNullOrEmpty(attrib.Name) || string.IsNullOrEmpty(attrib.Namespace))
                return new NameAndNamespace();

            return new NameAndNamespace(attrib.Name, attrib.Namespace);
        }
    }
}
