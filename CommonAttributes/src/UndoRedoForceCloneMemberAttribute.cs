/*
 * Marker with no data, placed on properties or fields, repeatable.
 */
using System;

namespace CommonAttributes
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
  public class UndoRedoForceCloneMemberAttribute : Attribute
  {
  }
}
