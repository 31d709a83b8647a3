namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("ResearchResearchScore")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResearchResearchScore {
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date", AttributeName="date")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "0001-01-01T00:00:00")]
        public System.DateTime Date {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="column")]
        public string Column {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="value")]
        public float Value {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("Research", Namespace="SongSchemaGS", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Research {
        
        [System.Xml.Serialization.XmlElementAttribute("ResearchScore")]
        public ResearchResearchScore[] Items {
            get;
            set;
        }
    }
}
