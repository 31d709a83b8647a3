using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "OperationStatusSchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemsChoiceType")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SongErrorSongDescriptionSongIdentifierItemsChoiceType {
    
    /// <remarks/>
    Artist,
    
    /// <remarks/>
    ID,
    
    /// <remarks/>
    Title,
    
    /// <remarks/>
    Version,
    
    /// <remarks/>
    internalID,
    
    /// <remarks/>
    thirdPartyReference,
}


[System.Xml.Serialization.XmlTypeAttribute(Namespace = "OperationStatusSchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemChoiceType3")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SongErrorSongDescriptionSongIdentifierVersionItemChoiceType3 {
    
    /// <remarks/>
    internalID,
    
    /// <remarks/>
    name,
}
}
