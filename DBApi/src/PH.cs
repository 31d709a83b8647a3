/*
 * Defines a data-contract entity with a large set of scalar columns and five related collections.
 * Only the members marked DataMember are part of the serialized contract, so the related
 * collections are left out of it. CopyFrom fills this instance from any IPH through the shared
 * CopyFromHelper. GetTimestamp converts the binary TmStamp column into a 64-bit integer. The
 * constructor starts each related collection as an empty HashSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NetHelpers;

namespace DBApi
{
    /// <summary>
    /// The namespace given here is part of the serialized contract, so changing it stops exchange
    /// with peers that still expect the current namespace.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public class PH : IPH, ICopyFrom<IPH>
    {
        #region ICopyFrom<IPH> Members

        /// <summary>
        /// Accepts any IPH implementation as the source and leaves all copying to CopyFromHelper,
        /// which keeps this class free of per-property assignments.
        /// </summary>
        public void CopyFrom(IPH item)
        {
            CopyFromHelper<IPH>.CopyFrom(this, item);
        }

        #endregion

        #region Additional timestamp methods

        /// <summary>
        /// Reads TmStamp as a big-endian integer on little-endian machines. For example, stored
        /// bytes 00 00 00 00 00 00 01 02 are reversed to 02 01 00 00 00 00 00 00, which
        /// BitConverter reads as 0x0102 = 258. A null TmStamp throws on Clone, and an array shorter
        /// than eight bytes throws in ToInt64.
        /// </summary>
        public Int64 GetTimestamp()
        {
            // Reverses a copy so the stored TmStamp array keeps its original byte order for later
            // reads and for serialization.
            byte[] bytes = (byte[])TmStamp.Clone();
            // BitConverter uses the machine's byte order, so reversing the bytes turns a
            // most-significant-byte-first array into the order it expects on a little-endian
            // machine.
            Array.Reverse(bytes);
            // Reads eight bytes from index 0 of the reversed copy. If TmStamp is longer than eight
            // bytes, this takes its last eight bytes.
            return BitConverter.ToInt64(bytes, 0);
        }

        #endregion

        /// <summary>
        /// DataContractSerializer does not run constructors when it builds an instance, so these
        /// collections start as empty sets only for objects created with new.
        /// </summary>
        public PH()
        {
            this.PH_TO_ATTRVALS = new HashSet<PH_TO_ATTRVALS>();
            this.ph_val_reflection = new HashSet<ph_val_reflection>();
            this.SJM_BTN_TO_PH = new HashSet<SJM_BTN_TO_PH>();
            this.PH_PLAY_HISTORY = new HashSet<PH_PLAY_HISTORY>();
            this.intgr_SyncElemItemsData = new HashSet<intgr_SyncElemItemsData>();
        }
    
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public int Duration { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public int Intro { get; set; }
        [DataMember]
        public int Outro { get; set; }
        [DataMember]
        public int FadeIn { get; set; }
        [DataMember]
        public int FadeOut { get; set; }
        [DataMember]
        public int StartNext { get; set; }
        [DataMember]
        public int Ph_Start { get; set; }
        [DataMember]
        public int Ph_Stop { get; set; }
        [DataMember]
        public int Cmd { get; set; }
        [DataMember]
        public int Freq { get; set; }
        [DataMember]
        public int SmplSize { get; set; }
        [DataMember]
        public int RadioID { get; set; }
        [DataMember]
        public int RemoteCmd { get; set; }
        [DataMember]
        public System.DateTime AddDate { get; set; }
        [DataMember]
        public Nullable<System.DateTime> LastPlayTime { get; set; }
        [DataMember]
        public System.DateTime ModifyDate { get; set; }
        [DataMember]
        public int Deleted { get; set; }
        [DataMember]
        public int JM_pos { get; set; }
        [DataMember]
        public string SubjText { get; set; }
        [DataMember]
        public string ID_Number { get; set; }
        [DataMember]
        public string EndCode { get; set; }
        [DataMember]
        public string FirstReportLine { get; set; }
        [DataMember]
        public string LastReportLine { get; set; }
        [DataMember]
        public float MaxLvl { get; set; }
        [DataMember]
        public int MaxLvlOk { get; set; }
        [DataMember]
        public float Gain { get; set; }
        [DataMember]
        public string CDId { get; set; }
        [DataMember]
        public int CDTrackId { get; set; }
        [DataMember]
        public string Album { get; set; }
        [DataMember]
        public Nullable<int> SongYear { get; set; }
        [DataMember]
        public Nullable<long> ModifyFT { get; set; }
        [DataMember]
        public string RmtList { get; set; }
        [DataMember]
        public string DDB_Owner { get; set; }
        [DataMember]
        public Nullable<int> Version { get; set; }
        [DataMember]
        public int DDB_ID { get; set; }
        [DataMember]
        public int CRC32 { get; set; }
        [DataMember]
        public Nullable<int> SCH_UsedCount { get; set; }
        [DataMember]
        public Nullable<int> Intro2 { get; set; }
        [DataMember]
        public Nullable<int> Intro3 { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public Nullable<int> FadeInType { get; set; }
        [DataMember]
        public Nullable<int> FadeOutType { get; set; }
        [DataMember]
        public int Mood { get; set; }
        [DataMember]
        public System.DateTime ActivateDate { get; set; }
        [DataMember]
        public Nullable<int> ENERGY { get; set; }
        [DataMember]
        public Nullable<int> TEMPO { get; set; }
        [DataMember]
        public Nullable<int> TEXTURE { get; set; }
        [DataMember]
        public int TEMPO_END { get; set; }
        [DataMember]
        public int TEXTURE_END { get; set; }
        [DataMember]
        public int StartThis { get; set; }
        [DataMember]
        public int Archive { get; set; }
        [DataMember]
        public Nullable<System.DateTime> NextPlayTime { get; set; }
        [DataMember]
        public System.DateTime UserModifyTime { get; set; }
        [DataMember]
        public byte[] DayRestrictions { get; set; }
        [DataMember]
        public int ReadyOnAir { get; set; }
        [DataMember]
        public string Headline { get; set; }
        [DataMember]
        public Nullable<int> CasseteStartFPS { get; set; }
        [DataMember]
        public Nullable<int> CasseteLengthFPS { get; set; }
        [DataMember]
        public string BackupTapeName { get; set; }
        [DataMember]
        public Nullable<int> BackupTimeCode { get; set; }
        [DataMember]
        public Nullable<int> KeyFrame { get; set; }
        [DataMember]
        public byte[] KeyIcon { get; set; }
        /// <summary>
        /// GetTimestamp reads this array and requires it to hold at least eight bytes.
        /// </summary>
        [DataMember]
        public byte[] TmStamp { get; set; }
        [DataMember]
        public Nullable<int> BackupLength { get; set; }
        [DataMember]
        public Nullable<int> ProtyagFirst { get; set; }
        [DataMember]
        public Nullable<int> ProtyagLast { get; set; }
        [DataMember]
        public Nullable<int> LeftRightCh { get; set; }
        [DataMember]
        public string LcCode { get; set; }
        [DataMember]
        public string Publisher { get; set; }
        [DataMember]
        public string Rds { get; set; }
        [DataMember]
        public Nullable<int> Cmd2 { get; set; }
        [DataMember]
        public Nullable<int> TextSizeMs { get; set; }
        [DataMember]
        public Nullable<int> PhonoType { get; set; }
        [DataMember]
        public string OwnerName { get; set; }
        [DataMember]
        public Nullable<long> DdbTmStamp { get; set; }
        [DataMember]
        public string nc_root { get; set; }
        [DataMember]
        public string nc_root_md5 { get; set; }
        [DataMember]
        public Nullable<double> Loudness { get; set; }
    
        /// <summary>
        /// These collection properties have no DataMember, so serialization drops them. Being
        /// virtual, they can be overridden by a derived type.
        /// </summary>
        public virtual ICollection<PH_TO_ATTRVALS> PH_TO_ATTRVALS { get; set; }
        public virtual ICollection<ph_val_reflection> ph_val_reflection { get; set; }
        public virtual ICollection<SJM_BTN_TO_PH> SJM_BTN_TO_PH { get; set; }
        public virtual ICollection<PH_PLAY_HISTORY> PH_PLAY_HISTORY { get; set; }
        public virtual ICollection<intgr_SyncElemItemsData> intgr_SyncElemItemsData { get; set; }
    }
}
