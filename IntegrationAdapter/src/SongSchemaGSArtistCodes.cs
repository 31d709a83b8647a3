namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodes")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodes {
        
        [System.Xml.Serialization.XmlElementAttribute("Participants")]
        public SongParticipants Participants {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Vocal")]
        public SongArtistArtistCodesVocal[] Vocal {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ArtistGroup")]
        public SongArtistArtistCodesArtistGroup[] ArtistGroup {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Instrument")]
        public SongArtistArtistCodesInstrument[] Instrument {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Theme")]
        public SongArtistArtistCodesTheme[] Theme {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Era")]
        public SongArtistArtistCodesEra[] Era {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Genre")]
        public SongArtistArtistCodesGenre[] Genre {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Content")]
        public SongArtistArtistCodesContent[] Content {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("Participants", Namespace="SongSchemaGS", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongParticipants {
        
        [System.Xml.Serialization.XmlElementAttribute("Composers")]
        public Named[] Composers {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Conductor")]
        public Named[] Conductor {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Lyricist")]
        public Named[] Lyricist {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Producer")]
        public Named[] Producer {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Arranger")]
        public Named[] Arranger {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Vocalist")]
        public Named[] Vocalist {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Musician")]
        public Named[] Musician {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodesVocal")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodesVocal {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodesArtistGroup")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodesArtistGroup {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodesTheme")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodesTheme {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodesEra")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodesEra {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongArtistArtistCodesContent")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongArtistArtistCodesContent {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
}
