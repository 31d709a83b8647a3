/*
 * Marks a single property as a node list column, adding a column name, a default visibility flag
 * and a data type to a localized display name attribute.
 */
using System;
using NetHelpers.Localized;

namespace Contracts.NodeListView.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class NodeColumnAttribute : LocalizedDisplayNameAttribute
    {
        public string ColumnName { get; set; }
        public bool IsVisibleDefault { get; set; }
        public Type DataType { get; set; }

        public NodeColumnAttribute()
        {
            IsVisibleDefault = true;
        }

        /// <summary>
        /// Besides passing both arguments to the base, this overload reuses the resource name as
        /// ColumnName and makes the column visible by default.
        /// </summary>
        public NodeColumnAttribute(string resourceName, Type tRres)
            : base(resourceName, tRres)
        {
            IsVisibleDefault = true;
            ColumnName = resourceName;
        }
    }
}
