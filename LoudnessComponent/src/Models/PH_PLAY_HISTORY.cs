/*
 * Plain entity class for play history rows, where nullable types mark optional columns.
 */
namespace LoudnessComponent.Models
{
    using System;
    
    public class PH_PLAY_HISTORY
    {
        /// <summary>
        /// Every property is virtual so Entity Framework can generate proxy subclasses that track
        /// changes; id and PlayTime are the only value-type columns that are not nullable.
        /// </summary>
        public virtual int id { get; set; }
        public virtual Nullable<int> ph_id { get; set; }
        public virtual System.DateTime PlayTime { get; set; }
        public virtual Nullable<int> sch_id { get; set; }
        public virtual Nullable<int> mp_pos_id { get; set; }
        public virtual Nullable<int> mag_packet_id { get; set; }
        public virtual string booking_id { get; set; }
        public virtual Nullable<System.DateTime> block_time { get; set; }
        public virtual string lorviro_guid { get; set; }
        public virtual Nullable<int> lorviro_block_pos { get; set; }
        public virtual Nullable<int> lorviro_pos_in_block { get; set; }
        public virtual Nullable<int> PlaySize { get; set; }
        public virtual string BlockId { get; set; }
        public virtual Nullable<int> ElemInBlockId { get; set; }
    }
}
