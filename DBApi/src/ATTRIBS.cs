/*
 * Serializable attribute definition that owns a set of ATTRIB_VALS entries. The scalar fields
 * travel through data-contract serialization, while the value collection stays local to the object
 * graph.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class ATTRIBS
    {
        public ATTRIBS()
        {
            // Starting with an empty set lets callers add values to a new instance without a null
            // check. DataContractSerializer does not run constructors, so a deserialized instance
            // gets no set here.
            this.ATTRIB_VALS = new HashSet<ATTRIB_VALS>();
        }

        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int RadioID { get; set; }
        [DataMember]
        public string DDB_Owner { get; set; }
        [DataMember]
        public int DDB_ID { get; set; }
        [DataMember]
        public System.DateTime ModifyDate { get; set; }
        [DataMember]
        public Nullable<int> ForNewsBrowser { get; set; }
        [DataMember]
        public Nullable<int> ToolBar { get; set; }
        [DataMember]
        public string NICK { get; set; }
        [DataMember]
        public byte[] TmStamp { get; set; }
    
        /// <summary>
        /// Not marked DataMember, so serialized copies carry no values.
        /// </summary>
        public virtual ICollection<ATTRIB_VALS> ATTRIB_VALS { get; set; }
    }
}
