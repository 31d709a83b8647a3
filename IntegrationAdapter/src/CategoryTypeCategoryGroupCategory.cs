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
  "categoryTypeCategoryGroupCategory")]
  [XmlRoot("categoryTypeCategoryGroupCategory")]
  public class CategoryTypeCategoryGroupCategory
  {
    [XmlAttribute(AttributeName = "shortName")]
    public string ShortName { get; set; }

    [XmlAttribute(AttributeName = "name")]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = "defaultCategory")]
    public bool DefaultCategory { get; set; }

    [XmlAttribute(AttributeName = "entryTypeID")]
    public int EntryTypeID { get; set; }
  }
}
