using Solrovan.Helpers;
using MdbHistoryBrowser.Helpers;
using MdbHistoryBrowser.Properties;

namespace MdbHistoryBrowser.Models
{
    /// <summary>
    /// The columns of a history row that the filter menu offers (each with its menu text and place).
    /// </summary>
    public interface IPH_HISTORY
    {
        [DescriptionExtended("PH_ID", typeof(Resources), 0)]
        int PH_ID { get; set; }

        [DescriptionExtended("ModifyDate", typeof(Resources), 1)]
        System.DateTime ModifyDate { get; set; }

        [DescriptionExtended("OP_Code", typeof(Resources), 2)]
        byte OP_Code { get; set; }

        [DescriptionExtended("UserName", typeof(Resources), 3)]
        string UserName { get; set; }

        [DescriptionExtended("HostName", typeof(Resources), 4)]
        string HostName { get; set; }
    }

    /// <summary>
    /// What a history row records (PH_HISTORY.OP_Code): the media base's triggers write 0 for a changed
    /// field, 1 for a removed item, 2 for a new one (OP_Code 2, as 072 reads it), 3 and 4 for an attribute value set and taken off;
    /// attrs_changed is a group that holds both.
    /// </summary>
    public enum PH_HISTORY_ACTION : byte
    {
        [LocalizedDescription("ph_updated", typeof(Resources))]
        ph_updated = 0,
        [LocalizedDescription("ph_deleted", typeof(Resources))]
        ph_deleted = 1,
        [LocalizedDescription("ph_inserted", typeof(Resources))]
        ph_created = 2,
        [LocalizedDescription("attr_inserted", typeof(Resources))]
        attr_inserted = 3,
        [LocalizedDescription("attr_deleted", typeof(Resources))]
        attr_deleted = 4,
        [LocalizedDescription("attrs_changed", typeof(Resources))]
        attrs_changed = 5,
    }

    /// <summary>
    /// The item properties that the filter menu offers: each name is the Name of the history rows of
    /// that property; NameValue is any property by its name and value.
    /// </summary>
    public enum FilteredProperties
    {
        [LocalizedDescription("Name", typeof(Resources))]
        Name,
        [LocalizedDescription("Type", typeof(Resources))]
        Type,
        [LocalizedDescription("FileName", typeof(Resources))]
        FileName,
        [LocalizedDescription("NameValue", typeof(Resources))]
        NameValue,
    }

    /// <summary>The attribute filters of the menu: a value of a named attribute, or the id of a value.</summary>
    public enum FilteredAttributes
    {
        [LocalizedDescription("String", typeof(Resources))]
        String,
        [LocalizedDescription("Integer", typeof(Resources))]
        Integer,
    }

    /// <summary>The kinds of entries of a history group, one tree node each, in this order.</summary>
    public enum PhHistoryType
    {
        Fields,
        Properties,
        Attributes,
    }

    /// <summary>Whether the item of a history group is still in the media base; not checked until asked.</summary>
    public enum PhStateInDB
    {
        NoCheked,
        Unknown,
        Exists,
        Deleted,
    }

    /// <summary>What CheckTablesByVersion finds of the history tables.</summary>
    public enum TableState
    {
        OK,
        ConnectionNotExists,
        TableNotExists,
        NeedUpdates,
    }
}
