/*
 * Lets a WCF operation carry its own serializer settings: a reference-preservation flag and an
 * object-graph item limit. On both the client and the dispatch side, the attribute builds a
 * CustomDataContractSerializerOperationBehavior with these settings and hands the call to it.
 * Binding parameters and validation are left untouched.
 */
namespace TORBEVIA.Service
{
    using System;
    using System.ServiceModel.Description;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;

    public class CustomDataContractSerializerAttribute : Attribute, IOperationBehavior
    {
        bool _preserveReferences = false;
        /// <summary>
        /// The only constructor always overwrites this initializer value.
        /// </summary>
        int _maxItemsInObjectGraph = 2000000;

        public CustomDataContractSerializerAttribute(bool preserveObjectReferences, int max_items_in_object_graph)
        {
            _preserveReferences = preserveObjectReferences;
            _maxItemsInObjectGraph = max_items_in_object_graph;
        }

        public void AddBindingParameters(OperationDescription description, BindingParameterCollection parameters)
        {
            return;
        }

        public void ApplyClientBehavior(OperationDescription description,ClientOperation proxy)
        {
            // A fresh behavior is built for each application, and the operation description is
            // passed so that the base behavior works on the same operation.
            IOperationBehavior customBehavior = new CustomDataContractSerializerOperationBehavior(description,_preserveReferences,_maxItemsInObjectGraph);
            customBehavior.ApplyClientBehavior(description, proxy);
        }

        public void ApplyDispatchBehavior(OperationDescription description, DispatchOperation dispatch)
        {
            IOperationBehavior customBehavior = new CustomDataContractSerializerOperationBehavior(description, _preserveReferences, _maxItemsInObjectGraph);
            customBehavior.ApplyDispatchBehavior(description, dispatch);
        }

        public void Validate(OperationDescription description)
        {
            return;
        }
    }

}
