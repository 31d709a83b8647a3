/*
 * Declares a group on a class or interface. The attribute can repeat, and each group is tied to a
 * parent tab by UID and ranked by Order.
 */
using System;
using NetHelpers.Localized;

namespace CommonAttributes.PropertyEditor
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
  public class GroupForTabAttribute : LocalizedDisplayNameAttribute
  {
    public int Order { get; set; }

    public string ParentTabUID { get; private set; }

    public override string DisplayName
    {
      get
      {
        // An empty localized name falls back to the group UID, which the constructor sets to the
        // resource key.
        if ( string.IsNullOrEmpty( base.DisplayName ) )
          return GroupUID;
        return base.DisplayName;
      }
    }

    public string GroupUID { get; set; }

    public GroupForTabAttribute( string resource, Type t, string parentTabUid )
      : base( resource, t )
    {
      GroupUID = resource;
      ParentTabUID = parentTabUid;
    }
  }
}
