/*
 * Links a PH to an ATTRIB_VALS entry through the required ph_id and attrval_id columns. It also
 * carries ordering fields, a creation time and a binary TmStamp. Both reference properties stay
 * outside the serialized contract.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class PH_TO_ATTRVALS
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int ph_id { get; set; }
        [DataMember]
        public int attrval_id { get; set; }
        [DataMember]
        public int JM_pos { get; set; }
        [DataMember]
        public Nullable<int> SCH_ORDER { get; set; }
        [DataMember]
        public System.DateTime CreationTime { get; set; }
        /// <summary>
        /// This class has no helper that converts TmStamp to a number, so callers must convert it
        /// themselves, as PH.GetTimestamp does.
        /// </summary>
        [DataMember]
        public byte[] TmStamp { get; set; }
        [DataMember]
        public Nullable<int> mag_packet_id { get; set; }
    
        public virtual ATTRIB_VALS ATTRIB_VALS { get; set; }
        public virtual PH PH { get; set; }
    }
}
