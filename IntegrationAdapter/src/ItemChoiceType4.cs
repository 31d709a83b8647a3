namespace IntegrationAdapter
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="OperationStatusSchemaGS", IncludeInSchema=false)]
    [System.Xml.Serialization.XmlRootAttribute("ItemChoiceType1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    public enum ItemChoiceType1 {
        
        /// <remarks/>
        internalID,
        
        /// <remarks/>
        name,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="OperationStatusSchemaGS", IncludeInSchema=false)]
    [System.Xml.Serialization.XmlRootAttribute("ItemChoiceType4")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    public enum ItemChoiceType4 {
        
        /// <remarks/>
        ID,
        
        /// <remarks/>
        Title,
        
        /// <remarks/>
        internalID,
        
        /// <remarks/>
        thirdPartyReference,
    }
}
