/*
 * Marks a property as a grid column, giving it a localized name and a hidden flag set by the
 * constructor.
 */
using System;
using NetHelpers.Localized;

namespace CommonAttributes.PropertyEditor
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public class GridColumnAttribute : LocalizedDisplayNameAttribute
  {
    /// <summary>
    /// Stays null unless set as a named argument.
    /// </summary>
    public string GridColName { get; set; }

    public bool IsHidden { get; set; }

    public GridColumnAttribute( string resourceName, Type tRres, bool hidden )
      : base( resourceName, tRres )
    {
      IsHidden = hidden;
    }
  }
}
