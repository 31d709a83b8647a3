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
  public class Changes
  {
    [XmlAttribute(AttributeName = "dateActivated")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime DateActivated { get; set; }

    [XmlAttribute(AttributeName = "lastEditedDateTime")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastEditedDateTime { get; set; }

    [XmlAttribute(AttributeName = "lastStationEditedDateTime")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastStationEditedDateTime { get; set; }

    [XmlAttribute(AttributeName = "lastPlayDate")]
    public string LastPlayDate { get; set; }

    [XmlAttribute(AttributeName = "lastPlayTime")]
    public string LastPlayTime { get; set; }

    [XmlAttribute(AttributeName = "enteredCategory")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime EnteredCategory { get; set; }

    [XmlAttribute(AttributeName = "playsInCategory")]
    [DefaultValue("0")]
    public string PlaysInCategory { get; set; }

    [XmlAttribute(AttributeName = "totalPlays")]
    [DefaultValue(0)]
    public int TotalPlays { get; set; }

    public Changes()
    {
      PlaysInCategory = "0";
      TotalPlays = 0;
    }
  }
}
