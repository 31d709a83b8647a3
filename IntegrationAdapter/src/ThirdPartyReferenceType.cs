using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PEContentSchemaGS")]
[System.Xml.Serialization.XmlRootAttribute("ThirdPartyReferenceType")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum ThirdPartyReferenceType {
    
    /// <remarks/>
    GS,
    
    /// <remarks/>
    MC,
    
    /// <remarks/>
    SE,
    
    /// <remarks/>
    NexGen,
    
    /// <remarks/>
    Corporate,
    
    /// <remarks/>
    MediaMonitors,
    
    /// <remarks/>
    Zetta,
    
    /// <remarks/>
    Mediabase,
    
    /// <remarks/>
    RateTheMusic,
}
}
