/*
 * Data contract holding when an item airs, how long it runs, and its fade-out time. Clone gives an
 * independent copy of the record, which Timing.Clone uses to deep-copy its list.
 */
using System;
using System.Runtime.Serialization;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types.Properties;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://broadcast.example")]
    public class AirTimeItem : IAirTime, ICloneable
    {
        public AirTimeItem()
        {
        }

        [PropertyItem("AirTime", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly, IsReadOnly = true)]
        [DataMember]
        public DateTime AirTime { get; set; }

        [PropertyItem("AirDuration", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly, IsReadOnly = true)]
        [DataMember]
        public MediaTime Duration { get; set; }

        [DataMember]
        public MediaTime FadeOut { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field as it stands, so the copy shares any reference-type
        /// field values with this instance.
        /// </summary>
        public object Clone()
        {
            AirTimeItem item = (AirTimeItem)this.MemberwiseClone();
            return item;
        }
    }
}
