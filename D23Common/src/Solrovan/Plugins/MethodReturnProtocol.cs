/*
 * Data contract for a call's reply, holding the untyped result and an error text.
 */
using System.Runtime.Serialization;

namespace Solrovan.Plugins
{
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class MethodReturnProtocol
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public object MethodResult { get; set; }
    }


}
