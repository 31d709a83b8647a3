namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("Spot", Namespace="SpotSchemaGS", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Spot {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ID")]
        public string ID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="runtime")]
        public float Runtime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="dateAndHour")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.DateTime), "0001-01-01T00:00:00")]
        public System.DateTime DateAndHour {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="commercialIndicator")]
        public string CommercialIndicator {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="militaryHour")]
        public string MilitaryHour {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title")]
        public string Title {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="priorityNumber")]
        public string PriorityNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="commercialType")]
        public string CommercialType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="customerID")]
        public string CustomerID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalCode")]
        public string InternalCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="productCode")]
        public string ProductCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="orderedTime")]
        public string OrderedTime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="sponsor1")]
        public string Sponsor1 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="sponsor2")]
        public string Sponsor2 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="comment")]
        public string Comment {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startDate")]
        public string StartDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="startTime")]
        public string StartTime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopDate")]
        public string StopDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopTime")]
        public string StopTime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="killDate")]
        public string KillDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="product1")]
        public string Product1 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="product2")]
        public string Product2 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="isLive")]
        public string IsLive {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="isExternal")]
        public string IsExternal {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopsetNumber")]
        public string StopsetNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="native")]
        public string Native {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Data")]
        public string Data {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="guid")]
        public string Guid {
            get;
            set;
        }
    }
}
