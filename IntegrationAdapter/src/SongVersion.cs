namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("SongVersion")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SongVersion {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
    }
}
