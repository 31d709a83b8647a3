/*
 * Links a group_id to a resource with an integer permission. resource_id and resource_type are
 * strings, so one record shape can refer to resources of different kinds. GROUPS is a reference
 * property outside the contract.
 */
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class RIGHTS
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int group_id { get; set; }
        [DataMember]
        public int right_id { get; set; }
        [DataMember]
        public string resource_id { get; set; }
        [DataMember]
        public int permission { get; set; }
        [DataMember]
        public string resource_type { get; set; }
    
        public virtual GROUPS GROUPS { get; set; }
    }
}
