/*
 * Data contract holding a method's arguments as untyped objects, in call order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrovan.Plugins
{
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class MethodArgsProtocol
    {
        [DataMember]
        public List<object> Args { get; set; }
    }
}
