#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="BreakSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="BreakSchemaGS", IsNullable=false)]
    public class Break {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ThirdPartyReference", Namespace="PEContentSchemaGS")]
        public ThirdPartyReference[] ThirdPartyReference {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ArtistBlocks")]
        public BreakArtistBlocks ArtistBlocks {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArray(Namespace="SpotSchemaGS")]
        [System.Xml.Serialization.XmlArrayItem("SpotBlockInterstitial", IsNullable=false)]
        public SpotBlockInterstitial[] SpotBlock {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "title")]
        public string Title {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "ID")]
        public string ID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "splitBehavior")]
        [System.ComponentModel.DefaultValueAttribute(SplitBehavior.None)]
        public SplitBehavior SplitBehavior {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "media")]
        public string Media {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "type")]
        [System.ComponentModel.DefaultValueAttribute(BreakType.Breaknote)]
        public BreakType Type {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "stopset")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Stopset {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "runtime")]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float Runtime {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "exactTimeMarkerType")]
        public EtmType ExactTimeMarkerType {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "artistBlockCount")]
        public int ArtistBlockCount {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "minArtistBlockCount")]
        public int MinArtistBlockCount {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "maxArtistBlockCount")]
        public int MaxArtistBlockCount {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "lastEdited")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "0001-01-01T00:00:00")]
        public System.DateTime LastEdited {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "backTimed")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool BackTimed {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "guid")]
        public string Guid {
            get;
            set;
        }

        public Break() {
            this.Type = BreakType.Breaknote;
            this.Stopset = false;
            this.Runtime = ((float)(0));
            this.BackTimed = false;
        }
    }
    
}

#pragma warning restore 1591
