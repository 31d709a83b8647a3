#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEventInfo")]
    public class GSScheduleDayEventEventInfo {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ThirdParty")]
        public GSScheduleDayEventEventInfoThirdParty[] ThirdParty {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserData")]
        public object UserData {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EditedStatus")]
        public GSScheduleDayEventEventInfoEditedStatus EditedStatus {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEventInfoThirdParty")]
    public class GSScheduleDayEventEventInfoThirdParty {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "type")]
        public GSScheduleDayEventEventInfoThirdPartyType Type {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get;
            set;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEventInfoEditedStatus")]
    public class GSScheduleDayEventEventInfoEditedStatus {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "status")]
        public GSScheduleDayEventEventInfoEditedStatusStatus Status {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "dateTimeEdited")]
        public string DateTimeEdited {
            get;
            set;
        }
    }
}

#pragma warning restore 1591
