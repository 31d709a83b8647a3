/*
 * Declares the cloneable description of a played item: titles and comments, report lines, year,
 * track character values and rotation limits. The class attributes declare three tabs with Orders
 * 1, 2 and 7 and bind one group to each. Member attributes then put each labelled property into
 * one of those groups, give its Resources label key and its Order, and some add the EDITOR,
 * SCHEDULE_EVENT_LIST and MEDIA_PROPERTY_LIST usage flags. Several members carry no attributes at
 * all.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;
    using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media.Properties;

    /// <summary>
    /// Подробное описание данных о проигрываемом элементе (донесение)
    /// </summary>
    [GroupForTab("GroupMain", typeof(Resources), "Main")]
    [GroupForTab("GroupMediaDescription", typeof(Resources), "MediaDescription")]
    [GroupForTab("GroupMag", typeof(Resources), "Mag")]
    [Tab("Mag", typeof(Resources), Order = 7)]
    [Tab("Main", typeof(Resources), Order = 1)]
    [Tab("MediaDescription", typeof(Resources), Order = 2)]
    public interface IMediaDescription: ICloneable
    {
        #region Properties

        /// <summary>
        /// Within GroupMain, Title has Order 1, Album 6 and Comment 7, so the declaration order
        /// here is not the Order sequence.
        /// </summary>
        [PropertyItem("Title", typeof(Resources), Order = 1, UsageContext= UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupMain")]
        string Title { get; set; }

        [PropertyItem("Comment", typeof(Resources), Order = 7, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupMain")]
        string Comment { get; set; }

        [PropertyItem("Album", typeof(Resources), Order = 6, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupMain")]
        string Album { get; set; }

        /// <summary>
        /// EndCode and Genre carry no attributes, unlike the labelled strings around them.
        /// </summary>
        string EndCode { get; set; }
        string Genre { get; set; }

        /// <summary>
        /// FirstReportLine and LastReportLine sit in GroupMediaDescription with Orders 3 and 4,
        /// after Year at 2.
        /// </summary>
        [PropertyItem("FirstReportLine", typeof(Resources), Order = 3, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupMediaDescription")]
        string FirstReportLine { get; set; }

        [PropertyItem("LastReportLine", typeof(Resources), Order = 4, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        [GroupForItem("GroupMediaDescription")]
        string LastReportLine { get; set; }

        /// <summary>
        /// NextPlayTime is a long with no editor attributes.
        /// </summary>
        long NextPlayTime { get; set; }

        /// <summary>
        /// Year is unsigned and, unlike the other labelled members of this interface, sets no
        /// UsageContext.
        /// </summary>
        [PropertyItem("Year", typeof(Resources), Order = 2)]
        [GroupForItem("GroupMediaDescription")]
        uint Year { get; set; }


        #region характеристика трека
        string DbName { get; set; }

        long CreateDT { get; set; }

        /// <summary>
        /// The six GroupMag members map to the Mag tab. Mood and Energy list the three usage flags,
        /// while the tempo and texture pairs set none.
        /// </summary>
        [GroupForItem("GroupMag")]
        [PropertyItem("Mood", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        Moods Mood { get; set; }

        [GroupForItem("GroupMag")]
        [PropertyItem("Energy", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        Energies Energy { get; set; }

        /// <summary>
        /// Start and end are separate properties of the same enum type, so each can be set
        /// independently.
        /// </summary>
        [GroupForItem("GroupMag")]
        [PropertyItem("TempoStart", typeof(Resources))]
        Tempos TempoStart { get; set; }

        [GroupForItem("GroupMag")]
        [PropertyItem("TempoEnd", typeof(Resources))]
        Tempos TempoEnd { get; set; }

        [GroupForItem("GroupMag")]
        [PropertyItem("TextureStart", typeof(Resources))]
        Textures TextureStart { get; set; }

        [GroupForItem("GroupMag")]
        [PropertyItem("TextureEnd", typeof(Resources))]
        Textures TextureEnd { get; set; }
        #endregion


        #region Ротация
        /// <summary>
        /// The rotation members carry no attributes, and this interface fixes no length or layout
        /// for DayRestrictions.
        /// </summary>
        byte[] DayRestrictions { get; set; }
        long RotationDateAllow { get; set; }
        long RotationDateDisable { get; set; }
        int RotationDateUseYear { get; set; }
        #endregion

        #endregion
    }
}
