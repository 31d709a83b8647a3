/*
 * Serializable settings whose intervals, time window and immediate-start flag the host control
 * passes unchanged into the service logic when it builds the service.
 */
namespace D3Services.Services
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://vendor.example")]
    public class SubstituteSettings : CreatureSettingsBase
    {
        [DataMember]
        public int CleanerInteval;

        [DataMember]
        public int SubstituteInteval;

        [DataMember]
        public int HoursForward;

        [DataMember]
        public int MinutesBack;

        [DataMember]
        public bool IsStartServicesImmediately { get; set; }

        /// <summary>
        /// Port and host are handed to the base settings.
        /// </summary>
        public SubstituteSettings(int port, string host) : base(port, host) { }
    } //SubstituteSettings
} //namespace D3Services.Services
