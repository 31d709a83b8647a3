using System;
using System.Runtime.Serialization;
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
    //! Progress of media reproduction
    [DataContract(Namespace="http://d3messaging.example")]
    public class AudioMeterValue : IAudioMeterValue
    {
        //! Current value of media time
        [DataMember]
        public MediaTime Position { get; set; }

        //! Duration
        [DataMember]
        public MediaTime Duration { get; set; }

        //! Channels
        [DataMember]
        public float[] Channels { get; set; }
    }
}
