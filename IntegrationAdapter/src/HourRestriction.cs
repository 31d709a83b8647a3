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
  public class HourRestriction
  {
    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Monday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Tuesday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Wednesday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Thursday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Friday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Saturday { get; set; }

    [XmlArrayItem("Hour", typeof(Hour), IsNullable = false)]
    public object[] Sunday { get; set; }

    [XmlAttribute(AttributeName = "action")]
    public HourRestrictionAction Action { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }
  }
}
