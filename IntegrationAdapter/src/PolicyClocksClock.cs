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
  [XmlRoot("PolicyClocksClock")]
  public class PolicyClocksClock
  {
    [XmlArrayItem("ClockEntry", IsNullable = false)]
    public PolicyClocksClockClockEntry[] ClockEntries { get; set; }

    [XmlArrayItem("Grid", IsNullable = false)]
    public PolicyClocksClockGrid[] Grids { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "archive")]
    public bool Archive { get; set; }

    [XmlAttribute(AttributeName = "lastEdited")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastEdited { get; set; }

    [XmlAttribute(AttributeName = "nextFeederPosition")]
    public int NextFeederPosition { get; set; }

    [XmlAttribute(AttributeName = "feederTransitionStyle")]
    public PolicyClocksClockFeederTransitionStyle FeederTransitionStyle { get; set; }
  }
}
