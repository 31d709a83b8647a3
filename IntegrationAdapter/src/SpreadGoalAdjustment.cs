using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "GSTypeSchemaGS", TypeName = "spreadGoalAdjustment")]
[System.Xml.Serialization.XmlRootAttribute("spreadGoalAdjustment", Namespace = "GSTypeSchemaGS", IsNullable = false)]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SpreadGoalAdjustment {
    
    /// <remarks/>
    Default,
    
    /// <remarks/>
    GroupSongs,
    
    /// <remarks/>
    AllSongs,
    
    /// <remarks/>
    Disable,
    
    /// <remarks/>
    PassOrder,
}
}
