/*
 * Defines a join record that pairs a group_id with a layout_id. Many such rows give a many-to-many
 * relation between SJM_GROUPS and SJM_LAYOUTS.
 */
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_GROUP_TO_LAYOUT
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int group_id { get; set; }
        [DataMember]
        public int layout_id { get; set; }
    
        public virtual SJM_GROUPS SJM_GROUPS { get; set; }
        public virtual SJM_LAYOUTS SJM_LAYOUTS { get; set; }
    }
}
