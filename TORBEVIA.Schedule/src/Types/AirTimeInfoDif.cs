/*
 * Data contract that pairs a block id string and a position number inside that block with one
 * air-time record.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types {

    [DataContract(Namespace = "http://broadcast.example")]
    public class AirTimeInfoDif : IAirTimeInfoDif {
        [DataMember]
        public string MediaBlockId { get; set; }

        [DataMember]
        public uint ScheduleItemInBlockId { get; set; }

        [DataMember]
        public AirTimeItem AirTime { get; set; }
    }
}
