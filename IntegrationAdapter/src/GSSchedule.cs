using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace IntegrationAdapter {
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="ScheduleSchemaGS", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    public class GSSchedule {

        [System.Xml.Serialization.XmlElementAttribute("Day", typeof(GSScheduleDay))]
        [System.Xml.Serialization.XmlElementAttribute("DayError", typeof(DayError), Namespace="OperationStatusSchemaGS")]
        public object[] Items {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("IsExportError")]
        public object IsExportError {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="schemaVersion")]
        public string SchemaVersion {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="thirdPartyType")]
        public GSScheduleThirdPartyType ThirdPartyType {get;set;}

        public bool IsValid {
            get {
                var e = IsExportError as XmlNode[];
                if (e != null && e.Length > 0) {
                    var v = e[0].Value;
                    if (string.IsNullOrEmpty(v)) {
                        return true;
                    }

                    return string.Equals("FALSE", v, StringComparison.OrdinalIgnoreCase);
                }
                return false;
            }
        }

        public IEnumerable<GSScheduleDay> ScheduleDays {
            get {
                return this.IsValid && Items != null ? Items.OfType<GSScheduleDay>() : new GSScheduleDay[0];
            }
        }

        public string Serialize() {
            return this.Serialize<GSSchedule>();
        }
    }
}
