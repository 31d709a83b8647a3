/*
 * Serializable status of one player item: the block id and in-block item id it refers to, the
 * block start time, the playback position, the playing flag and the item status, all freely
 * settable.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace="http://solrovan.ru")]
    public class PlayerItemInfo : IPlayerItemInfo
    {
        public PlayerItemInfo() : base()
        { }

        [DataMember]
        public string BlockId { get; set; }

        [DataMember]
        public UInt32 ScheduleItemId { get; set; }

        [DataMember]
        public MediaTime PlaybackPos { get; set; }

        [DataMember]
        public bool Playing { get; set; }

        [DataMember]
        public EPlayerItemStatus ItemStatus { get; set; }

        [DataMember]
        public DateTime BlockStartTime { get; set; }
    }
}
