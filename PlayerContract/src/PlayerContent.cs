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
            // Holds this instance's monitor for the whole write; only code that also locks on this
            // instance is held off. If serialization throws, OnSerialized may not run and the lock
            // stays held.
            Monitor.Enter(this);
        }

        [OnSerialized()]
        private void OnSerialized(StreamingContext ctx)
        {
            // Must run on the same thread that entered in OnSerializing, or Exit throws.
            Monitor.Exit(this);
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
