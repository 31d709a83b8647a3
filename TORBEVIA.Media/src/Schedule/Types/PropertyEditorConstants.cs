/*
 * Declares string keys for media database, schedule, plan and content-library properties as public
 * constants grouped by category, with no logic. Because they are const, the C# compiler copies
 * each value into any code that uses it. Changing a string therefore requires rebuilding those
 * users, while renaming a field alone leaves the stored strings unchanged.
 */
using System;
using TORBEVIA.Core;

namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// The class is not static even though it has only constants, so an instance exposes nothing.
    /// </summary>
    public class PropertyEditorConstants
    {
        #region Media DB (MDB) properties
        public const string AllProp = "AllProp";                // значение всех параметров, редактор не отображают

        /// <summary>
        /// Each Group key holds its own field name as its value.
        /// </summary>
        public const string GroupProp = "GroupProp"; // Категории+DescrTab
        public const string GroupMain = "GroupMain";    //категория "Параметры"
        public const string GroupMediaDescription = "GroupMediaDescription"; //"TabDescription"
        public const string GroupMag = "GroupMag";
        public const string GroupRds = "GroupRds";      //"RDS"
        public const string GroupMedia = "GroupMedia";
        public const string GroupUserProp = "GroupUserProp"; // Пользовательсие параметры
		
        /// <summary>
        /// The Prop-suffixed keys drop the suffix in their values, for example MainProp is "Main"
        /// and MediaFileProp is "MediaFile". The string, not the field name, is what gets matched.
        /// </summary>
        public const string MainProp = "Main";
        public const string MagProp = "Mag";
        public const string MediaMarksProp = "MediaMarks";
        public const string MediaTextProp = "MediaText";// текст магнитофонного файла (в случае ролика - рекламные блоки, но дикторский текст - отдельно)
        public const string MediaFileProp = "MediaFile";
        public const string MediaInfoProp = "MediaInfo";
        public const string MediaDescriptionProp = "MediaDescription";  //свойства "episode" и  plan program
        public const string ScheduleItemProp = "ScheduleItem"; 
        public const string RollsProp = "Rolls";          // Roller track
		public const string MediaBlockProp = "MediaBlock";  // Пользовательские типы со структурой МедиаБлока
		public const string FlagsProp = "Flags";
        public const string DbItemProp = "DbItem";

        // #####Категория MAIN
        public const string MdbIdentity = "Identity";
        public const string Text = "Text";
        public const string File = "File";
        public const string Modification = "Modification";
        public const string Title = "Title";
        public const string Comment = "Comment";            // поле содержит описание элемента MDB в древовидном виде
        /// <summary>
        /// Duration, Runtime, RuntimePriority and PlanRuntime are four distinct strings, so they
        /// name separate properties.
        /// </summary>
        public const string Duration = "Duration";
        public const string ID_Number = "ID_Number";
        public const string Version = "Version";
        public const string Runtime = "Runtime";

        // #####Категория Mag
        public const string RollIn = "RollIn";                                  // время начала рекламной вставки (в с.мс)       
        public const string RollOut = "RollOut";                                // время конца рекламной вставки (в с.мс)
        public const string StartThis = "StartThis";                            // Разрешить запуск текущего трека / Не делать здесь стартов
        public const string StartNext = "StartNext";                            // Разрешить запуск следующего трека / Не делать здесь стартов
        public const string FadeIn = "FadeIn";                                  // время затухания начала трека (в с.мс)
        public const string FadeOut = "FadeOut";                                // время затухания конца трека (в с.мс)
        public const string Intro = "Intro";
        public const string Intro2 = "Intro2";
        public const string Intro3 = "Intro3";
        public const string Outro = "Outro";
        public const string Gain = "Gain";                                      // коэффициент усиления звука (в дБ)

        /// <summary>
        /// Every key from CurId to Skip holds its own field name as its value.
        /// </summary>
        public const string CurId = "CurId";
        public const string StartTime = "StartTime";                            // время начала расписания (в "с.мс")
        public const string ScheduleItems = "ScheduleItems";
        public const string Size = "Size";                                      // размер файла (в байтах)
        public const string LastOperId = "LastOperId";
        public const string DeltaTimeMin = "DeltaTimeMin";
        public const string DeltaTimeMax = "DeltaTimeMax";
        public const string Revision = "Revision";
        public const string NoLate = "NoLate";
        public const string NoEarl = "NoEarl";
        public const string SplitBlk = "SplitBlk";
        public const string SplitPh = "SplitPh";
        public const string TimeFix = "TimeFix";
        public const string ETimeFix = "ETimeFix";
        public const string NTimeFix = "NTimeFix";
        public const string InBlockId = "InBlockId";
        public const string Skip = "Skip";

        // #### User Props
        public const string UserProp = "UserProperties";

        // ##### MediaDescription Props
        //"Media Marks"
        public const string EstimatedStartTime = "EstimatedStartTime";

        public const string Album = "Album";                // название альбома к которому это относиться
                                                            // наиболее выражен для "Музыки" и "трека"

        //"Media Mark" 
        public const string EndCode = "EndCode";      // код окончания
        // более общие параметры
        public const string Genre = "Genre";
        public const string FirstReportLine = "FirstReportLine";      // позиция первого попадания
        public const string LastReportLine = "LastReportLine";      // позиция последнего попадания
        public const string Archive = "Archive";
        public const string NextPlayTime = "NextPlayTime";   //следующее запланированное время трансляции *
        public const string Year = "Year";      // год создания файла
        public const string DbName = "DbName";
        public const string CreateDT = "CreateDT";      //дата создания файла

        // Content group processing info 
        public const string Mood = "Mood";              // настроение
        public const string Energy = "Energy";          // Энергия
        public const string TempoStart = "TempoStart";
        public const string TempoEnd = "TempoEnd";
        public const string TextureStart = "TextureStart";
        public const string TextureEnd = "TextureEnd";

        public const string State = "State";          //состояние объекта: резаное, перезапись и т.д
        public const string Freq = "Freq";
        public const string MaxLvlOk = "MaxLvlOk";
        public const string MaxLvl = "MaxLvl";
        public const string RuntimePriority = "RuntimePriority";         // Runtime Приоритет                    
        public const string RadioID = "RadioID";       //уникальный idшник радиостанции.
        public const string RemoteCmd = "RemoteCmd";
        public const string VersionIsNull = "VersionIsNull";
        public const string CasseteStartFPS = "CasseteStartFPS";
        public const string CasseteLengthFPS = "CasseteLengthFPS";

        public const string KeyFrame = "KeyFrame";

        public const string ProtyagFirst = "ProtyagFirst";
        public const string ProtyagLast = "ProtyagLast";

        public const string LeftRightCh = "LeftRightCh";

        public const string CDId = "CDId";
        public const string CDTrackId = "CDTrackId";

        public const string OrigModifyTime = "OrigModifyTime";
        public const string OrigFileSize = "OrigFileSize";
        public const string LcCode = "LcCode";
        public const string Publisher = "Publisher";
        public const string Rds = "Rds";
        // Not for song library edit
        public const string TextSizeMs = "TextSizeMs";
        public const string JnglBtn = "JnglBtn";

        public const string ImpLastFileName = "ImpLastFileName";
        /// <summary>
        /// DDB_ID, DDB_Owner and DDB_FileID keep the underscore in their values, as ID_Number does,
        /// so lookups must match it exactly.
        /// </summary>
        public const string DDB_ID = "DDB_ID";
        public const string DDB_Owner = "DDB_Owner";
        public const string OwnerName = "OwnerName";
        public const string PrimaryCat = "PrimaryCat";

        /// <summary>
        /// The MediaPlan keys carry that prefix in both name and value, and are separate strings
        /// from PlanStartTime and PlanRuntime.
        /// </summary>
        public const string MediaPlanDbUid = "MediaPlanDbUid";
        public const string MediaPlanId = "MediaPlanId";
        public const string MediaPlanItemId = "MediaPlanItemId";
        public const string MediaPlanSchId = "MediaPlanSchId";
        public const string MediaPlanDbItemId = "MediaPlanDbItemId";
        public const string ChanToPlay = "ChanToPlay";
        public const string PlanStartTime = "PlanStartTime";
        public const string FormatConstraintName = "FormatConstraintName";
        public const string MediaFormatId = "MediaFormatId";
        public const string Behaviour = "Behaviour";
        public const string RetrFlags = "RetrFlags";
        public const string RetrChanNum = "RetrChanNum";
        public const string LastSendTime = "LastSendTime"; //время последней отправки (прослушивания) в эфир элемента MDB 

        public const string DDB_FileID = "DDB_FileID";

        public const string Media = "Media";

        public const string Template = "Template";
        public const string Description = "Description";
        public const string RepeatIntervalBegin = "RepeatIntervalBegin";
        public const string RepeatScheduleName = "RepeatScheduleName";
        public const string RepeatDayOffset = "RepeatDayOffset";

        public const string CloneActive = "CloneActive";
        public const string CloneSourceBlkId = "CloneSourceBlkId";
        public const string CloneSourceFileTime = "CloneSourceFileTime";
        public const string CloneRepeaterCrc = "CloneRepeaterCrc";         
        public const string LabelFlags = "LabelFlags";

        /// <summary>
        /// These are separate keys from FadeIn and FadeOut, whose comments describe fade times.
        /// </summary>
        public const string FadeInType = "FadeInType";
        public const string FadeOutType = "FadeOutType";
        public const string IsStoppedAfter = "IsStoppedAfter";
        public const string IsVoiceTrack = "IsVoiceTrack";

        //#### Атрибуты у план прогр
        public const string CategoryAttrib = "Attribute:1";
        /// <summary>
        /// The attribute keys put a number after "Attribute:": 1 for CategoryAttrib, 2 for
        /// ArtistAttrib and 3 for AuthorAttrib. The number is part of the string, so renumbering
        /// changes the key.
        /// </summary>
        public const string ArtistAttrib = "Attribute:2";
        public const string AuthorAttrib = "Attribute:3";

        public const string BlockType = "BlockType";
        public const string Sort = "Sort"; //план-программа         

        public const string PlanRuntime = "PlanRuntime";

        // NetLines Proforma Properties
        public const string RemoteCommand = "RemoteCommand";

        /// <summary>
        /// In this block the value does not always follow the field name. Elems is "RmtElems",
        /// while RmtAtStart, RmtPreroll and RmtExtStr drop the Rmt prefix in their values.
        /// </summary>
        public const string Elems = "RmtElems";
        public const string ShName = "ShName";
        public const string RmtName = "RmtName";
        public const string RmtCmd = "RmtCmd";
        public const string RmtAtStart = "AtStart";
        public const string RmtPreroll = "Preroll";
        public const string RmtExtStr = "ExtStr";

        //Deleted mark
        public const string DELETION_MARK = "Deleted";
        /// <summary>
        /// A different string from DELETION_MARK ("Deleted"): this one is the spaced text "Deletion
        /// mark".
        /// </summary>
        public const string DELETION_MARK_HUMAN = "Deletion mark";  //для RecordPropsDescriptor'а
        #endregion

        //#### Атрибуты у библиотек контента
        public const string Identity = "Identity";
        public const string PartitionType = "PartitionType";

        /// <summary>
        /// DbCreationTime is a separate key from CreateDT above.
        /// </summary>
        public const string DbModificationTime = "DbModificationTime";
        public const string DbCreationTime = "DbCreationTime";

        /// <summary>
        /// UserAttrName is "Identity", the same string as Identity and MdbIdentity. Any dictionary
        /// or comparison keyed by these strings treats all three as one key.
        /// </summary>
        public const string UserAttrName = "Identity";
        public const string UserAttrValue = "Value";
        public const string UserAttrType = "Type";
        public const string UserAttrHyperlink = "Hyperlink";
    }
}
