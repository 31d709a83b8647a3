namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodes", Namespace="SongSchemaGS", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodes {
        
        [System.Xml.Serialization.XmlElementAttribute("Vocal")]
        public SongCodesVocal[] Vocal {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ArtistGroup")]
        public SongCodesArtistGroup[] ArtistGroup {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Instrument")]
        public SongCodesInstrument[] Instrument {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Theme")]
        public SongCodesTheme[] Theme {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Era")]
        public SongCodesEra[] Era {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Genre")]
        public SongCodesGenre[] Genre {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SoundCode")]
        public SongCodesSoundCode[] SoundCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Content")]
        public SongCodesContent[] Content {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Mood")]
        public SongCodesMood Mood {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Energy")]
        public SongCodesEnergy Energy {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Tempo")]
        public SongCodesTempo Tempo {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TextureOpen")]
        public SongCodesTextureOpen TextureOpen {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TextureClose")]
        public SongCodesTextureClose TextureClose {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Opener")]
        public SongCodesOpener Opener {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Participants")]
        public SongParticipants Participants {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesVocal")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesVocal {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesArtistGroup")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesArtistGroup {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesTheme")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesTheme {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesEra")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesEra {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesSoundCode")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesSoundCode {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongCodesContent")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongCodesContent {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
    }
}
