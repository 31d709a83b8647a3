#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="GlobalSettingsSchemaGS", IsNullable=false)]
    public class GlobalSettings {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined")]
        public GlobalSettingsUserDefined UserDefined {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefined")]
    public class GlobalSettingsUserDefined {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined1")]
        public GlobalSettingsUserDefinedUserDefined1 UserDefined1 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined2")]
        public GlobalSettingsUserDefinedUserDefined2 UserDefined2 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined3")]
        public GlobalSettingsUserDefinedUserDefined3 UserDefined3 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined4")]
        public GlobalSettingsUserDefinedUserDefined4 UserDefined4 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined5")]
        public GlobalSettingsUserDefinedUserDefined5 UserDefined5 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined6")]
        public GlobalSettingsUserDefinedUserDefined6 UserDefined6 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined7")]
        public GlobalSettingsUserDefinedUserDefined7 UserDefined7 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined8")]
        public GlobalSettingsUserDefinedUserDefined8 UserDefined8 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined9")]
        public GlobalSettingsUserDefinedUserDefined9 UserDefined9 {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserDefined10")]
        public GlobalSettingsUserDefinedUserDefined10 UserDefined10 {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined1")]
    public class GlobalSettingsUserDefinedUserDefined1 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined2")]
    public class GlobalSettingsUserDefinedUserDefined2 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined3")]
    public class GlobalSettingsUserDefinedUserDefined3 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined5")]
    public class GlobalSettingsUserDefinedUserDefined5 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined6")]
    public class GlobalSettingsUserDefinedUserDefined6 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined7")]
    public class GlobalSettingsUserDefinedUserDefined7 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GlobalSettingsUserDefinedUserDefined9")]
    public class GlobalSettingsUserDefinedUserDefined9 {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "alternativeName")]
        public string AlternativeName {
            get;
            set;
        }
    }
    
}

#pragma warning restore 1591
