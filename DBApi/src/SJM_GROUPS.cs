/*
 * Defines a named group whose SJM_GROUP_TO_LAYOUT link collection starts empty in the constructor
 * and is left out of the data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_GROUPS
    {
        public SJM_GROUPS()
        {
            this.SJM_GROUP_TO_LAYOUT = new HashSet<SJM_GROUP_TO_LAYOUT>();
        }
    
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
    
        public virtual ICollection<SJM_GROUP_TO_LAYOUT> SJM_GROUP_TO_LAYOUT { get; set; }
    }
}
