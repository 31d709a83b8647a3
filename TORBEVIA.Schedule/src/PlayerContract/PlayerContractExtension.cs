/*
 * Schedule difference types for player content. The interval variant copies the schedule id and
 * the begin and end dates from an IMediaScheduleIntervalInfo and exposes them read-only. The
 * values live in private fields marked DataMember, so they serialize even though the properties
 * have no setters. After construction, SetIntervalInfo is the only way to change them.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;
using System.Xml.Serialization;

namespace PlayerContract
{
    [DataContract(Namespace = Constants.Namespace)]
    public class PlayerContentDifImpl : MediaScheduleDif
    {
        public PlayerContentDifImpl() {}
    }

    [DataContract(Namespace = Constants.Namespace)]
    public class PlayerContentIntervalDifImpl : PlayerContentDifImpl, TORBEVIA.Schedule.Types.IMediaScheduleIntervalDif
    {
        
        public PlayerContentIntervalDifImpl() {}
        public PlayerContentIntervalDifImpl(IMediaScheduleIntervalInfo interval_info)
        {
            SetIntervalInfo(interval_info);
        }
        
        /// <summary>
        /// Overwrites all three fields together from the given info, so they always describe the
        /// same interval.
        /// </summary>
        public void SetIntervalInfo(IMediaScheduleIntervalInfo interval_info)
        {
            scheduleId = interval_info.ScheduleId;
            beginDate = interval_info.BeginDate;
            endDate = interval_info.EndDate;
        }

        public string ScheduleId { get { return scheduleId; } }
        [DataMember]
        private string scheduleId;

        public DateTime BeginDate { get { return beginDate; } }
        [DataMember]
        private DateTime beginDate;

        public DateTime EndDate { get { return endDate; } }
        [DataMember]
        private DateTime endDate;

        #region Object Overloads
        /// <summary>
        /// Shows only the two dates; the schedule id is left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("BeginDate: {0}, EndDate: {1}", beginDate, endDate);
        }
        #endregion
    }
}
