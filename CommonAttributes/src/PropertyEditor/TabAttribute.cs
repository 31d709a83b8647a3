/*
 * Declares a tab on a class or interface; the attribute can repeat, is inherited, and is ranked by
 * Order.
 */
using System;
using NetHelpers.Localized;

namespace CommonAttributes.PropertyEditor
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
  public class TabAttribute : LocalizedDisplayNameAttribute
  {
    public int Order { get; set; }

    public override string DisplayName
    {
      get
      {
        // Without a localized name, the tab UID is shown; the constructor sets it from the
        // resource key.
        if ( string.IsNullOrEmpty( base.DisplayName ) )
          return TabUID;
        return base.DisplayName;
      }
    }

    public string TabUID { get; set; }

    public TabAttribute( string resourceKey, Type resourceType )
      : base( resourceKey, resourceType ) =>
      TabUID = resourceKey;
  }
}
