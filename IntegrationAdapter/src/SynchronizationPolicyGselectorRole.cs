using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SynchronizationPolicySchemaGS")]
[System.Xml.Serialization.XmlRootAttribute("SynchronizationPolicyGselectorRole")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SynchronizationPolicyGselectorRole {
    
    /// <remarks/>
    Central,
    
    /// <remarks/>
    Edge,
    
    /// <remarks/>
    Other,
    
    /// <remarks/>
    Normal,
}
}
