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
  [XmlRoot("PolicyDaypartsDaypart")]
  public class PolicyDaypartsDaypart
  {
    [XmlArrayItem("Hour", IsNullable = false)]
    public PolicyDaypartsDaypartHour[] Hours { get; set; }

    [XmlArrayItem("Attr", IsNullable = false)]
    public PolicyDaypartsDaypartAttr[] Shifts { get; set; }

    [XmlElement("Limits")]
    public object Limits { get; set; }

    [XmlElement("MinSeps")]
    public object MinSeps { get; set; }

    [XmlElement("MaxPerHour")]
    public object MaxPerHour { get; set; }

    [XmlArrayItem("Grid", IsNullable = false)]
    public PolicyDaypartsDaypartGrid[] NoRepeats { get; set; }

    [XmlArrayItem("CategoryGroupShare", IsNullable = false)]
    public PolicyDaypartsDaypartCategoryGroupShare[] DemandShares { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "schedulingOrder")]
    public int SchedulingOrder { get; set; }

    [XmlAttribute(AttributeName = "saturationPointShift")]
    public int SaturationPointShift { get; set; }

    [XmlAttribute(AttributeName = "hourRotationPointShift")]
    public int HourRotationPointShift { get; set; }

    [XmlAttribute(AttributeName = "hungerPointShift")]
    public int HungerPointShift { get; set; }

    [XmlAttribute(AttributeName = "songSpreadPointShift")]
    public int SongSpreadPointShift { get; set; }

    [XmlAttribute(AttributeName = "groupName")]
    public string GroupName { get; set; }

    [XmlAttribute(AttributeName = "artistBlock")]
    public bool ArtistBlock { get; set; }

    [XmlAttribute(AttributeName = "regionName")]
    public string RegionName { get; set; }

    [XmlAttribute(AttributeName = "lastEdited")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastEdited { get; set; }
  }
}
