/*
 * Data contract that names the target instance and method of a call; EvtMethodCaller writes it
 * under the callee node.
 */
using System.Runtime.Serialization;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Serialization;

namespace Solrovan.Plugins
{
    [DataContract(Namespace="solrovan.ru/factorylib")]
    public class MethodIdentityProtocol
    {
        [DataMember]
        public string InstanceId { get; set; }
        [DataMember]
        public string MethodName { get; set; }
    }
}
