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
  [XmlRoot("PolicyConstraintsConstraint")]
  public class PolicyConstraintsConstraint
  {
    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "match")]
    public int Match { get; set; }

    [XmlAttribute(AttributeName = "attrID")]
    public int AttrID { get; set; }

    [XmlAttribute(AttributeName = "val")]
    public string Val { get; set; }

    [XmlAttribute(AttributeName = "leaveUnscheduled")]
    public bool LeaveUnscheduled { get; set; }

    [XmlAttribute(AttributeName = "scoreThreshold")]
    public int ScoreThreshold { get; set; }

    [XmlAttribute(AttributeName = "lastEdited")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastEdited { get; set; }

    [XmlAttribute(AttributeName = "entryTypeID")]
    public int EntryTypeID { get; set; }
  }
}
