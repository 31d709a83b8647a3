#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ControlSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="ControlSchemaGS", IsNullable=false)]
    public class Control {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ThirdPartyReference", Namespace="PEContentSchemaGS")]
        public ThirdPartyReference[] ThirdPartyReference {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Code")]
        public object Code {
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
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "runtime")]
        public string Runtime {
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
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "guid")]
        public string Guid {
            get;
            set;
        }
    }
    
}

#pragma warning restore 1591
