/*
 * Cloneable block contract with identity and revision, type, title, start time and size, the list
 * of schedule items, DeltaTimeMin and DeltaTimeMax, repeat and clone settings, user attributes and
 * Boolean flags. It gets its string Id from IMediaBlockBase. Every member declared here except
 * ShortId and PropertyStorage carries PropertyItem and GroupForItem attributes. These attributes
 * place each member in a group on the MediaBlock tab.
 */
using System;
using System.Collections.Generic;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types.Properties;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// One MediaBlock tab with two declared groups: GroupProp at Order 1 and Flags at Order 2.
	/// </summary>
	[Tab("MediaBlock", typeof(Resources))]
	[GroupForTab("Flags", typeof(Resources), "MediaBlock", Order=2)]
	// ReSharper disable once InconsistentNaming
	[GroupForTab("GroupProp", typeof(Resources), "MediaBlock", Order=1)]
    public interface IMediaBlock : IMediaBlockBase, IUnique, ICloneable
    {
        /// <summary>
        /// ShortId sits beside the inherited string Id and has no editor attributes.
        /// </summary>
        string ShortId { get; set; }

        /// <summary>
        /// The only member given a FactoryParameter, set to "MY_PARAM".
        /// </summary>
        [PropertyItem("CurId", typeof(Resources), FactoryParameter = "MY_PARAM")]
        [GroupForItem("GroupProp")]
        UInt32 CurId { get; set; }
        /// <summary>
        /// A plain enum, so an unset block reads NewsBlock, the first BlockTypes member.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("BlockType", typeof(Resources))]
        BlockTypes Type { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("Title", typeof(Resources))]
        string Title { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("StartTime", typeof(Resources))]
        DateTime StartTime { get; set; }
        /// <summary>
        /// Both the list and the reference are mutable: callers can add items in place or replace
        /// the whole list.
        /// </summary>
        [PropertyItem("ScheduleItems", typeof(Resources))]
        [GroupForItem("GroupProp")]
        List<IScheduleItem> ScheduleItems { get; set; }
        [PropertyItem("Size", typeof(Resources))]
        [GroupForItem("GroupProp")]
        TimeSpan Size { get; set; }
        /// <summary>
        /// A string, the same type as IEditOperation.Id and IEditCommand.Id.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("LastOperId", typeof(Resources))]
        string LastOperId { get; set; }
        /// <summary>
        /// DeltaTimeMin and DeltaTimeMax are two separate TimeSpans; nothing in the contract orders
        /// them.
        /// </summary>
        [PropertyItem("DeltaTimeMin", typeof(Resources))]
        [GroupForItem("GroupProp")]
        TimeSpan DeltaTimeMin { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("DeltaTimeMax", typeof(Resources))]
        TimeSpan DeltaTimeMax { get; set; }
        /// <summary>
        /// Behaviour, RetrFlags and RetrChanNum carry the ReadOnly usage context, yet each keeps a
        /// setter, so code can still assign them.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("Behaviour", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        UInt32 Behaviour { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("RetrFlags", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        UInt32 RetrFlags { get; set; }
        [PropertyItem("RetrChanNum", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        [GroupForItem("GroupProp")]
        UInt32 RetrChanNum { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("JnglBtn", typeof(Resources))]
        Int32 JnglBtn { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("LastSendTime", typeof(Resources))]
        Int64 LastSendTime { get; set; }
        /// <summary>
        /// DDB_FileID is a uint and DDB_Owner is a string; both are editable in the GroupProp
        /// group.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("DDB_FileID", typeof(Resources))]
        UInt32 DDB_FileID { get; set; }
        [PropertyItem("DDB_Owner", typeof(Resources))]
        [GroupForItem("GroupProp")]
        string DDB_Owner { get; set; }
        /// <summary>
        /// CasseteStartFPS and CasseteLengthFPS are Int32 values that are ReadOnly in the editor
        /// but settable in code.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("CasseteStartFPS", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        Int32 CasseteStartFPS { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("CasseteLengthFPS", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        Int32 CasseteLengthFPS { get; set; }
        [PropertyItem("Media", typeof(Resources))]
        [GroupForItem("GroupProp")]
        string Media { get; set; }
        [PropertyItem("Template", typeof(Resources))]
        [GroupForItem("GroupProp")]
        string Template { get; set; }
        /// <summary>
        /// Comment and Description carry the ReadOnly usage context but remain settable strings.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("Comment", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        string Comment { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("Description", typeof(Resources), UsageContext = UsageContextEnum.ReadOnly)]
        string Description{ get; set; }
        /// <summary>
        /// The three Repeat members are two Int32 values and a String.
        /// </summary>
        [PropertyItem("RepeatIntervalBegin", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Int32 RepeatIntervalBegin { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("RepeatScheduleName", typeof(Resources))]
        String RepeatScheduleName { get; set; }
        [PropertyItem("RepeatDayOffset", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Int32 RepeatDayOffset { get; set; }
        /// <summary>
        /// The four Clone members combine a Boolean switch with Int32, Int64 and Int32 values.
        /// </summary>
        [PropertyItem("CloneActive", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Boolean CloneActive { get; set; }
        [PropertyItem("CloneSourceBlkId", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Int32 CloneSourceBlkId { get; set; }
        [PropertyItem("CloneSourceFileTime", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Int64 CloneSourceFileTime { get; set; }
        [PropertyItem("CloneRepeaterCrc", typeof(Resources))]
        [GroupForItem("GroupProp")]
        Int32 CloneRepeaterCrc { get; set; }
        /// <summary>
        /// The only editor-listed scalar without a setter; its uint type matches
        /// IEditCommand.MediaBlockRevision.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("Revision", typeof(Resources))]
        UInt32 Revision { get; }

        IPropertyStorage PropertyStorage { get; set; }
        /// <summary>
        /// Getter-only list: the reference cannot be replaced through this interface, though its
        /// entries can change.
        /// </summary>
        [PropertyItem("UserProperties", typeof(Resources))]
        [GroupForItem("GroupUserProp")]
        List<UserAttribute> UserAttributes { get; }
		/// <summary>
		/// Seven Boolean flags, NoLate through NTimeFix, all in the Flags group.
		/// </summary>
		[PropertyItem("NoLate", typeof(Resources))]
		[GroupForItem("Flags")]
        Boolean NoLate { get; set; }
        [GroupForItem("Flags")]
        [PropertyItem("NoEarl", typeof(Resources))]
        Boolean NoEarl { get; set; }
        [GroupForItem("Flags")]
        [PropertyItem("SplitBlk", typeof(Resources))]
        Boolean SplitBlk { get; set; }
        [PropertyItem("SplitPh", typeof(Resources))]
        [GroupForItem("Flags")]
        Boolean SplitPh { get; set; }
        [PropertyItem("TimeFix", typeof(Resources))]
        [GroupForItem("Flags")]
        Boolean TimeFix { get; set; }
        [GroupForItem("Flags")]
        [PropertyItem("ETimeFix", typeof(Resources))]
        Boolean ETimeFix { get; set; }
        [GroupForItem("Flags")]
        [PropertyItem("NTimeFix", typeof(Resources))]
        Boolean NTimeFix { get; set; }
	}
}
