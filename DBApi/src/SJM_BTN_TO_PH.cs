/*
 * Joins one SJM_BUTTONS record to one PH through the required btn_id and ph_id columns with an
 * integer Mode. Both reference properties stay outside the data contract.
 */
using System.Runtime.Serialization;

namespace DBApi
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class SJM_BTN_TO_PH
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public int ph_id { get; set; }
        [DataMember]
        public int btn_id { get; set; }
        [DataMember]
        public int Mode { get; set; }
    
        public virtual PH PH { get; set; }
        public virtual SJM_BUTTONS SJM_BUTTONS { get; set; }
    }
}
