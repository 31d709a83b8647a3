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
  [XmlRoot(Namespace = "PolicySchemaGS", IsNullable = false)]
  public class Policy
  {
    [XmlChoiceIdentifier("ItemsElementName")]
    [XmlElement("NotePackets", typeof (PolicyNotePackets))]
    [XmlElement("Songs", typeof (PolicySongs))]
    [XmlElement("Categories", typeof (SongCategoryType))]
    [XmlElement("Clocks", typeof (PolicyClocks))]
    [XmlElement("Constraints", typeof (PolicyConstraints))]
    [XmlElement("Controls", typeof (PolicyControls))]
    [XmlElement("Dayparts", typeof (PolicyDayparts))]
    [XmlElement("HourRestrictions", typeof (HourRestrictions))]
    [XmlElement("LinkCategories", typeof (LinkCategoryType))]
    [XmlElement("LinkPackets", typeof (PolicyLinkPackets))]
    [XmlElement("Links", typeof (PolicyLinks))]
    [XmlElement("Breaks", typeof (PolicyBreaks))]
    [XmlElement("Packets", typeof (PolicyPackets))]
    [XmlElement("PassOrderList", typeof (PassOrderList))]
    [XmlElement("RelatedLinks", typeof (PolicyRelatedLinks))]
    public object[] Items { get; set; }

    [XmlElement("ItemsElementName")]
    [XmlIgnore]
    public ItemsChoiceType1[] ItemsElementName { get; set; }

    [XmlElement("IsExportError")]
    public object IsExportError { get; set; }
  }
}
