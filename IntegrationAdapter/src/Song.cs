using System;
using System.Linq;
using System.Xml;

namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="SongSchemaGS", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class Song : IGSItem, ITitle, IMedia, IAdditional, IComposers, ISongArtist, ISongAlbum {

        [System.Xml.Serialization.XmlElementAttribute("Title")]
        public SongTitle Title {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("Artist")]
        public SongArtist Artist {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("Version")]
        public SongVersion Version {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("ThirdPartyReference", Namespace="PEContentSchemaGS")]
        public ThirdPartyReference[] ThirdPartyReference {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("Album")]
        public SongAlbum Album {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("SongGroup")]
        public SongSongGroup SongGroup {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("FilmName")]
        public SongFilmName FilmName {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("SongCodes")]
        public SongCodes SongCodes {get;set;}

        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public Changes Changes {get;set;}

        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public Media Media {get;set;}

        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public HourRestriction HourRestriction {get;set;}

        [System.Xml.Serialization.XmlElementAttribute(Namespace="SLContentSchemaGS")]
        public Additional Additional {get;set;}

        [System.Xml.Serialization.XmlElementAttribute(Namespace="SLContentSchemaGS")]
        public UserDefined UserDefined {get;set;}

        [System.Xml.Serialization.XmlArrayItemAttribute("ResearchScore", IsNullable=false)]
        public ResearchResearchScore[] Research {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("Note", Namespace="NoteSchemaGS")]
        public Note[] Note {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ID")]
        public string ID {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="splitBehavior")]
        [System.ComponentModel.DefaultValueAttribute(SplitBehavior.None)]
        public SplitBehavior SplitBehavior {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="categoryGroup")]
        public string CategoryGroup {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="category")]
        public string Category {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="active")]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Active {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="packet")]
        public string Packet {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stationSpecificMediaID")]
        public string StationSpecificMediaID {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="dateAdded")]
        [System.ComponentModel.DefaultValueAttribute(typeof(DateTime), "0001-01-01T00:00:00")]
        public DateTime DateAdded {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="lastEdited")]
        [System.ComponentModel.DefaultValueAttribute(typeof(DateTime), "0001-01-01T00:00:00")]
        public DateTime LastEdited {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startDate")]
        public string StartDate {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="endDate")]
        public string EndDate {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startTime")]
        [System.ComponentModel.DefaultValueAttribute("00:00:00")]
        public string StartTime {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="endTime")]
        [System.ComponentModel.DefaultValueAttribute("00:00:00")]
        public string EndTime {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="guid")]
        public string Guid {get;set;}

        [XmlIgnore]
        public GSScheduleDayEventEntryType EntryType {
            get {
                return GSScheduleDayEventEntryType.Song;
            }
        }

        [XmlIgnore]
        public string Prefix {
            get {
                return "gs_s";
            }
        }

        [XmlIgnore]
        public string TitleName {
            get {
                return Title.Name;
            }
            private set {
                Title.Name = value;
            }
        }

        [XmlIgnore]
        public string Name {
            get {
                if (Title == null) {
                    return null;
                }

                return TitleName;
            }
            set {
                if (Title == null) {
                    Title = new SongTitle();
                }

                TitleName = value;
            }
        }

        public Song() {
            this.Active = true;
            this.StartTime = "00:00:00";
            this.EndTime = "00:00:00";
        }

        public Song(int id) : this() {
            this.InternalID = id;
        }

        [XmlIgnore]
        public string MediaID {
            get {
                return Media != null ? Media.ID : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.ID = value;
            }
        }

        [XmlIgnore]
        public string FileName {
            get {
                return Media != null ? Media.FileName : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.FileName = value;
            }
        }

        [XmlIgnore]
        public string TrimStart {
            get {
                return Media != null ? Media.TrimStart : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.TrimStart = value;
            }
        }

        [XmlIgnore]
        public string TrimEnd {
            get {
                return Media != null ? Media.TrimEnd : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.TrimEnd = value;
            }
        }

        [XmlIgnore]
        public string HookStart {
            get {
                return Media != null ? Media.HookStart : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.HookStart = value;
            }
        }

        [XmlIgnore]
        public string HookEnd {
            get {
                return Media != null ? Media.HookEnd : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.HookEnd = value;
            }
        }

        [XmlIgnore]
        public string Intro1 {
            get {
                return Media != null ? Media.Intro1 : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.Intro1 = value;
            }
        }

        [XmlIgnore]
        public string Intro2 {
            get {
                return Media != null ? Media.Intro2 : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.Intro2 = value;
            }
        }

        [XmlIgnore]
        public string Intro3 {
            get {
                return Media != null ? Media.Intro3 : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.Intro3 = value;
            }
        }

        [XmlIgnore]
        public float Runtime {
            get {
                return Media != null ? Media.Runtime : 0;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.Runtime = value;
            }
        }

        [XmlIgnore]
        public string EarlyNextToPlay {
            get {
                return Media != null ? Media.EarlyNextToPlay : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.EarlyNextToPlay = value;
            }
        }

        [XmlIgnore]
        public string TotalTime {
            get {
                return Media != null ? Media.TotalTime : null;
            }
            set {
                if (Media == null) {
                    Media = new Media();
                }

                Media.TotalTime = value;
            }
        }

        [XmlIgnore]
        public string Publisher {
            get {
                return Additional != null ? Additional.Publisher : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.Publisher = value;
            }
        }

        [XmlIgnore]
        public string Isrc {
            get {
                return Additional != null ? Additional.Isrc : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.Isrc = value;
            }
        }

        [XmlIgnore]
        public string License {
            get {
                return Additional != null ? Additional.License : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.License = value;
            }
        }

        [XmlIgnore]
        public string Label {
            get {
                return Additional != null ? Additional.Label : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.Label = value;
            }
        }

        [XmlIgnore]
        public string RecordNumber {
            get {
                return Additional != null ? Additional.RecordNumber : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.RecordNumber = value;
            }
        }

        [XmlIgnore]
        public string Promoter {
            get {
                return Additional != null ? Additional.Promoter : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.Promoter = value;
            }
        }

        [XmlIgnore]
        public string Country {
            get {
                return Additional != null ? Additional.Country : null;
            }
            set {
                if (Additional == null) {
                    Additional = new Additional();
                }

                Additional.Country = value;
            }
        }

        [XmlIgnore]
        public string Composers {
            get {
                if (SongCodes == null) {
                    return null;
                }

                if (SongCodes.Participants == null) {
                    return null;
                }

                if (SongCodes.Participants.Composers == null) {
                    return null;
                }

                var names = SongCodes.Participants.Composers.Select(named => named.Name);
                return string.Join(";", names);
            }
            set {
                if (SongCodes == null) {
                    SongCodes = new SongCodes();
                }

                if (SongCodes.Participants == null) {
                    SongCodes.Participants = new SongParticipants();
                }

                if (value == null) {
                    SongCodes.Participants.Composers = null;
                    return;
                }

                var splited = value.Split(';');

                SongCodes.Participants.Composers = splited.Select(s => new Named { Name = s }).ToArray();                
            }
        }

        [XmlIgnore]
        public string SongArtistName {
            get {
                return this.Artist != null ? this.Artist.Name : null;
            }
            set {
                if (this.Artist == null) {
                    this.Artist = new SongArtist();
                }

                this.Artist.Name = value;
            }
        }

        [XmlIgnore]
        public string SongAlbumName {
            get {
                return this.Album != null ? this.Album.Name : null;
            }
            set {
                if (this.Album == null) {
                    this.Album = new SongAlbum();
                }

                this.Album.Name = value;
            }
        }

        [XmlIgnore]
        public string ExternaID {
            get {
                return string.Format("{0}|{1}", this.Prefix, this.InternalID);
            }
        }
    }
}
