using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
[System.Xml.Serialization.XmlRootAttribute("SpotBlockInterstitialEntryType")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SpotBlockInterstitialEntryType {
    
    /// <remarks/>
    Control,
    
    /// <remarks/>
    Song,
    
    /// <remarks/>
    Link,
    
    /// <remarks/>
    SpecificLink,
    
    /// <remarks/>
    Break,
}
}
