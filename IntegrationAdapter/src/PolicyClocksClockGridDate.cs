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
  [XmlRoot("PolicyClocksClockGridDate")]
  public class PolicyClocksClockGridDate
  {
    [XmlAttribute(AttributeName = "value")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime Value { get; set; }
  }
}
