using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "GSTypeSchemaGS", TypeName = "timing")]
[System.Xml.Serialization.XmlRootAttribute("timing", Namespace = "GSTypeSchemaGS", IsNullable = false)]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum Timing {
    
    /// <remarks/>
    None,
    
    /// <remarks/>
    Add,
    
    /// <remarks/>
    Drop,
    
    /// <remarks/>
    Replace,
    
    /// <remarks/>
    Any,
    
    /// <remarks/>
    Stretch,
    
    /// <remarks/>
    Backtime,
}
}
