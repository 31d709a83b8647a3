/*
 * Records the planned and actual air times of one element, keyed by block id, short block id and
 * element id, as a serializable data contract. Both times are nullable, so an element can lack
 * either. Clone builds a new instance from the five fields. Because strings are immutable and the
 * rest are value types, the copy shares nothing mutable with the source.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaScheduleItemAirTime : IMediaScheduleItemAirTime, ICloneable
    {
        private UInt32 elemId;
        private DateTime? planTime;
        private DateTime? airTime;
        /// <summary>
        /// Block ids start as empty strings under the parameterless constructor. The five-argument
        /// constructor overwrites them with whatever is passed, null included.
        /// </summary>
        private string blockId = string.Empty;
        private string shortBlockId = string.Empty;
        
        public MediaScheduleItemAirTime()
        {
        }

        public MediaScheduleItemAirTime(string block_id, string short_block_id , UInt32 elem_id, DateTime? plan_time, DateTime? air_time)
        {
            blockId = block_id;
            shortBlockId = short_block_id; 
            elemId = elem_id;
            planTime = plan_time;
            airTime = air_time;
        }

        [DataMember]
        public string BlockId
        {
            get { return blockId; }
            set { blockId = value; }
        }
        
        [DataMember]
        public string ShortBlockId
        {
            get { return shortBlockId; }
            set { shortBlockId = value; }
        }

        [DataMember]
        public UInt32 ElemId
        {
            get { return elemId; }
            set { elemId = value; }
        }

        [DataMember]
        public DateTime? PlanTime
        {
            get { return planTime; }
            set { planTime = value; }
        }

        [DataMember]
        public DateTime? AirTime
        {
            get { return airTime; }
            set { airTime = value; }
        }

        public object Clone()
        {
            return new MediaScheduleItemAirTime(this.blockId, this.shortBlockId, this.elemId, this.planTime, this.airTime);
        }

        public override string ToString()
        {
            // ShortBlockId is left out of the text. A missing time prints as the word null, and
            // present times use the current culture's default DateTime format.
            return string.Format("BlockId:{0}, ElemId:{1}, PlanTime:{2}, AirTime:{3}",
                this.blockId,
                this.elemId, 
                (this.planTime.HasValue) ? this.planTime.Value.ToString() : "null",
                (this.airTime.HasValue) ? this.airTime.Value.ToString() : "null"
                );
        }

    }    
}
