/*
 * Describes a media item as a set of editable string properties plus a float Runtime, for concrete
 * types to implement. Every member carries the same three attributes: a PropertyItem resource key
 * looked up in Properties.Resources, the shared "GSGroup" group, and XmlIgnore. Ordinary
 * reflection does not report attributes declared on interface members as attributes of an
 * implementing class's properties, so code that reads these attributes must query the interface
 * type.
 */
using CommonAttributes.PropertyEditor;

namespace IntegrationAdapter
{
    public interface IMedia
    {
        /// <summary>
        /// The key passed to PropertyItem is the literal "MediaId", which differs in case from the
        /// property name MediaID.
        /// </summary>
        [CommonAttributes.PropertyEditor.PropertyItem("MediaId", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string MediaID { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("FileName", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string FileName { get; set; }

        /// <summary>
        /// From here on each key carries the "M_MARKS:" prefix, which sets the timing marks apart
        /// from the plain identity keys above.
        /// </summary>
        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:TrimStart", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string TrimStart { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:TrimEnd", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string TrimEnd { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:HookStart", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string HookStart { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:HookEnd", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string HookEnd { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:Intro1", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string Intro1 { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:Intro2", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string Intro2 { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:Intro3", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string Intro3 { get; set; }

        /// <summary>
        /// Runtime is the only float member, while every other mark is a string, so arithmetic on
        /// the other marks needs parsing first.
        /// </summary>
        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:Runtime", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        float Runtime { get; set; }

        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:EarlyNextToPlay", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string EarlyNextToPlay { get; set; }

        /// <summary>
        /// TotalTime is a string while Runtime is a float, and nothing in this interface keeps the
        /// two in step.
        /// </summary>
        [CommonAttributes.PropertyEditor.PropertyItem("M_MARKS:TotalTime", typeof(Properties.Resources))]        
        [GroupForItem("GSGroup")]
        [System.Xml.Serialization.XmlIgnore]
        string TotalTime { get; set; }
    }
}
