/*
 * Holds one media record as a flat set of settable properties with no behaviour of its own. It has
 * no validation, no defaults and no links to other objects. Every member is virtual, so a subclass
 * can override any of them. Value-type members read as zero, or DateTime.MinValue for dates, until
 * they are set. The Nullable members start as null, so they can tell a missing value apart from
 * zero.
 */
using System;

namespace MdbHistoryBrowser.Models
{
    public class PH
    {
        #region Primitive Properties
    
        public virtual int id
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }
    
        public virtual string FileName
        {
            get;
            set;
        }
    
        public virtual int Duration
        {
            get;
            set;
        }
    
        /// <summary>
        /// Stored as a plain int. PhHistoryProperties reads a history value named "Type" through
        /// the MediaType enum, and a number outside that enum makes that lookup throw.
        /// </summary>
        public virtual int Type
        {
            get;
            set;
        }
    
        /// <summary>
        /// A plain int that is never null, unlike Intro2 and Intro3, which stay null until they are
        /// set.
        /// </summary>
        public virtual int Intro
        {
            get;
            set;
        }
    
        public virtual int Outro
        {
            get;
            set;
        }
    
        public virtual int FadeIn
        {
            get;
            set;
        }
    
        public virtual int FadeOut
        {
            get;
            set;
        }
    
        public virtual int StartNext
        {
            get;
            set;
        }
    
        public virtual int Ph_Start
        {
            get;
            set;
        }
    
        public virtual int Ph_Stop
        {
            get;
            set;
        }
    
        public virtual int Cmd
        {
            get;
            set;
        }
    
        public virtual int Freq
        {
            get;
            set;
        }
    
        public virtual int SmplSize
        {
            get;
            set;
        }
    
        public virtual int RadioID
        {
            get;
            set;
        }
    
        public virtual int RemoteCmd
        {
            get;
            set;
        }
    
        /// <summary>
        /// A non-nullable date, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public virtual System.DateTime AddDate
        {
            get;
            set;
        }
    
        public virtual System.DateTime LastPlayTime
        {
            get;
            set;
        }
    
        public virtual System.DateTime ModifyDate
        {
            get;
            set;
        }
    
        /// <summary>
        /// An int rather than a bool, and no range is enforced here.
        /// </summary>
        public virtual int Deleted
        {
            get;
            set;
        }
    
        public virtual int JM_pos
        {
            get;
            set;
        }
    
        public virtual string SubjText
        {
            get;
            set;
        }
    
        public virtual string ID_Number
        {
            get;
            set;
        }
    
        public virtual string EndCode
        {
            get;
            set;
        }
    
        public virtual string FirstReportLine
        {
            get;
            set;
        }
    
        public virtual string LastReportLine
        {
            get;
            set;
        }
    
        /// <summary>
        /// Single-precision float, as is Gain. Nothing here checks its range.
        /// </summary>
        public virtual float MaxLvl
        {
            get;
            set;
        }
    
        public virtual int MaxLvlOk
        {
            get;
            set;
        }
    
        public virtual float Gain
        {
            get;
            set;
        }
    
        public virtual string CDId
        {
            get;
            set;
        }
    
        public virtual int CDTrackId
        {
            get;
            set;
        }
    
        public virtual string Album
        {
            get;
            set;
        }
    
        public virtual Nullable<int> SongYear
        {
            get;
            set;
        }
    
        /// <summary>
        /// 64-bit and nullable, so it can hold values beyond the int range or no value at all.
        /// </summary>
        public virtual Nullable<long> ModifyFT
        {
            get;
            set;
        }
    
        public virtual string RmtList
        {
            get;
            set;
        }
    
        public virtual string DDB_Owner
        {
            get;
            set;
        }
    
        public virtual Nullable<int> Version
        {
            get;
            set;
        }
    
        public virtual int DDB_ID
        {
            get;
            set;
        }
    
        /// <summary>
        /// A signed int, so any 32-bit value with its top bit set reads as negative here.
        /// </summary>
        public virtual int CRC32
        {
            get;
            set;
        }
    
        public virtual Nullable<int> SCH_UsedCount
        {
            get;
            set;
        }
    
        public virtual Nullable<int> Intro2
        {
            get;
            set;
        }
    
        public virtual Nullable<int> Intro3
        {
            get;
            set;
        }
    
        public virtual string Comment
        {
            get;
            set;
        }
    
        public virtual Nullable<int> FadeInType
        {
            get;
            set;
        }
    
        public virtual Nullable<int> FadeOutType
        {
            get;
            set;
        }
    
        public virtual int Mood
        {
            get;
            set;
        }
    
        public virtual System.DateTime ActivateDate
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ENERGY
        {
            get;
            set;
        }
    
        public virtual Nullable<int> TEMPO
        {
            get;
            set;
        }
    
        public virtual Nullable<int> TEXTURE
        {
            get;
            set;
        }
    
        /// <summary>
        /// Unlike TEMPO, this is not nullable: an unset end value reads as 0, not null.
        /// </summary>
        public virtual int TEMPO_END
        {
            get;
            set;
        }
    
        public virtual int TEXTURE_END
        {
            get;
            set;
        }
    
        public virtual int StartThis
        {
            get;
            set;
        }
    
        public virtual int Archive
        {
            get;
            set;
        }
    
        /// <summary>
        /// Nullable, unlike LastPlayTime, so "no date" is null here rather than DateTime.MinValue.
        /// </summary>
        public virtual Nullable<System.DateTime> NextPlayTime
        {
            get;
            set;
        }
    
        public virtual System.DateTime UserModifyTime
        {
            get;
            set;
        }
    
        /// <summary>
        /// Like KeyIcon and TmStamp, the property stores and returns the same array reference.
        /// Changing the array's elements therefore changes this record's data without calling the
        /// setter.
        /// </summary>
        public virtual byte[] DayRestrictions
        {
            get;
            set;
        }
    
        public virtual int ReadyOnAir
        {
            get;
            set;
        }
    
        public virtual string Headline
        {
            get;
            set;
        }
    
        public virtual Nullable<int> CasseteStartFPS
        {
            get;
            set;
        }
    
        public virtual Nullable<int> CasseteLengthFPS
        {
            get;
            set;
        }
    
        public virtual string BackupTapeName
        {
            get;
            set;
        }
    
        public virtual Nullable<int> BackupTimeCode
        {
            get;
            set;
        }
    
        public virtual Nullable<int> KeyFrame
        {
            get;
            set;
        }
    
        public virtual byte[] KeyIcon
        {
            get;
            set;
        }
    
        public virtual byte[] TmStamp
        {
            get;
            set;
        }
    
        public virtual Nullable<int> BackupLength
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ProtyagFirst
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ProtyagLast
        {
            get;
            set;
        }
    
        public virtual Nullable<int> LeftRightCh
        {
            get;
            set;
        }
    
        public virtual string LcCode
        {
            get;
            set;
        }
    
        public virtual string Publisher
        {
            get;
            set;
        }
    
        public virtual string Rds
        {
            get;
            set;
        }
    
        public virtual Nullable<int> Cmd2
        {
            get;
            set;
        }
    
        public virtual Nullable<int> TextSizeMs
        {
            get;
            set;
        }
    
        public virtual Nullable<int> PhonoType
        {
            get;
            set;
        }
    
        public virtual string OwnerName
        {
            get;
            set;
        }
    
        /// <summary>
        /// A nullable long, separate from the byte-array TmStamp. Nothing here keeps the two in
        /// step.
        /// </summary>
        public virtual Nullable<long> DdbTmStamp
        {
            get;
            set;
        }
    
        public virtual string nc_root
        {
            get;
            set;
        }
    
        /// <summary>
        /// Set on its own: assigning nc_root does not update this value.
        /// </summary>
        public virtual string nc_root_md5
        {
            get;
            set;
        }

        #endregion

    }
}
