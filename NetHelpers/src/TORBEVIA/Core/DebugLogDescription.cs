using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    public enum DebugLogType
    {
        /// <summary> Written in the log root folder. </summary>
        Main,
        /// <summary> Written in its own subfolder and copied into the main log. </summary>
        Additional
    }

    /// <summary>
    /// Describes a log file of the debug log.
    /// </summary>
    [DataContract]
    public class DebugLogDescription
    {
        public DebugLogDescription()
        {
            LogType = DebugLogType.Additional;
        }

        public DebugLogDescription(DebugLogType logType, string id, string description)
        {
            LogType = logType;
            Id = id;
            Description = description;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DebugLogType LogType { get; set; }

        /// <summary> Folder the log is written to; set by the debug log. </summary>
        [DataMember]
        public string LogPath { get; set; }
    }
}
