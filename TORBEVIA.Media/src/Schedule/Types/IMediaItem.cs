/*
 * Builds one scheduled media item from cloneable parts: file, media info, marks, text, description
 * and remote command. Each of these parts is flagged with ExtractProperties for the CODEC context.
 * The playback flags are shown in GroupProp on the ScheduleItems tab, which has Order 3.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;
    using System.Collections.Generic;
    using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media.Properties;

    [Tab("ScheduleItems", typeof(Resources), Order = 3)]
    [GroupForTab("GroupProp", typeof(Resources), "ScheduleItems")]
    public interface IMediaItem : ICloneable
    {
        #region Properties
        [ExtractProperties(UsageContextEnum.CODEC)]
        IMediaFile File { get; set; }

        /// <summary>
        /// Рабочие данные по файлу
        /// </summary>
        [ExtractProperties(UsageContextEnum.CODEC)]
        IMediaInfo MediaInfo { get; set; }

        /// <summary>
        /// Информация о временах секции
        /// </summary>
        [ExtractProperties(UsageContextEnum.CODEC)]
        IMediaMarks Marks { get; set; }

        /// <summary>
        /// Субтитры
        /// </summary>
        [ExtractProperties(UsageContextEnum.CODEC)]
        IMediaText Text { get; set; }

        /// <summary>
        /// Атрибуты для ротации и воспроизведения
        /// </summary>
        [ExtractProperties(UsageContextEnum.CODEC)]
        IMediaDescription Description { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("IsStoppedAfter", typeof(Resources))]
        bool IsStoppedAfter { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("Skip", typeof(Resources))]
        bool Skip { get; set; }

        /// <summary>
        /// IsVoiceTrack is marked read-only for the editor, while IsStoppedAfter and Skip are
        /// editable.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("IsVoiceTrack", typeof(Resources), IsReadOnly = true)]
        bool IsVoiceTrack { get; set; }

        IPropertyStorage PropertyStorage { get; set; }

        /// <summary>
        /// UserAttributes has only a getter, so callers change the list's contents instead of
        /// replacing it. Its group, GroupUserProp, is not one of the groups this interface
        /// declares.
        /// </summary>
        [GroupForItem("GroupUserProp")]
        [PropertyItem("UserProperties", typeof(Resources))]
        List<UserAttribute> UserAttributes { get; }

        [ExtractProperties(UsageContextEnum.CODEC)]
        IRmt RemoteCommand { get; set; }

        /// <summary>
        /// Cmd is typed CmdFlags while Cmd2 is a plain int, and neither has editor attributes.
        /// </summary>
        CmdFlags Cmd { get; set; }

        int Cmd2 { get; set; }

        #endregion

    }
}
