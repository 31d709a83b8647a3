/*
 * Serializable access-rights record that ties a user name and a numeric Rights value to a
 * category, with a reference to the ATTRIB_VALS entry it relates to.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class ACC_RIGHTS
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public Nullable<int> CatId { get; set; }
        [DataMember]
        public int CatType { get; set; }
        [DataMember]
        public int Archive { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public int Rights { get; set; }
    
        /// <summary>
        /// No DataMember here, so data-contract serialization sends only the scalar fields and
        /// leaves this reference out.
        /// </summary>
        public virtual ATTRIB_VALS ATTRIB_VALS { get; set; }
    }
}
