/*
 * Replaces the serializer creation of DataContractSerializerOperationBehavior so that each
 * DataContractSerializer is built with the stored preserve-references flag. With that flag set,
 * shared and cyclic object references round-trip as references rather than as copies. Known types,
 * extension-data handling and the surrogate all come from the base behavior.
 */
namespace TORBEVIA.Service
{
    using System;
    using System.ServiceModel.Description;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Xml;

    public class CustomDataContractSerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
        bool _preserveReferences = false;
        int _maxItemsInObjectGraph = 2000000;

        public CustomDataContractSerializerOperationBehavior(OperationDescription operationDescription, bool preserveReferences, int maxItemsInObjectGraph) : base(operationDescription)
        {
            _preserveReferences = preserveReferences;
            _maxItemsInObjectGraph = maxItemsInObjectGraph;
        }        

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
           return new DataContractSerializer(type,name, ns, knownTypes,MaxItemsInObjectGraph,IgnoreExtensionDataObject, _preserveReferences, DataContractSurrogate);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            // This overload passes the item limit stored by the constructor as
            // maxItemsInObjectGraph.
            return new DataContractSerializer(type, name, ns, knownTypes, _maxItemsInObjectGraph, IgnoreExtensionDataObject, _preserveReferences, DataContractSurrogate);
        }
    }
}
