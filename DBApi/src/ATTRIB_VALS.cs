/*
 * Serializable attribute value. It belongs to one ATTRIBS entry through attr_id, and many records
 * point back at it: access rights, storage rows, substitution types in four roles and sync
 * mappings. The constructor sets the column defaults and empty sets for every collection. Only the
 * scalar fields carry DataMember, so a serialized copy carries no links.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://media-studio.example")]
    public class ATTRIB_VALS
    {
        /// <summary>
        /// These defaults apply only to instances made with new. An object initializer or later
        /// assignments overwrite them, and DataContractSerializer skips constructors, so
        /// deserialized values come only from the payload.
        /// </summary>
        public ATTRIB_VALS()
        {
            this.Type = 1;
            this.Deleted = 0;
            this.RadioID = 0;
            this.FILE_PATH = "";
            this.JM_pos = -1;
            this.DDB_Allowed = 0;
            this.DDB_ID = 0;
            this.Color = 16777215;
            this.PH_TO_ATTRVALS = new HashSet<PH_TO_ATTRVALS>();
            this.ACC_RIGHTS = new HashSet<ACC_RIGHTS>();
            this.STORAGE = new HashSet<STORAGE>();
            this.SUBSTITUTION_TYPES_FOR_SEARCH_CATEGORY = new HashSet<SUBSTITUTION_TYPES>();
            this.SUBSTITUTION_TYPES_FOR_PREV_CATEGORY = new HashSet<SUBSTITUTION_TYPES>();
            this.SUBSTITUTION_TYPES_FOR_NEXT_CATEGORY = new HashSet<SUBSTITUTION_TYPES>();
            this.SUBSTITUTION_TYPES_FOR_DEFAULT_CATEGORY = new HashSet<SUBSTITUTION_TYPES>();
            this.intgr_SyncToAttrVals = new HashSet<intgr_SyncToAttrVals>();
        }

        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int attr_id { get; set; }
        [DataMember]
        public int Deleted { get; set; }
        [DataMember]
        public System.DateTime ModifyDate { get; set; }
        [DataMember]
        public int RadioID { get; set; }
        [DataMember]
        public string FILE_PATH { get; set; }
        [DataMember]
        public int JM_pos { get; set; }
        [DataMember]
        public string DDB_Owner { get; set; }
        [DataMember]
        public int DDB_Allowed { get; set; }
        [DataMember]
        public int DDB_ID { get; set; }
        [DataMember]
        public int Color { get; set; }
        [DataMember]
        public System.DateTime ActivateDate { get; set; }
        [DataMember]
        public Nullable<int> ForNewsBrowser { get; set; }
        [DataMember]
        public Nullable<int> SearchDepth { get; set; }
        [DataMember]
        public byte[] TmStamp { get; set; }
    
        /// <summary>
        /// This parent reference and the collections below have no DataMember. They never
        /// serialize, and only code that sets them on local objects fills them in.
        /// </summary>
        public virtual ATTRIBS ATTRIBS { get; set; }
        public virtual ICollection<PH_TO_ATTRVALS> PH_TO_ATTRVALS { get; set; }
        public virtual ICollection<ACC_RIGHTS> ACC_RIGHTS { get; set; }
        public virtual ICollection<STORAGE> STORAGE { get; set; }
        /// <summary>
        /// The same SUBSTITUTION_TYPES type appears in four separate collections, one per role:
        /// search, previous, next and default category. A substitution type can sit in different
        /// sets depending on which of its links points here.
        /// </summary>
        public virtual ICollection<SUBSTITUTION_TYPES> SUBSTITUTION_TYPES_FOR_SEARCH_CATEGORY { get; set; }
        public virtual ICollection<SUBSTITUTION_TYPES> SUBSTITUTION_TYPES_FOR_PREV_CATEGORY { get; set; }
        public virtual ICollection<SUBSTITUTION_TYPES> SUBSTITUTION_TYPES_FOR_NEXT_CATEGORY { get; set; }
        public virtual ICollection<SUBSTITUTION_TYPES> SUBSTITUTION_TYPES_FOR_DEFAULT_CATEGORY { get; set; }
        public virtual ICollection<intgr_SyncToAttrVals> intgr_SyncToAttrVals { get; set; }
    }
}
