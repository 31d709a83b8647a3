/*
 * Holds a record with a required PlayTime and mostly nullable ids, strings and times, linked to at
 * most one PH through a reference property that is kept out of the serialized contract.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class PH_PLAY_HISTORY
    {
        [DataMember]
        public int id { get; set; }
        /// <summary>
        /// Unlike ph_id on the other PH link classes, this one is nullable, so a record can exist
        /// without referring to any PH.
        /// </summary>
        [DataMember]
        public Nullable<int> ph_id { get; set; }
        [DataMember]
        public System.DateTime PlayTime { get; set; }
        [DataMember]
        public Nullable<int> sch_id { get; set; }
        [DataMember]
        public Nullable<int> mp_pos_id { get; set; }
        [DataMember]
        public Nullable<int> mag_packet_id { get; set; }
        [DataMember]
        public string booking_id { get; set; }
        [DataMember]
        public Nullable<System.DateTime> block_time { get; set; }
        [DataMember]
        public string lorviro_guid { get; set; }
        [DataMember]
        public Nullable<int> lorviro_block_pos { get; set; }
        [DataMember]
        public Nullable<int> lorviro_pos_in_block { get; set; }
        [DataMember]
        public Nullable<int> PlaySize { get; set; }
        [DataMember]
        public string BlockId { get; set; }
        [DataMember]
        public Nullable<int> ElemInBlockId { get; set; }
    
        public virtual PH PH { get; set; }
    }
}
