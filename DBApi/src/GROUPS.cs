/*
 * Serializable group record with an id, a string id, a name and an ad_groups text. It also holds
 * its RIGHTS and USER_GROUP links.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class GROUPS
    {
        /// <summary>
        /// Both sets start empty so callers can add links at once. Deserialized copies skip this
        /// constructor.
        /// </summary>
        public GROUPS()
        {
            this.RIGHTS = new HashSet<RIGHTS>();
            this.USER_GROUP = new HashSet<USER_GROUP>();
        }

        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string str_id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string ad_groups { get; set; }
    
        public virtual ICollection<RIGHTS> RIGHTS { get; set; }
        public virtual ICollection<USER_GROUP> USER_GROUP { get; set; }
    }
}
