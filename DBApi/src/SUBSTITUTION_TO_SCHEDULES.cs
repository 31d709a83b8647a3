/*
 * Describes a serializable link row that pairs one substitution type id with one schedule id. Only
 * the three integer ids are serialized; the two navigation properties sit outside the contract.
 */
namespace DBApi
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Namespace = "http://solrovan.ru")]
    public class SUBSTITUTION_TO_SCHEDULES
    {
        [DataMemberAttribute()]
        public int id { get; set; }
        /// <summary>
        /// Both ids are plain ints, so an unassigned one reads as 0, not null.
        /// </summary>
        [DataMemberAttribute()]
        public int SubstTypeId { get; set; }
        [DataMemberAttribute()]
        public int ScheduleId { get; set; }
    
        public virtual SCHEDULES SCHEDULES { get; set; }
        public virtual SUBSTITUTION_TYPES SUBSTITUTION_TYPES { get; set; }
    }
}
