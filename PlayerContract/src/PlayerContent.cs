using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using TORBEVIA.Schedule.Types;

namespace PlayerContract
{
    [DataContract(Namespace = "http://solrovan.ru", Name = "IPlayerContent")]
    public class PlayerContent
    {
        private IMediaScheduleIntervalInfo scheduleInterval;

        [DataMember]
        public IMediaScheduleIntervalInfo ScheduleInterval
        {
            get
            {
                return scheduleInterval;
            }

            set
            {
                scheduleInterval = value;
            }
        }

        [OnSerializing()]
        private void OnSerializing(StreamingContext ctx)
        {
            // Waits until code that locks on this instance is done with it. The monitor is not kept
            // for the write: a write that throws never reaches OnSerialized to release it.
            lock (this) { }
        }

        private List<PlayerItem> items = new List<PlayerItem>();

        public List<PlayerItem> PlayerItems
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
    }
}
