using System;
using System.Xml;

namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2114.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="GSTestEngineResults", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GSTestEngineResults")]
    public class GSTestResults {

        [System.Xml.Serialization.XmlElementAttribute("TestResult")]
        public TestResult[] TestResult {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("IsExportError")]
        public object IsExportError {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="schemaVersion")]
        public string SchemaVersion {get;set;}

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
    }
}
