/*
 * Carries the check result for a whole schedule: its id, an overall CheckState with message text,
 * and a list of per-day states. KnownType lets the serializer handle the interface-typed list when
 * its entries are MediaDayState.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{    
    [DataContract(Namespace = "http://solrovan.ru")]
    [KnownType(typeof(MediaDayState))]
    public class MediaScheduleState : IMediaScheduleState
    {
        private string scheduleId;
        private string textMessage;
        private CheckState scheduleState;
        private List<IMediaScheduleDayState> mediaDayStates = new List<IMediaScheduleDayState>();

        public MediaScheduleState()
        {

        }

        public MediaScheduleState(List<IMediaScheduleDayState> dayStates)
        {
            // The list is stored by reference, not copied, so the caller's later changes show up
            // here. Passing null leaves MediaDayStates null.
            mediaDayStates = dayStates;
        }

        [DataMember]
        public string ScheduleId
        {
            get { return scheduleId; }
            set { scheduleId = value; }
        }

        [DataMember]
        public List<IMediaScheduleDayState> MediaDayStates
        {
            get { return mediaDayStates; }
            set { mediaDayStates = value; }
        }

        [DataMember]
        public CheckState ScheduleState
        {
            get { return scheduleState; }
            set { scheduleState = value; }
        }

        [DataMember]
        public string MessageText
        {
            get { return textMessage; }
            set { textMessage = value; }
        }
    }
}
