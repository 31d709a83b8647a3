/*
 * Stores one named value for a PH under ph_id. It has one field for each kind of value: string,
 * 32-bit, 64-bit, floating point and binary. The value fields are nullable or reference types, so
 * readers must pick the one that holds data.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class ph_val_reflection
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int ph_id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string val_str { get; set; }
        [DataMember]
        public Nullable<int> val_int { get; set; }
        [DataMember]
        public Nullable<long> val_int64 { get; set; }
        [DataMember]
        public Nullable<double> val_float { get; set; }
        [DataMember]
        public byte[] val_binary { get; set; }
    
        public virtual PH PH { get; set; }
    }
}
