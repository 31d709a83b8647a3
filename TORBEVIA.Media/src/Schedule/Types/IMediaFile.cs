namespace TORBEVIA.Schedule.Types
{
    using System;
    using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// Свойства медиафайла
    /// </summary>
    [Tab("MediaFile", typeof(Resources), Order = 4)]
    [GroupForTab("GroupProp", typeof(Resources), "MediaFile")]
    public interface IMediaFile : ICloneable
    {
        /// <summary>
        /// Полный путь к файлу.
        /// </summary>
        [PropertyItem("File", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupProp")]
        string File { get; set; }

        /// <summary>
        /// Дата модификации.
        /// </summary>
        [PropertyItem("Modification", typeof(Resources), IsReadOnly=true)]
        [GroupForItem("GroupProp")]
        DateTime Modification { get; set; }
    }
}
