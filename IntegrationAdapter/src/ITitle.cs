/*
 * Exposes a title as Name under the resource key "Title", in the "GSGroup" group and marked
 * XmlIgnore.
 */
using CommonAttributes.PropertyEditor;

namespace IntegrationAdapter
{
    public interface ITitle
    {
        [CommonAttributes.PropertyEditor.PropertyItem("Title", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string Name { get; set; }
    }
}
