/*
 * Holds tuning values for UDP capture in public fields marked as data members. Each field is
 * mirrored by a property whose property-editor attributes place it in the InitUdpCaptureParams
 * group on the ClientParam tab; property and field share one storage. The constructor fills in
 * defaults. UdpCaptureCounters is a separate holder for three packet counters.
 */
using System.Runtime.Serialization;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Media.Resources;

namespace TORBEVIA.Media
{
    [TabAttribute("ClientParam", typeof(PropertyResources), Order = 1)]
    [DataContract(Namespace = Constants.NAME_SPACE)]
    [GroupForTab("InitUdpCaptureParams", typeof(PropertyResources), "ClientParam")]
    public class InitUdpCaptureParams
    {
        /// <summary>
        /// Key string equal to the class name.
        /// </summary>
        public const string INIT_UDP_CAPTURE_PARAMS_KEY = "InitUdpCaptureParams";

        /// <summary>
        /// Serialization goes through these fields while editing goes through the Prop wrappers
        /// below; writing either changes the same value.
        /// </summary>
        [DataMember]
        public int AvgQueuePackets;
        [DataMember]
        public int MaxQueuePackets;
        [DataMember]
        public double PacketTimeoutRel;
        [DataMember]
        public int StreamLostPackets;
        [DataMember]
        public int RestartUndefTimeout;

        [PropertyItem("AvgQueuePackets", typeof(PropertyResources))]
        [GroupForItem("InitUdpCaptureParams")]
        public int AvgQueuePacketsProp
        {
            get { return AvgQueuePackets; }
            set { AvgQueuePackets = value; }
        }

        [GroupForItem("InitUdpCaptureParams")]
        [PropertyItem("MaxQueuePackets", typeof(PropertyResources))]
        public int MaxQueuePacketsProp
        {
            get { return MaxQueuePackets; }
            set { MaxQueuePackets = value; }
        }

        [GroupForItem("InitUdpCaptureParams")]
        [PropertyItem("PacketTimeoutRel", typeof(PropertyResources))]
        public double PacketTimeoutRelProp
        {
            get { return PacketTimeoutRel; }
            set { PacketTimeoutRel = value; }
        }


        [PropertyItem("StreamLostPackets", typeof(PropertyResources))]
        [GroupForItem("InitUdpCaptureParams")]
        public int StreamLostPacketsProp
        {
            get { return StreamLostPackets; }
            set { StreamLostPackets = value; }
        }

        [GroupForItem("InitUdpCaptureParams")]
        [PropertyItem("RestartUndefTimeout", typeof(PropertyResources))]
        public int RestartUndefTimeoutProp
        {
            get { return RestartUndefTimeout; }
            set { RestartUndefTimeout = value; }
        }

        /// <summary>
        /// These defaults apply only to objects built in code; the data contract serializer skips
        /// constructors, so members absent from serialized data come back as zero.
        /// </summary>
        public InitUdpCaptureParams()
        {
            AvgQueuePackets = 3;
            MaxQueuePackets = 5;
            PacketTimeoutRel = 1.75;

            StreamLostPackets = 10;
            RestartUndefTimeout = 5000;

        }
    }

    public class UdpCaptureCounters
    {
        /// <summary>
        /// Plain public fields with no locking of their own; any synchronization is up to the code
        /// that updates them.
        /// </summary>
        public long _counterTotalPackets;
        public long _counterWrongPackets;
        public long _counterLatePackets;
    }
}
