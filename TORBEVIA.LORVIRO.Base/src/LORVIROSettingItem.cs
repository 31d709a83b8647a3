/*
 * Defines the serializable settings of one schedule entry, along with the enums for its startup
 * type and state, whose display names come from localized resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using NetHelpers.Localized;

namespace TORBEVIA.LORVIRO.Base
{
    [DataContract(Namespace = "http://solrovan.example")]
    public class LORVIROSettingItem : ICloneable
    {
        /// <summary>
        /// Automatic is also the enum's zero value, so this matches an unset default.
        /// </summary>
        public LORVIROSettingItem()
        {
            StartupType = ObbeVexStartupType.Automatic;
        }

        [DataMember]
        public ObbeVexStartupType StartupType { get; set; }

        /// <summary>
        /// Not a data member, so it is not serialized; it always returns the same fixed string.
        /// </summary>
        public string EndpontUid
        {
            get { return "FentetorTS2.Sast"; }
        }

        /// <summary>
        /// Required only affects DataAnnotations validation; serialization still accepts null here.
        /// </summary>
        [Required]
        [DataMember]
        public string Login { get; set; }

        [Required]
        [DataMember]
        public string Password { get; set; }

        [Required]
        [DataMember]
        public string ScheduleKey { get; set; }

        /// <summary>
        /// Shallow copy; the string properties share references, and that is harmless because
        /// strings are immutable.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public enum ObbeVexStartupType : int
    {
        [LocalizedDisplayName("LORVIRO_STARTUP_TYPE_AUTOMATIC", typeof (Properties.Resources))]
        Automatic = 0,

        [LocalizedDisplayName("LORVIRO_STARTUP_TYPE_MANUAL", typeof(Properties.Resources))]
        Manual = 1
    }

    /// <summary>
    /// A new proxy starts in Unknown, and ClearError resets to Unknown.
    /// </summary>
    public enum ObbeVexState : int
    {
        [LocalizedDisplayName("LORVIRO_STATE_UNKNOWN", typeof(Properties.Resources))]
        Unknown = 0,

        [LocalizedDisplayName("LORVIRO_STATE_OK", typeof(Properties.Resources))]
        OK = 1,

        [LocalizedDisplayName("LORVIRO_STATE_ERROR", typeof(Properties.Resources))]
        Error = 2
    }
}
