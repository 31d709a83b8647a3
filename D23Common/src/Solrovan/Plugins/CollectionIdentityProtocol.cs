/*
 * Serializable contract that pairs an instance identifier with a property name, in the namespace
 * the other protocol contracts use.
 */
using System.Runtime.Serialization;
using Solrovan.Events;
using Solrovan.Serialization;

namespace Solrovan.Plugins
{
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class CollectionIdentityProtocol
    {
        [DataMember]
        public string InstanceId { get; set; }
        [DataMember]
        public string PropertyName { get; set; }


    }
}
