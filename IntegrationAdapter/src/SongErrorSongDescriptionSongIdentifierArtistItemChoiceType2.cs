using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "OperationStatusSchemaGS", IncludeInSchema = false)]
[System.Xml.Serialization.XmlRootAttribute("ItemChoiceType2")]
[GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
[System.SerializableAttribute()]
public enum SongErrorSongDescriptionSongIdentifierArtistItemChoiceType2 {
    
    /// <remarks/>
    internalID,
    
    /// <remarks/>
    name,
}
}
