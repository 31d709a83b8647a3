/*
 * Links two SJM_BUTTONS records through nullable btn_id_1 and btn_id_2 with an optional Mode. Both
 * button references are plain properties that are not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_BTN_TO_BTN
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public Nullable<int> btn_id_1 { get; set; }
        [DataMember]
        public Nullable<int> btn_id_2 { get; set; }
        [DataMember]
        public Nullable<int> Mode { get; set; }
    
        public virtual SJM_BUTTONS SJM_BUTTONS { get; set; }
        public virtual SJM_BUTTONS SJM_BUTTONS1 { get; set; }
    }
}
