using System.ComponentModel;

namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="PolicySchemaGS", TypeName="categoryType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="PolicySchemaGS", IsNullable=true, ElementName="categoryType")]
    public class CategoryType {

        [System.Xml.Serialization.XmlElementAttribute("CategoryGroup")]
        public CategoryTypeCategoryGroup[] CategoryGroup {get;set;}

        [XmlIgnore]
        public virtual int Type { get; private set; }

        [XmlIgnore]
        public virtual string TypeName { get; private set; }
    }

    public class SongCategoryType : CategoryType {
        public override int Type { get { return 1; } }
        public override string TypeName { get { return "Song"; } }
    }

    public class LinkCategoryType : CategoryType {
        public override int Type { get { return 2; } }
        public override string TypeName { get { return "Link"; } }
    }
}
