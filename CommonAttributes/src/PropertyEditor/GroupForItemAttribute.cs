/*
 * Assigns a property to a group by its UID; the attribute can repeat, so one property can join
 * several groups.
 */
using System;

namespace CommonAttributes.PropertyEditor
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
  public class GroupForItemAttribute : Attribute
  {
    public string GroupUID { get; private set; }

    public GroupForItemAttribute( string groupUid ) => GroupUID = groupUid;
  }
}
