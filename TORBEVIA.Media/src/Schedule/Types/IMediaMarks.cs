/*
 * Holds an item's timing marks as MediaTime values: duration, runtime, roll, start, fade, intro
 * and outro points. It also holds a gain with fade shapes and links to gain-curve, beat and
 * locked-zone data. Every labelled member is in GroupProp on the MediaMarks tab.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;
    using CommonAttributes.PropertyEditor;
    using Media;
    using TORBEVIA.Media.Properties;

    [GroupForTab("GroupProp", typeof(Resources), "MediaMarks")]
    [Tab("MediaMarks", typeof(Resources), Order = 3)]
    public interface IMediaMarks : ICloneable
    {
        #region Коллекция отметок
        /// <summary>
        /// A reference to the item's IMediaInfo, which has its own settable Duration.
        /// </summary>
        IMediaInfo MediaInfo { get; set; }

        /// <summary>
        /// Duration and Runtime have no setters here, so an implementation supplies them itself.
        /// Runtime lists the three usage flags, while Duration lists none.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("Duration", typeof(Resources), Order = 1)]
        MediaTime Duration { get; }

        [GroupForItem("GroupProp")]
        [PropertyItem("Runtime", typeof(Resources), Order = 2, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime Runtime { get; }

        /// <summary>
        /// Editor Order runs from 1 to 15: RollIn 3, RollOut 4, StartThis 5, StartNext 6, fades 7
        /// and 8, intros 9 to 11, Outro 12 and fade types 13 and 14. Gain is last at 15, although
        /// it is declared before the fade types.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("RollIn", typeof(Resources), Order = 3, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime RollIn { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("RollOut", typeof(Resources), Order = 4, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime RollOut { get; set; }

        /// <summary>
        /// StartThis and StartNext set no UsageContext, unlike the roll, fade, intro and outro
        /// marks.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("StartThis", typeof(Resources), Order = 5)]
        MediaTime StartThis { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("StartNext", typeof(Resources), Order = 6)]
        MediaTime StartNext { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("FadeIn", typeof(Resources), Order = 7, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime FadeIn { get; set; }

        [PropertyItem("FadeOut", typeof(Resources), Order = 8, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupProp")]
        MediaTime FadeOut { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("Intro", typeof(Resources), Order = 9, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime Intro { get; set; }

        [PropertyItem("Intro2", typeof(Resources), Order = 10, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupProp")]
        MediaTime Intro2 { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("Intro3", typeof(Resources), Order = 11, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime Intro3 { get; set; }

        [PropertyItem("Outro", typeof(Resources), Order = 12, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupProp")]
        MediaTime Outro { get; set; }

        /// <summary>
        /// Gain is a single float, separate from the MediaGain curve object below.
        /// </summary>
        [PropertyItem("Gain", typeof(Resources), Order = 15, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupProp")]
        float Gain { get; set; }

        /// <summary>
        /// LabelFlags is a plain int with no editor attributes.
        /// </summary>
        int LabelFlags { get; set; }

        /// <summary>
        /// FadeInType and FadeOutType use the same GainType enum that IMediaGain uses for its own
        /// type.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("FadeInType", typeof(Resources), Order = 13)]
        GainType FadeInType { get; set; }

        [PropertyItem("FadeOutType", typeof(Resources), Order = 14)]
        [GroupForItem("GroupProp")]
        GainType FadeOutType { get; set; }

        /// <summary>
        /// MediaGain, BeatInfo and LockedZoneInfo are nested objects with no editor or extraction
        /// attributes.
        /// </summary>
        IMediaGain MediaGain { get; set; }

        IBeatInfo BeatInfo { get; set; }
        ILockedZoneInfo LockedZoneInfo { get; set; }
        /// <summary>
        /// Returns a string, like the method of the same name on IMediaGain.
        /// </summary>
        string GetPropertiesInfo();
        #endregion

    }
}
