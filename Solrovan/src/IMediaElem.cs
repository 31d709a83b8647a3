using System;
using System.Collections.Generic;

namespace Solrovan
{
    /// <summary>
    /// One media element of the media base or of a schedule block, as the station engine hands it
    /// out (MdbEngine, IScheduleBlock, the media processor); its own values (custom fields such as
    /// hyperlinks under "CustomTypes") are a node of the engine's value tree.
    /// </summary>
    public interface IMediaElem : ICloneable, IVCSerializable, IValueContainer
    {
        MediaType Type { get; set; }
        uint DbId { get; set; }
        long ModifyFT { get; }
        string Name { get; set; }
        string FileName { get; set; }
        /// <summary>The sampling frequency of the element\'s audio, in Hz.</summary>
        uint SamplingFrequency { get; }
        string IdNumber { get; set; }
        uint IdInScheduleBlock { get; }
        PhonoTypes PhonoType { get; set; }
        uint RemoteCmd { get; set; }
        TypeCmd Cmd { get; set; }
        TypeCmd2 Cmd2 { get; set; }
        Mood Mood { get; set; }
        Tempo TempoStart { get; set; }
        Tempo TempoEnd { get; set; }
        int StartTime { get; }
        int PlanStartTime { get; }
        int PlanSize { get; set; }
        int? Version { get; }
        List<AttributeValue> Category { get; set; }
        List<AttributeValue> Artist { get; set; }
        List<AttributeValue> Author { get; set; }
        List<AttributeValue> GetAttibuteValues(Attribute attrib);
        void SetAttibuteValues(Attribute attribute, List<AttributeValue> attib_values);
        Markup CurrentMarkup { get; set; }
        /// <summary>
        /// Allowed hours: 7 days of 24 hours.
        /// </summary>
        bool[][] DayTimeRestriction { get; set; }
        /// <summary>
        /// Copies the other element into this one; audio_marks also copies the cue points.
        /// </summary>
        void ImportFrom(IMediaElem mediaElem, bool audio_marks);
        ExtProperty.IExtPropertyContainer DynamicData { get; }
        /// <summary>
        /// True for a video clip, false for audio.
        /// </summary>
        bool IsVideo { get; }
    }
}
