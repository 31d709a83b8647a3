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
  [XmlRoot("PolicyClocksClockClockEntry")]
  public class PolicyClocksClockClockEntry
  {
    [XmlElement("Info")]
    public object Info { get; set; }

    [XmlElement(Namespace = "PEContentSchemaGS")]
    public ThirdPartyReference ThirdPartyReference { get; set; }

    [XmlAttribute(AttributeName = "position")]
    public int Position { get; set; }

    [XmlAttribute(AttributeName = "entryTypeID")]
    public int EntryTypeID { get; set; }

    [XmlAttribute(AttributeName = "entryTypeName")]
    public string EntryTypeName { get; set; }

    [XmlAttribute(AttributeName = "clockGoalTypeID")]
    public int ClockGoalTypeID { get; set; }

    [XmlAttribute(AttributeName = "clockGoalAttrID")]
    public int ClockGoalAttrID { get; set; }

    [XmlAttribute(AttributeName = "offSetSeconds")]
    public int OffSetSeconds { get; set; }

    [XmlAttribute(AttributeName = "timing")]
    [DefaultValue(IntegrationAdapter.Timing.None)]
    public Timing Timing { get; set; }

    [XmlAttribute(AttributeName = "chain")]
    [DefaultValue(IntegrationAdapter.Chain.Overlap)]
    public Chain Chain { get; set; }

    [XmlAttribute(AttributeName = "skip")]
    public bool Skip { get; set; }

    [XmlAttribute(AttributeName = "external")]
    public bool External { get; set; }

    [XmlAttribute(AttributeName = "dropable")]
    public bool Dropable { get; set; }

    [XmlAttribute(AttributeName = "dontCopyPosition")]
    public bool DontCopyPosition { get; set; }

    [XmlAttribute(AttributeName = "fixedPosition")]
    public bool FixedPosition { get; set; }

    [XmlAttribute(AttributeName = "constraintName")]
    public string ConstraintName { get; set; }

    public PolicyClocksClockClockEntry()
    {
      ThirdPartyReference = new ThirdPartyReference();
      Timing = IntegrationAdapter.Timing.None;
      Chain = IntegrationAdapter.Chain.Overlap;
    }
  }
}
