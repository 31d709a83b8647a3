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
  [XmlRoot("PolicyClocksClockGrid")]
  public class PolicyClocksClockGrid
  {
    [XmlArrayItem("Date", IsNullable = false)]
    public PolicyClocksClockGridDate[] Schedule { get; set; }

    [XmlArrayItem("Hour", IsNullable = false)]
    public PolicyClocksClockGridHour[] Hours { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "feedergrid")]
    public string Feedergrid { get; set; }

    [XmlAttribute(AttributeName = "special")]
    public bool Special { get; set; }
  }
}
