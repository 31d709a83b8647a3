/*
 * Serializable settings holding an enabled flag and a float gain, plus a zero-valued
 * DefaultClearGain constant.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Media
{
    [DataContract(Namespace = Constants.NAME_SPACE)]
    public class ConfigWireLoop
    {
        public const float DefaultClearGain = 0.0f;
        [DataMember]
        public bool IsEnabled { get; set; }
        [DataMember]
        public float Gain { get; set; }
    }
}
