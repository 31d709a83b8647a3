/*
 * Declares a contract made up only of read-write properties, so any implementing type must expose
 * every member below with both a getter and a setter and takes on no behaviour from it. Value-type
 * members come in two kinds: plain ones always hold a value, and nullable ones (int?, long?,
 * double?, DateTime?) must also accept null. The byte[] members are reference types, so they may
 * hold null, and a getter hands back the array itself rather than a copy unless the implementer
 * chooses otherwise.
 */
namespace DBApi
{
    using System;

    public interface IPH
    {
        DateTime ActivateDate { get; set; }
        DateTime AddDate { get; set; }
        string Album { get; set; }
        int Archive { get; set; }
        /// <summary>
        /// Nullable, unlike the plain int members around it, so callers must handle a missing value
        /// before doing arithmetic with it.
        /// </summary>
        int? BackupLength { get; set; }
        string BackupTapeName { get; set; }
        int? BackupTimeCode { get; set; }
        int? CasseteLengthFPS { get; set; }
        int? CasseteStartFPS { get; set; }
        string CDId { get; set; }
        int CDTrackId { get; set; }
        int Cmd { get; set; }
        int? Cmd2 { get; set; }
        string Comment { get; set; }
        int CRC32 { get; set; }
        /// <summary>
        /// An array property, so callers reading it should expect null as well as an empty array.
        /// </summary>
        byte[] DayRestrictions { get; set; }
        int DDB_ID { get; set; }
        string DDB_Owner { get; set; }
        /// <summary>
        /// This long? stamp sits beside the byte[] TmStamp further down; the two have different
        /// types and are not interchangeable.
        /// </summary>
        long? DdbTmStamp { get; set; }
        int Deleted { get; set; }
        int Duration { get; set; }
        string EndCode { get; set; }
        int? ENERGY { get; set; }
        int FadeIn { get; set; }
        int? FadeInType { get; set; }
        int FadeOut { get; set; }
        int? FadeOutType { get; set; }
        string FileName { get; set; }
        string FirstReportLine { get; set; }
        int Freq { get; set; }
        /// <summary>
        /// Gain and MaxLvl are float while Loudness is double?, so assigning between them needs an
        /// explicit conversion one way.
        /// </summary>
        float Gain { get; set; }
        string Headline { get; set; }
        int id { get; set; }
        string ID_Number { get; set; }
        int Intro { get; set; }
        int? Intro2 { get; set; }
        int? Intro3 { get; set; }
        int JM_pos { get; set; }
        int? KeyFrame { get; set; }
        byte[] KeyIcon { get; set; }
        /// <summary>
        /// LastPlayTime and NextPlayTime are DateTime? while AddDate and ModifyDate are plain
        /// DateTime, which always carries a value.
        /// </summary>
        DateTime? LastPlayTime { get; set; }
        string LastReportLine { get; set; }
        string LcCode { get; set; }
        int? LeftRightCh { get; set; }
        double? Loudness { get; set; }
        float MaxLvl { get; set; }
        int MaxLvlOk { get; set; }
        DateTime ModifyDate { get; set; }
        long? ModifyFT { get; set; }
        int Mood { get; set; }
        string Name { get; set; }
        string nc_root { get; set; }
        string nc_root_md5 { get; set; }
        DateTime? NextPlayTime { get; set; }
        int Outro { get; set; }
        string OwnerName { get; set; }
        int Ph_Start { get; set; }
        int Ph_Stop { get; set; }
        int? PhonoType { get; set; }
        int? ProtyagFirst { get; set; }
        int? ProtyagLast { get; set; }
        string Publisher { get; set; }
        int RadioID { get; set; }
        string Rds { get; set; }
        int ReadyOnAir { get; set; }
        int RemoteCmd { get; set; }
        string RmtList { get; set; }
        int? SCH_UsedCount { get; set; }
        int SmplSize { get; set; }
        int? SongYear { get; set; }
        int StartNext { get; set; }
        int StartThis { get; set; }
        string SubjText { get; set; }
        int? TEMPO { get; set; }
        int TEMPO_END { get; set; }
        int? TextSizeMs { get; set; }
        int? TEXTURE { get; set; }
        int TEXTURE_END { get; set; }
        byte[] TmStamp { get; set; }
        int Type { get; set; }
        DateTime UserModifyTime { get; set; }
        int? Version { get; set; }
    }
}
