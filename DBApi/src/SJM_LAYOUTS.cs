/*
 * Defines a named data-contract record with a readiness value, an NcRoot string, a binary TmStamp,
 * a Master flag and an integer Type. It owns group links and SJM_PAGES collections, which start
 * empty and are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_LAYOUTS
    {
        public SJM_LAYOUTS()
        {
            this.SJM_GROUP_TO_LAYOUT = new HashSet<SJM_GROUP_TO_LAYOUT>();
            this.SJM_PAGES = new HashSet<SJM_PAGES>();
        }
    
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Nullable<int> Ready { get; set; }
        [DataMember]
        public string NcRoot { get; set; }
        [DataMember]
        public byte[] TmStamp { get; set; }
        /// <summary>
        /// Master is a non-nullable bool, while Ready is a nullable int, so the two are read
        /// differently: Ready can be missing, Master cannot.
        /// </summary>
        [DataMember]
        public bool Master { get; set; }
        [DataMember]
        public int Type { get; set; }
    
        public virtual ICollection<SJM_GROUP_TO_LAYOUT> SJM_GROUP_TO_LAYOUT { get; set; }
        public virtual ICollection<SJM_PAGES> SJM_PAGES { get; set; }
    }
}
