using System;
using NetHelpers.Localized;

namespace CommonAttributes.PropertyEditor
{
  public enum ScanSameTypeBehaviors
  {
    Disable = 0,
    DoOnce = 1,
    ExtractAll = 2,
    /// <summary>
    /// A repeated type is scanned again as a new nested layout (145's schedule item and its media item).
    /// </summary>
    CreateNew = 3
  }

  [Flags]
  public enum UsageContextEnum
  {
    /// <summary>
    /// Zero means no context bit is set, so a flag test against it always fails; compare with
    /// equality instead.
    /// </summary>
    AnyUsage = 0,
    PropertyEditor = 0x1,
    TreeColumn = 0x2,
    ValueEdit = 0x4,
    /// <summary>
    /// Nested properties extracted into the tabbed layout of the other contexts.
    /// </summary>
    Stimulations = 0x8,
    /// <summary>
    /// Nested properties flattened into the rows (NodeView) and columns (ColumnListView) of the node list views (121).
    /// </summary>
    NodeView = 0x10,
    ColumnListView = 0x20,
    /// <summary>
    /// Contexts of the media item views (145, 146): the item editor, the schedule event list, the media property
    /// list, the codec (file tag) properties, and read-only display.
    /// </summary>
    EDITOR = 0x40,
    SCHEDULE_EVENT_LIST = 0x80,
    MEDIA_PROPERTY_LIST = 0x100,
    CODEC = 0x200,
    ReadOnly = 0x400,
    /// <summary>
    /// The details of an item (123's sample media item extracts its file's properties there).
    /// </summary>
    Details = 0x10000,
    /// <summary>
    /// Contexts of 145's schedule item and media item layouts: the display and edit pages of the property layout,
    /// the media item layout, the schedule, and the media base attributes of a schedule item.
    /// </summary>
    PropertyLayoutDisplayPage = 0x800,
    PropertyLayoutEditPage = 0x1000,
    MediaItem = 0x2000,
    Schedule = 0x4000,
    scheduleMdbAttribute = 0x8000,
    AllContexts = PropertyEditor | TreeColumn | ValueEdit | Stimulations | NodeView | ColumnListView | EDITOR
      | SCHEDULE_EVENT_LIST | MEDIA_PROPERTY_LIST | CODEC | ReadOnly | PropertyLayoutDisplayPage | PropertyLayoutEditPage
      | MediaItem | Schedule | scheduleMdbAttribute | Details,
    /// <summary>
    /// The contexts other than the property editor: the default of a layout builder.
    /// </summary>
    Both = TreeColumn | ValueEdit
  }

  [AttributeUsage(AttributeTargets.Property)]
  public class ExtractPropertiesAttribute : LocalizedDisplayNameAttribute
  {
    public ScanSameTypeBehaviors ScanSameType;

    public UsageContextEnum UsageContext { get; private set; }

    public string UID_Postfix { get; set; }

    public string UID_Prefix { get; set; }

    /// <summary>
    /// Falls back to the resource key when no localized display name resolves.
    /// </summary>
    public string PostfixProperties
    {
      get
      {
        if ( string.IsNullOrEmpty( base.DisplayName ) )
          return ResourceKey;
        return base.DisplayName;
      }
    }

    public ExtractPropertiesAttribute( UsageContextEnum _context )
    {
      UsageContext = _context;
      UID_Prefix = string.Empty;
      UID_Postfix = string.Empty;
    }

    /// <summary>
    /// A call with only the context is ambiguous with the one-argument constructor only in source;
    /// attribute usage picks the exact match first.
    /// </summary>
    public ExtractPropertiesAttribute( UsageContextEnum _context, string uid_prefix = "", string uid_postfix = "" )
    {
      UsageContext = _context;
      UID_Prefix = uid_prefix;
      UID_Postfix = uid_postfix;
    }

    /// <summary>
    /// The resource key doubles as the postfix text when the lookup yields nothing.
    /// </summary>
    public ExtractPropertiesAttribute(
      string postfixPropertiesResourceKey,
      Type resourceType,
      UsageContextEnum _context = UsageContextEnum.AnyUsage )
      : base( postfixPropertiesResourceKey, resourceType )
    {
      UsageContext = _context;
      UID_Prefix = string.Empty;
      UID_Postfix = string.Empty;
    }
  }
}
