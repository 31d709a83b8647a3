#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDay")]
    public class GSScheduleDay {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Event", typeof(GSScheduleDayEvent))]
        [System.Xml.Serialization.XmlElementAttribute("Hour", typeof(GSScheduleDayHour))]
        [System.Xml.Serialization.XmlElementAttribute("EventError", typeof(EventError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("HourError", typeof(HourError), Namespace="OperationStatusSchemaGS")]
        public object[] Items {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "scheduledDate", DataType = "date")]
        public System.DateTime ScheduledDate {
            get;
            set;
        }
    }
}

#pragma warning restore 1591
