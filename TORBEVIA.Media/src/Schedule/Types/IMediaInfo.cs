namespace TORBEVIA.Schedule.Types
{
	using System;
	using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media;
    using TORBEVIA.Media.Properties;
    using TORBEVIA.Media.ScheduleTypes;

    /// <summary>
    /// General information about media file
    /// </summary>
    [GroupForTab("GroupMain", typeof(Resources), "Main")]
    [GroupForTab("Runtime", typeof(Resources), "Main")]
    [Tab("Main", typeof(Resources), Order = 1)]
    public interface IMediaInfo : ICloneable
    {
        #region Файловые свойства
        /// <summary>
        /// Type has no editor attribute, so it can only be set in code, while PhonoType below is
        /// editable under the "Sort" label.
        /// </summary>
        MediaType Type {get;set;}
        /// <summary>
        /// Phono Type
        /// </summary>
        [GroupForItem("GroupMain")]
        [PropertyItem("Sort", typeof(Resources), Order = 5)]
        PhonoType PhonoType { get; set; }
        /// <summary>
        /// Продолжительность (из метаданных). 
        /// </summary>
        /// <remarks>В случае с видеоматериалом, 
        /// 		фактическая продолжительность задается в секундах, в остальном случае - в кадрах </remarks>
        [GroupForItem("GroupMain")]
        [PropertyItem("Duration", typeof(Resources), IsReadOnly = true, Order = 2, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        MediaTime Duration { get; set; }
        /// <summary>
        /// Плановая длительность. Используется при очередном обращении за информацией по файлу. If TimeSpan.Zero it mean undefined
        /// </summary>
        [GroupForItem("Runtime")]
        [PropertyItem("PlanRuntime", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        TimeSpan PlanRuntime { get; set; }
        /// <summary>
        /// Признак способа определение фактической длительности во время воспроизведения
        /// </summary>
        [GroupForItem("Runtime")]
        [PropertyItem("RuntimePriority", typeof(Resources))]
        RuntimePriorities RuntimePriority { get; set; }
        /// <summary>
        /// Load Frequency From File (Hz)
        /// </summary>
        uint Freq { get; set; }
        /// <summary>
        /// Max PCM Level ok
        /// </summary>
        int MaxLvlOk { get; set; }
        /// <summary>
        /// Величина, на которую надо поднять громкость, чтобы достичь 100% амплитуды (если maxlvl_ok > 0)
        /// </summary>
        float MaxLvl { get; set; }
        /// <summary>
        /// Громкость трека
        /// </summary>
        float Loudness { get; set; }

        /// <summary>
        /// The fields from here up to ID_Number are not shown by the property editor.
        /// </summary>
        int RadioID { get; set; }
        int RemoteCmd { get; set; }
        /// <summary>
        /// ID_Number (Order 3) and Version (Order 4) fall between Duration (Order 2) and PhonoType
        /// (Order 5) in GroupMain.
        /// </summary>
        [GroupForItem("GroupMain")]
        [PropertyItem("ID_Number", typeof(Resources), Order = 3, UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        string ID_Number { get; set; }
        /// <summary>
        /// Nullable, so an item can have no version at all, as distinct from version zero.
        /// </summary>
        [GroupForItem("GroupMain")]
        [PropertyItem("Version", typeof(Resources), Order = 4)]
        int? Version { get; set; }
        /// <summary>
        /// These fields carry no editor attributes and are exchanged without being displayed.
        /// </summary>
        int CasseteStartFPS { get; set; }
        int CasseteLengthFPS { get; set; }
        int KeyFrame { get; set; }
        int ProtyagFirst { get; set; }
        int ProtyagLast { get; set; }
        int LeftRightCh { get; set; }
        /// <summary>
        /// CDId is left out of the schedule event list, unlike CDTrackId below.
        /// </summary>
        [GroupForItem("GroupMain")]
        [PropertyItem("CDId", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        string CDId { get; set; }
        /// <summary>
        /// GroupMedia is not declared by a GroupForTab on this interface, so placing these fields
        /// depends on the editor's handling of an unregistered group.
        /// </summary>
        [GroupForItem("GroupMedia")]
        [PropertyItem("CDTrackId", typeof(Resources), UsageContext = UsageContextEnum.EDITOR | UsageContextEnum.SCHEDULE_EVENT_LIST | UsageContextEnum.MEDIA_PROPERTY_LIST)]
        uint CDTrackId { get; set; }
        /// <summary>
        /// Original file time and size, kept apart from IMediaFile.Modification.
        /// </summary>
        long OrigModifyTime { get; set; }
        int OrigFileSize { get; set; }
        [GroupForItem("GroupMedia")]
        [PropertyItem("LcCode", typeof(Resources))]
        string LcCode { get; set; }
        [GroupForItem("GroupMedia")]
        [PropertyItem("Publisher", typeof(Resources))]
        string Publisher { get; set; }
        string Rds { get; set; }
        int TextSizeMs { get; set; }
        int JnglBtn { get; set; }
        string ImpLastFileName { get; set; }
        #endregion

        #region Автоматизированное размещение
        /// <summary>
        /// Automated placement fields; none has editor attributes.
        /// </summary>
        uint DDB_ID { get; set; }
        string DDB_Owner { get; set; }
        string OwnerName { get; set; }

        uint PrimaryCat { get; set; }
        #endregion

        #region Mediaplan
        /// <summary>
        /// Media plan identifiers, stored as one string id followed by unsigned numeric ids.
        /// </summary>
        string MediaPlanDbUid { get; set; }
        uint MediaPlanId { get; set; }
        uint MediaPlanItemId { get; set; }
        uint MediaPlanSchId { get; set; }
        uint MediaPlanDbItemId { get; set; }
        #endregion
		
        #region для видеоплэеров
        /// <summary>
        /// Video playout settings; the format objects below may be left null for audio items.
        /// </summary>
        int ChanToPlay { get; set; }
        string FormatConstraintName { get; set; }
        string MediaFormatId { get; set; }
        /// <summary>
        /// Ключевой кадр
        /// </summary>
        byte[] KeyFrameIcon { get; set; }

        /// <summary>
        /// Аудиоформат
        /// </summary>
        IMediaAudioFormat AudioFormat { get; set; }

        /// <summary>
        /// Параметры видеоформата
        /// </summary>
        IMediaVideoFormat VideoFormat {get;set;}
        #endregion
    }
}
