/*
 * Wraps a schedule item for playback, holding its playback position, status, channel and air
 * timing marks, with data-contract members marked for serialization. SetParent attaches the
 * schedule item, which the air-time methods dereference. SetLastAirTime writes the air time to the
 * schedule and then caches it. GetLastAirTime falls back to the schedule item's own air time until
 * a value is cached.
 */
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using PlayerContract;
using System;
using System.Runtime.Serialization;

namespace PlayerContract
{
    public static class IPlayerItemExtension
    {
        public static bool Playing(this PlayerItem item)
        {
            return item.Status == EPlayerItemStatus.Playing;
        }

        public static string GetInScheduleId(this PlayerItem item)
        {
            return item.ScheduleItem.GetInScheduleId();
        }
    }

    [DataContract(Namespace = "http://solrovan.ru")]
    public class PlayerItem
    {
        #region General...

        PlayerImpl Player;
        
        #region MediaSink...

        public IMediaTimelineSink MediaSink { get; set; }

        public IScheduleItem ScheduleItem { get; set; }

        [DataMember]
        public MediaTime PlaybackPos { get; set; }
        
        #endregion // MediaSink...

        #region AirMarks...

        /// <summary>
        /// AirTime's EN_DateTime SET will CONNECTED to IMediaScheduler persistent STORAGE ...
        /// </summary>
        DateTime _LastAirTime = DateTime.MinValue;
        /// <summary>
        /// AirTime's DE_DateTim GET/SET
        /// </summary>
        [DataMember]
        public DateTime AirTime { get; set; }

        [DataMember]
        public MediaTime AirDuration { get; set; }
        [DataMember]
        public MediaTime AirFadeOut { get; set; }

        #endregion // AirMarks...

        public PlayerItem(PlayerImpl player_impl)
        {
            Player = player_impl;
        }

        public DateTime GetLastAirTime()
        {
            // DateTime.MinValue means no air time is cached yet; in that case ScheduleItem must be
            // set, or this throws.
            return _LastAirTime != DateTime.MinValue ? _LastAirTime : ScheduleItem.GetAirTime();
        }
        public void SetLastAirTime(IMediaSchedule schedule, DateTime air_time)
        {
            // The explicit cast throws InvalidCastException if Block is not an IMediaBlockBase.
            schedule.SetMediaScheduleItemAirTime(new MediaScheduleItemAirTime(((IMediaBlockBase)ScheduleItem.Block).Id, ScheduleItem.Block.ShortId, ScheduleItem.InBlockId, ScheduleItem.PlanStartTime, air_time));
            // The cache is updated only after the schedule write, so a throwing write leaves the
            // cached time unchanged.
            _LastAirTime = air_time;
            AirDuration = ScheduleItem.MediaItem.Marks.Duration;
            // Recording a new air time resets the fade-out to zero and takes the duration from the
            // media item's marks.
            AirFadeOut = MediaTime.CreateFromSecondsInTicks(0d);
        }

        [DataMember]
        public EPlayerItemStatus Status { get; set; }
        [DataMember]
        public byte Channel { get; set; }
        [OnSerializing]
        void OnSerializing(StreamingContext ctx)
        {
        }
        #endregion // General...

        public void SetParent(object obj)
        {
            // A null argument or one that is not an IScheduleItem is ignored, and the current
            // ScheduleItem is kept.
            var x = obj as IScheduleItem;
            if (x != null)
                ScheduleItem = x;
        }

        public object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares Player, MediaSink and ScheduleItem
            // with the original.
            var pi = (PlayerItem)MemberwiseClone();
            return pi;
        }
    }

}
