using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
namespace IntegrationAdapter
{
  [GeneratedCode("System.Xml", "4.7.2053.0")]
  [Serializable]
  [DesignerCategory("code")]
  [XmlType(AnonymousType = true, Namespace = "PolicySchemaGS", TypeName =
  "categoryTypeCategoryGroup")]
  [XmlRoot("categoryTypeCategoryGroup")]
  public class CategoryTypeCategoryGroup
  {
    [XmlElement("Category")]
    public CategoryTypeCategoryGroupCategory[] Category { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "timing")]
    public bool Timing { get; set; }

    [XmlAttribute(AttributeName = "nextKickOrder")]
    public int NextKickOrder { get; set; }

    [XmlAttribute(AttributeName = "researchCutoffDays")]
    public int ResearchCutoffDays { get; set; }

    [XmlAttribute(AttributeName = "stackingType")]
    public int StackingType { get; set; }

    [XmlAttribute(AttributeName = "searchDepthPercentage")]
    public int SearchDepthPercentage { get; set; }

    [XmlAttribute(AttributeName = "lastEdited")]
    [DefaultValue(typeof (DateTime), "0001-01-01T00:00:00")]
    public DateTime LastEdited { get; set; }

    [XmlAttribute(AttributeName = "entryTypeID")]
    public int EntryTypeID { get; set; }
  }
}
