/*
 * Holds player settings serialized through a data contract: fader position, fade timings, volume
 * change rate, two button behaviour switches, and flags that choose which status icons are shown.
 */
using System.Runtime.Serialization;

namespace NJM.Model {
    /// <summary>
    /// The explicit contract namespace is part of the serialized form, so changing it stops data
    /// written under the old namespace from matching this type.
    /// </summary>
    [DataContract( Namespace = "vendor.example/factorylib" )]
    public class SjmPlayerSettings {
        [DataMember]
        public SjmFaderPos FaderPos { get; set; }
        [DataMember]
        public int FadeOutMs { get; set; }
        [DataMember]
        public int FadeOutNextMs { get; set; }
        [DataMember]
        public int BalanceDbSec { get; set; }
        [DataMember]
        public bool RestartBtn { get; set; }
        [DataMember]
        public bool StartNextAutoBtn { get; set; }
        [DataMember]
        public bool ShowIconFader { get; set; }
        [DataMember]
        public bool ShowIconTs { get; set; }
        [DataMember]
        public bool ShowIconLoop { get; set; }
        [DataMember]
        public bool ShowIconDrop { get; set; }
        [DataMember]
        public bool ShowIconOver { get; set; }
        [DataMember]
        public bool ShowIconNoaudio { get; set; }
        [DataMember]
        public bool ShowIconHavePrev { get; set; }
        [DataMember]
        public bool ShowIconHaveNext { get; set; }
    }
}
