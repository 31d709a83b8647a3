/*
 * Holds descriptive and rotation data for one media element as a serializable object. It stores
 * strings such as title, album and genre, time stamps held as long values, day restrictions as raw
 * bytes, and six musical traits. The traits are int fields that are data members themselves, while
 * the public properties expose them as the Moods, Energies, Tempos and Textures enums by casting
 * in both directions. Clone returns a shallow copy.
 */
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
    /// <summary>
    /// Parameters for rotator
    /// </summary>
    [DataContract(Namespace = "http://broadcast.example")]
    internal class MediaDescription : Schedule.Types.IMediaDescription
    {
        /// <summary>
        /// Backing fields for the properties below; only the six trait fields further down carry
        /// their own attributes.
        /// </summary>
        private string title;
        private string comment;
        private string endCode;
        private string album;
        private string genre;
        private string firstReportLine;
        private string lastReportLine;
        private long nextPlayTime;
        private uint year;
        private string dbName;
        private long createDT;
        /// <summary>
        /// Copied by reference in Clone, so a copy and its original share the same array.
        /// </summary>
        private byte[] dayRestrictions;
        private long rotationDateAllow;
        private long rotationDateDisable;
        private int rotationDateUseYear;
        /// <summary>
        /// Serialized directly under the name Mood, because the Mood property itself is not a data
        /// member. The five trait fields that follow use the same pattern.
        /// </summary>
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/Mood", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "Mood")]  private int mood;
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/Energy", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "Energy")]  private int energy;
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/TempoStart", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "TempoStart")] private int tempoStart;
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/TempoEnd", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "TempoEnd")]  private int tempoEnd;
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/TextureStart", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "TextureStart")]  private int textureStart;
        [D2StorePath( "ELEM/FONO_INFO/FONO_ROTATOR_INFO/TextureEnd", 3, D2StoreStoreType.Value )]
        [DataMember(Name = "TextureEnd")]  private int textureEnd;

        /// <summary>
        /// Comment defaults to null. All other fields start at their type defaults, so the six
        /// traits start at 0.
        /// </summary>
        public MediaDescription(string title, string comment = null)
		{
			this.Title = title;
			this.Comment = comment;
		}

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Name", null, D2StoreStoreType.Value)]
        [DataMember]
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Comment", null, D2StoreStoreType.Value)]
        [DataMember]
        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Album", null, D2StoreStoreType.Value)]
        [DataMember]
        public string Album
        {
            get { return this.album; }
            set { this.album = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/EndCode", null, D2StoreStoreType.Value)]
        [DataMember]
        public string EndCode
        {
            get { return this.endCode; }
            set { this.endCode = value; }
        }
        
        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Genre", null, D2StoreStoreType.Value)]
        [DataMember]
        public string Genre
        {
            get { return this.genre; }
            set { this.genre = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/FirstReportLine", null, D2StoreStoreType.Value)]
        [DataMember]
        public string FirstReportLine
        {
            get { return this.firstReportLine; }
            set { this.firstReportLine = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/LastReportLine", null, D2StoreStoreType.Value)]
        [DataMember]
        public string LastReportLine
        {
            get { return this.lastReportLine; }
            set { this.lastReportLine = value; }
        }

        /// <summary>
        /// Kept as a raw long, with no conversion to DateTime in this class.
        /// </summary>
        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/NextPlayTime", 0L, D2StoreStoreType.Value)]
        [DataMember]
        public long NextPlayTime
        {
            get { return this.nextPlayTime; }
            set { this.nextPlayTime = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/Year", 0u, D2StoreStoreType.Value)]
        [DataMember]
        public uint Year
        {
            get { return this.year; }
            set { this.year = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/DbName", null, D2StoreStoreType.Value)]
        [DataMember]
        public string DbName
        {
            get { return this.dbName; }
            set { this.dbName = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/CreateDT", null, D2StoreStoreType.Value)]
        [DataMember]
        public long CreateDT
        {
            get { return this.createDT; }
            set { this.createDT = value; }
        }

        /// <summary>
        /// The array is exposed as is, so callers that change its bytes change this object and any
        /// shallow clone of it.
        /// </summary>
        [D2StorePath("ELEM/FONO_INFO/FONO_ROTATOR_INFO/DayRestrictions", null, D2StoreStoreType.Value)]
        [DataMember]
        public byte[] DayRestrictions
        {
            get { return this.dayRestrictions; }
            set { this.dayRestrictions = value; }
        }

        /// <summary>
        /// Raw long values with no conversion here; the use-year flag beside them is a plain int.
        /// </summary>
        [D2StorePath("ELEM/FONO_INFO/FONO_ROTATOR_INFO/RotationDateAllow", 0L, D2StoreStoreType.Value)]
        [DataMember]
        public long RotationDateAllow
        {
            get { return this.rotationDateAllow; }
            set { this.rotationDateAllow = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_ROTATOR_INFO/RotationDateDisable", 0L, D2StoreStoreType.Value)]
        [DataMember]
        public long RotationDateDisable
        {
            get { return this.rotationDateDisable; }
            set { this.rotationDateDisable = value; }
        }

        [D2StorePath("ELEM/FONO_INFO/FONO_ROTATOR_INFO/RotationDateUseYear", 0, D2StoreStoreType.Value)]
        [DataMember]
        public int RotationDateUseYear
        {
            get { return this.rotationDateUseYear; }
            set { this.rotationDateUseYear = value; }
        }


        /// <summary>
        /// These casts do no range checks in either direction. An int field of 7 reads as (Moods)7
        /// even if no such named value exists, and the same holds for the other five traits.
        /// </summary>
        public Schedule.Types.Moods Mood
        {
            get { return (Schedule.Types.Moods)mood; }
            set { mood = (int)value; }
        }
        public Schedule.Types.Energies Energy
        {
            get { return (Schedule.Types.Energies)energy; }
            set { energy = (int)value; }
        }
        public Schedule.Types.Tempos TempoStart
        {
            get { return (Schedule.Types.Tempos)tempoStart; }
            set { tempoStart = (int)value; }
        }
        public Schedule.Types.Tempos TempoEnd
        {
            get { return (Schedule.Types.Tempos)tempoEnd; }
            set { tempoEnd = (int)value; }
        }

        public Schedule.Types.Textures TextureStart
        {
            get { return (Schedule.Types.Textures)textureStart; }
            set { textureStart = (int)value; }
        }

        public Schedule.Types.Textures TextureEnd
        {
            get { return (Schedule.Types.Textures)textureEnd; }
            set { textureEnd = (int)value; }
        }

        /// <summary>
        /// Shallow copy: strings and numbers need nothing more, but the DayRestrictions array stays
        /// shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
