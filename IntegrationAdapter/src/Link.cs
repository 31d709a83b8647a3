using System.Linq;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
    public class Named
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="LinkSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="LinkSchemaGS", IsNullable=false)]
    public class Link : IGSItem, ITitle, IMedia, IAdditional, IComposers
    {

        [System.Xml.Serialization.XmlElementAttribute("Title")]
        public LinkTitle Title { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("Version")]
        public LinkVersion Version { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("ThirdPartyReference", Namespace="PEContentSchemaGS")]
        public ThirdPartyReference[] ThirdPartyReference { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("LinkCodes")]
        public LinkLinkCodes LinkCodes { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public Changes Changes { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public Media Media { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="PEContentSchemaGS")]
        public HourRestriction HourRestriction { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="SLContentSchemaGS")]
        public Additional Additional { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="SLContentSchemaGS")]
        public UserDefined UserDefined { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("Note", Namespace="NoteSchemaGS")]
        public Note[] Note { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ID")]
        public string ID { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="splitBehavior")]
        [System.ComponentModel.DefaultValueAttribute(IntegrationAdapter.SplitBehavior.None)]
        public SplitBehavior SplitBehavior { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="categoryGroup")]
        public string CategoryGroup { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="category")]
        public string Category { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="packet")]
        public string Packet { get; set; }
        
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "0001-01-01T00:00:00")]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="dateAdded")]
        public System.DateTime DateAdded { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startDate")]
        public string StartDate { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="endDate")]
        public string EndDate { get; set; }
        
        [System.ComponentModel.DefaultValueAttribute("00:00:00")]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startTime")]
        public string StartTime { get; set; }
        
        [System.ComponentModel.DefaultValueAttribute("00:00:00")]
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="endTime")]
        public string EndTime { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopset")]
        public bool Stopset { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "audioType")]
        public string AudioType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "lastEdited")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "0001-01-01T00:00:00")]
        public System.DateTime LastEdited { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "stationSpecificMediaID")]
        public string StationSpecificMediaID { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "guid")]
        public string Guid { get; set; }

        public Link()
        {
            StartTime = "00:00:00";
            EndTime = "00:00:00";
        }

        public string Prefix { get { return "gs_l"; }}


        [XmlIgnore]
        public GSScheduleDayEventEntryType EntryType { get { return GSScheduleDayEventEntryType.Link; } }

        [XmlIgnore]
        public string MediaID
        {
            get
            {
                if (Media == null)
                {
                    return null;
                }
                return Media.ID;
            }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.ID = value;
            }
        }

        [XmlIgnore]
        public string TitleName
        {
            get
            {
                return Title.Name;
            }
            private set { Title.Name = value; }
        }

        [XmlIgnore]
        public string Name
        {
            get
            {
                if (Title == null)
                {
                    return null;
                }
                return TitleName;
            }
            set
            {
                if (Title == null)
                {
                    Title = new LinkTitle();
                }
                TitleName = value;
            }
        }

        [XmlIgnore]
        public string FileName { get { if (Media == null) { return null; } return Media.FileName; }
            set { if (Media == null)
                { 
                    Media = new Media();
                } 
                Media.FileName = value;
            }
        }

        [XmlIgnore]
        public string TrimStart
        {
            get { if (Media == null) { return null; } 
                return Media.TrimStart;
            }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.TrimStart = value;
            }
        }
        [XmlIgnore]
        public string TrimEnd
        {
            get { if (Media == null) { return null; }
                return Media.TrimEnd;
            }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.TrimEnd = value;
            }
        }

        [XmlIgnore]
        public string HookStart
        {
            get { if (Media == null) { return null; } return Media.HookStart; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.HookStart = value;
            }
        }

        [XmlIgnore]
        public string HookEnd
        {
            get { if (Media == null) { return null; } return Media.HookEnd; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.HookEnd = value;
            }
        }

        [XmlIgnore]
        public string Intro1
        {
            get { if (Media == null) { return null; } return Media.Intro1; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.Intro1 = value;
            }
        }

        [XmlIgnore]
        public string Intro2
        { 
            get { if (Media == null) { return null; } return Media.Intro2; }

            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.Intro2 = value;
            }
        }

        [XmlIgnore]
        public string Intro3
        {
            get { if (Media == null) { return null; } return Media.Intro3; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.Intro3 = value;
            }
        }

        [XmlIgnore]
        public float Runtime
        {
            get { if (Media == null) { return 0; } return Media.Runtime; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.Runtime = value;
            }
        }

        [XmlIgnore]
        public string EarlyNextToPlay
        {
            get { if (Media == null) { return null; } return Media.EarlyNextToPlay; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.EarlyNextToPlay = value;
            }
        }

        [XmlIgnore]
        public string TotalTime
        {
            get { if (Media == null) { return null; } return Media.TotalTime; }
            set
            {
                if (Media == null)
                {
                    Media = new Media();
                }
                Media.TotalTime = value;
            }
        }

        public Link(int id) : this()
        {
            InternalID = id;
        }

        [XmlIgnore]
        public string Publisher {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.Publisher;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.Publisher = value;
            }
        }

        [XmlIgnore]
        public string Isrc
        {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.Isrc;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.Isrc = value;
            }
        }

        [XmlIgnore]
        public string License
        {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.License;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.License = value;
            }
        }

        [XmlIgnore]
        public string Label {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.Label;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.Label = value;
            }
        }

        [XmlIgnore]
        public string RecordNumber
        {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.RecordNumber;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.RecordNumber = value;
            }
        }

        [XmlIgnore]
        public string Promoter
        {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.Promoter;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.Promoter = value;
            }
        }

        [XmlIgnore]
        public string Country
        {
            get
            {
                if (Additional == null)
                {
                    return null;
                }
                return Additional.Country;
            }
            set
            {
                if (Additional == null)
                {
                    Additional = new Additional();
                }
                Additional.Country = value;
            }
        }

        [XmlIgnore]
        public string Composers
        {
            get
            {
                if (LinkCodes == null)
                {
                    return null;
                }
                if (LinkCodes.Participants == null)
                {
                    return null;
                }
                if (LinkCodes.Participants.Composers == null)
                {
                    return null;
                }
            
                var composers = LinkCodes.Participants.Composers.Select(named => named.Name);
                return string.Join(";", composers);
            }
            set
            {
                if (LinkCodes == null)
                {
                    LinkCodes = new LinkLinkCodes();
                }
                if (LinkCodes.Participants == null)
                {
                    LinkCodes.Participants = new LinkParticipants();
                }

                if (value == null)
                {
                    LinkCodes.Participants.Composers = null;
                    return;
                }

                var splittedComposers = value.Split(';');
                LinkCodes.Participants.Composers = splittedComposers.Select(s => new Named {Name = s}).ToArray();
            }
        }

        [XmlIgnore]
        public string ExternaID { get { return string.Format(Constants.ID_NUMBER_FORMAT, Prefix, InternalID); } }
    }
}
