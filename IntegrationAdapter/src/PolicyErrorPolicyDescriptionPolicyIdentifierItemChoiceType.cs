using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "PolicySchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemsChoiceType2")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum PolicyItemsChoiceType2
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


[System.Xml.Serialization.XmlTypeAttribute(Namespace = "OperationStatusSchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemChoiceType")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum PolicyErrorPolicyDescriptionPolicyIdentifierItemChoiceType
{
    /// <remarks/>
    ID,
    /// <remarks/>
    internalID,
    /// <remarks/>
    thirdPartyReference,
    /// <remarks/>
    title,
}
}
