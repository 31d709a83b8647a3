/*
 * Data contract naming an instance property and its new value; for collection changes, NewValue
 * holds the action name instead.
 */
using System.Runtime.Serialization;

namespace Solrovan.Plugins
{
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class PropertyIdentityProtocol
    {
        [DataMember]
        public string InstanceId { get; set; }
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public object NewValue { get; set; }
    }
}
