/*
 * Defines the item contract for a property editor, built from title, media, extra-metadata and
 * composer interfaces. The item is placed on the GSItem tab in the GSGroup group, with labels
 * taken from resources. Read-only members marked XmlIgnore stay out of XML serialization. Settable
 * members other than LastEdited carry GroupForItem and PropertyItem attributes.
 */
using CommonAttributes.PropertyEditor;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using D23API.Fields;
using IntegrationAdapter.Properties;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
    [GroupForTab("GSGroup", typeof(Resources), "GSItem")]
    [Tab("GSItem", typeof(Resources))]
    public interface IGSItem : ITitle, IMedia, IAdditional, IComposers
    {
        [XmlIgnore]
        string Prefix { get; }

        [XmlIgnore]
        string TitleName { get; }

        [XmlIgnore]
        string ExternaID { get; }

        [XmlIgnore]
        GSScheduleDayEventEntryType EntryType { get; }

        /// <summary>
        /// XmlSerializer honours DefaultValue, so an InternalID of 0 is left out of the written
        /// XML.
        /// </summary>
        [GroupForItem("GSGroup")]
        [PropertyItem("InternalID", typeof(Resources))]
        [DefaultValue(0)]
        int InternalID { get; set; }

        /// <summary>
        /// LastEdited has neither XmlIgnore nor the group and label attributes its siblings carry,
        /// so it is serialized without its own editor placement.
        /// </summary>
        DateTime LastEdited { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("Category", typeof(Resources))]
        string Category { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("CategoryGroup", typeof(Resources))]
        string CategoryGroup { get; set; }
    }

    /// <summary>
    /// Every property names GSGroup, the group that GroupForTab declares on IGSItem, which inherits
    /// this interface.
    /// </summary>
    public interface IAdditional
    {
        [GroupForItem("GSGroup")]
        [PropertyItem("Publisher", typeof(Resources))]
        string Publisher { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("Isrc", typeof(Resources))]
        string Isrc { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("License", typeof(Resources))]
        string License { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("Label", typeof(Resources))]
        string Label { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("RecordNumber", typeof(Resources))]
        string RecordNumber { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("Promoter", typeof(Resources))]
        string Promoter { get; set; }

        [GroupForItem("GSGroup")]
        [PropertyItem("Country", typeof(Resources))]
        string Country { get; set; }
    }

    /// <summary>
    /// IGSItem inherits this separately from IAdditional, and it also uses GSGroup.
    /// </summary>
    public interface IComposers
    {
        [GroupForItem("GSGroup")]
        [PropertyItem("Composers", typeof(Resources))]
        string Composers { get; set; }
    }
}
