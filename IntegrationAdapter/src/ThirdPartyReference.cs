using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
namespace IntegrationAdapter
{
  [GeneratedCode("System.Xml", "4.7.2053.0")]
  [Serializable]
  [DesignerCategory("code")]
  [XmlType(AnonymousType = true, Namespace = "PEContentSchemaGS")]
  [XmlRoot(Namespace = "PEContentSchemaGS", IsNullable = false)]
  public class ThirdPartyReference
  {
    [XmlAttribute(AttributeName = "type")]
    public ThirdPartyReferenceType Type { get; set; }

    [XmlAttribute(AttributeName = "value")]
    public string Value { get; set; }
  }
}
