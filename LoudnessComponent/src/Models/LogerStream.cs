/*
 * Adapts a logger_Streams row for a property grid. LocalizedDisplayName attributes supply the
 * captions, and Browsable(false) hides the row object and the ids. Most properties read and write
 * straight through to LoggerStreams, so edits change the entity itself, and LoggerStreams must be
 * set before they are used. Schedule and SchId are kept only in this object.
 */
using System.ComponentModel;
using LoudnessComponent.Properties;
using NetHelpers;
using NetHelpers.Localized;
namespace LoudnessComponent.Models
{
    public class LogerStream
    {
        [LocalizedDisplayName("ControlEnable", typeof(Resources))]
        public bool ControlEnable { get { return LoggerStreams.ControlEnable.GetValueOrDefault(0) != 0; } set { LoggerStreams.ControlEnable = value ? 1 : 0; } }
        [Browsable(false)]
        public logger_Streams LoggerStreams { get; set; }
        [Browsable(false)]
        public int SchId { get; set; }
        [Browsable(false)]
        [LocalizedDisplayName("Id", typeof(Resources))]//Идентификатор
        public int Id { get { return LoggerStreams.Id; } }
        [LocalizedDisplayName("StreamName", typeof(Resources))]
        public string Name { get { return LoggerStreams.Name; } set { LoggerStreams.Name = value; }}
        [LocalizedDisplayName("Schedule", typeof(Resources))]
        public string Schedule { get; set; }
        [LocalizedDisplayName("LogPath", typeof(Resources))]
        public string PathToLog { get { return LoggerStreams.LogPath; } set { LoggerStreams.LogPath = value; } }
        [LocalizedDisplayName("LevelCorrection", typeof(Resources))]
        public double LevelCorrection { get { return LoggerStreams.LevelCorrection.GetValueOrDefault(0.0d); } set { LoggerStreams.LevelCorrection = value; } }
        [LocalizedDisplayName("SignalDelay", typeof(Resources))]
        public int SignalDelay { get { return LoggerStreams.SignalDelay.GetValueOrDefault(0); } set { LoggerStreams.SignalDelay = value; } }
    }
}
