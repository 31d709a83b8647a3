/*
 * Defines a data-contract record with a name, two path strings, several nullable integer settings
 * and a free-form advanced string. Two link collections are kept outside the serialized contract
 * and start as empty sets for instances created with new.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SCHEDULES
    {
        /// <summary>
        /// Starts both link collections empty so callers can add to them at once.
        /// Serializer-created instances skip this constructor.
        /// </summary>
        public SCHEDULES()
        {
            this.SUBSTITUTION_TO_SCHEDULES = new HashSet<SUBSTITUTION_TO_SCHEDULES>();
            this.intgr_ReconcileSchedules = new HashSet<intgr_ReconcileSchedules>();
        }
    
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string path { get; set; }
        [DataMember]
        public string skel_path { get; set; }
        /// <summary>
        /// These settings are nullable ints rather than bools, so code reading them has to treat
        /// null separately from 0.
        /// </summary>
        [DataMember]
        public Nullable<int> manual_load { get; set; }
        [DataMember]
        public Nullable<int> disabled { get; set; }
        [DataMember]
        public Nullable<int> network_id { get; set; }
        [DataMember]
        public Nullable<int> rotate_music { get; set; }
        [DataMember]
        public string user_name { get; set; }
        [DataMember]
        public string advanced { get; set; }
    
        public virtual ICollection<SUBSTITUTION_TO_SCHEDULES> SUBSTITUTION_TO_SCHEDULES { get; set; }
        public virtual ICollection<intgr_ReconcileSchedules> intgr_ReconcileSchedules { get; set; }
    }
}
