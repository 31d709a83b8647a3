using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "GSTypeSchemaGS", TypeName = "splitBehavior")]
[System.Xml.Serialization.XmlRootAttribute("splitBehavior", Namespace = "GSTypeSchemaGS", IsNullable = false)]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SplitBehavior {
    
    /// <remarks/>
    None,
    
    /// <remarks/>
    MasterSilent,
    
    /// <remarks/>
    MasterAudio,
    
    /// <remarks/>
    MasterMonitor,
}
}
