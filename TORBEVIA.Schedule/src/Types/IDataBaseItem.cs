/*
 * Cloneable database item shown on the DbItem editor tab. It carries identity, creation and
 * modification times, partition, the Archive and Deleted integers, two timestamp forms and a
 * wrapped IMediaItem.
 */
using System;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Schedule.Types.Properties;

namespace TORBEVIA.Schedule.Types
{
    [Tab("DbItem", typeof(Resources), Order = 7)]
    // ReSharper disable once InconsistentNaming
    [GroupForTab("GroupProp", typeof(Resources), "DbItem")]
    public interface IDataBaseItem : ICloneable
    {
        /// <summary>
        /// Integer partition beside the get-only PartitionEnum Partition; only the integer form is
        /// settable here.
        /// </summary>
        Int32 PartitionType { get; set; }
        [PropertyItem("PartitionType", typeof(Resources))]
        [GroupForItem("GroupProp")]
        PartitionEnum Partition { get; }
        /// <summary>
        /// Read-only in the editor, yet the interface keeps a setter, so code can still assign it.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("Identity", typeof(Resources), IsReadOnly = true, UsageContext = UsageContextEnum.ReadOnly)]
        Int32 Identity { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("DbModificationTime", typeof(Resources), IsReadOnly = true)]
        DateTime ModifycationTime { get; set; }
        [PropertyItem("DbCreationTime", typeof(Resources), IsReadOnly = true)]
        [GroupForItem("GroupProp")]
        DateTime CreationTime { get; set; }
        [ExtractProperties(UsageContextEnum.ReadOnly, ScanSameType = ScanSameTypeBehaviors.ExtractAll)]
        IMediaItem MediaItem { get; set; }
        Int32 Archive { get; set; }
        /// <summary>
        /// Two timestamp forms: a byte array and a nullable Int64.
        /// </summary>
        byte[] TmStamp { get; set; }
        Int64? DdbTmStamp { get; set; }
        Int32 JM_pos { get; set; }
        Int32 Deleted { get; set; }
    }
}
