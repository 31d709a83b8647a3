using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace="PolicySchemaGS", IncludeInSchema=false)]
[System.Xml.Serialization.XmlRootAttribute("ItemsChoiceType")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum ItemsChoiceType {
    
    /// <remarks/>
    Friday,
    
    /// <remarks/>
    Monday,
    
    /// <remarks/>
    Saturday,
    
    /// <remarks/>
    Sunday,
    
    /// <remarks/>
    Thursday,
    
    /// <remarks/>
    Tuesday,
    
    /// <remarks/>
    Wednesday,
}

[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "PolicySchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemsChoiceType1")]
public enum ItemsChoiceType1
{
    /// <remarks/>
    Breaks,
    /// <remarks/>
    Categories,
    /// <remarks/>
    Clocks,
    /// <remarks/>
    Constraints,
    /// <remarks/>
    Controls,
    /// <remarks/>
    Dayparts,
    /// <remarks/>
    HourRestrictions,
    /// <remarks/>
    LinkCategories,
    /// <remarks/>
    LinkPackets,
    /// <remarks/>
    Links,
    /// <remarks/>
    NotePackets,
    /// <remarks/>
    Packets,
    /// <remarks/>
    PassOrderList,
    /// <remarks/>
    RelatedLinks,
    /// <remarks/>
    Songs,
}
}
