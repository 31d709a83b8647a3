/*
 * Difference states marked as a data contract with an explicit namespace; Undefined, value 0, is
 * the default.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public enum DifState
    {
        [DataMember]
        Undefined,
        [DataMember]
        Added,
        [DataMember]
        Changed,
        [DataMember]
        Removed
    }
}
