/*
 * Holds the check result for a single schedule date: the date, a CheckState, and a numeric code
 * with message text. Each property is a plain get/set over a private field, and all four are data
 * members.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://solrovan.ru")]    
    public class MediaDayState : IMediaScheduleDayState
    {
        private int messageCode;
        private string textMessage;
        private CheckState dayState;
        private DateTime scheduleDate;

        /// <summary>
        /// With this constructor, ScheduleDate is DateTime.MinValue and MessageText is null until
        /// they are set.
        /// </summary>
        public MediaDayState()
        {

        }

        [DataMember]
        public DateTime ScheduleDate
        {
            get { return scheduleDate; }
            set { scheduleDate = value;}
        }

        [DataMember]
        public CheckState DayState
        {
            get { return dayState; }
            set { dayState = value; }
        }

        [DataMember]
        public int MessageCode
        {
            get { return messageCode; }
            set { messageCode = value; }
        }

        [DataMember]
        public string MessageText
        {
            get { return textMessage; }
            set { textMessage = value; }
        }
    }
}
