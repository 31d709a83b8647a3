/*
 * Holds a data-contract serializable record of a named device: its remote device name, input
 * number and trigger state.
 */
using System.Runtime.Serialization;

namespace NJM.Model {
    [DataContract]
    public class AirDeviceInfo {
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string RemoteDeviceName { get; set; }
        
        [DataMember]
        public uint InputNumber { get; set; }
        
        [DataMember]
        public bool TriggerState { get; set; }
    }
}
