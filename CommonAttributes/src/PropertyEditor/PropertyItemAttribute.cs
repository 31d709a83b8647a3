/*
 * Describes how one property is shown: its localized name, order, editor, read-only and nullable
 * flags, and the usage contexts it appears in.
 */
using System;
using NetHelpers.Localized;

namespace CommonAttributes.PropertyEditor
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public class PropertyItemAttribute : LocalizedDisplayNameAttribute
  {
    public bool IsReadOnly { get; set; }

    public int Order { get; set; }

    public string EditorId { get; set; }

    public object FactoryParameter { get; set; }

    public string PropertyUID { get; set; }

    public bool IsNullable { get; set; }

    public override string DisplayName
    {
      get
      {
        // An empty localized name falls back to PropertyUID, which starts as the resource key.
        if ( string.IsNullOrEmpty( base.DisplayName ) )
          return PropertyUID;
        return base.DisplayName;
      }
    }

    public PropertyItemAttribute( string fieldName, Type resourceType )
      : base( fieldName, resourceType )
    {
      PropertyUID = fieldName;
      // Defaults to the property editor, tree column and value-edit contexts; a named argument can
      // replace this.
      UsageContext = UsageContextEnum.PropertyEditor | UsageContextEnum.TreeColumn | UsageContextEnum.ValueEdit;
    }

    public UsageContextEnum UsageContext { get; set; }
  }
}
