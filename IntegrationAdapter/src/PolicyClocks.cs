using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
namespace IntegrationAdapter
{
  [GeneratedCode("System.Xml", "4.7.2053.0")]
  [Serializable]
  [DesignerCategory("code")]
  [XmlType(AnonymousType = true, Namespace = "PolicySchemaGS")]
  [XmlRoot("PolicyClocks")]
  public class PolicyClocks
  {
    [XmlElement("Clock")]
    public PolicyClocksClock[] Clock { get; set; }
  }
}
