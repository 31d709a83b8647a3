/*
 * Chooses a list view item style from the exact runtime type of the item: each of the three node
 * item view types gets its own style, and every other type gets Default.
 */
namespace Controls.Selectors
{
    using Controls.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public class NodeListViewItemStyleSelector : StyleSelector
    {
        public Style Default
        {
            get;
            set;
        }

        public Style CustomColumns
        {
            get;
            set;
        }

        public Style EntireRow
        {
            get;
            set;
        }

        public Style NotSelectedEntireRow
        {
            get;
            set;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Types are compared with ==, so a class derived from one of these view types gets
            // Default rather than its base type's style; a null item throws here.
            var type = item.GetType();
            if (type == typeof(NodeItemEntireRowView))
            {
                return EntireRow;
            }
            if (type == typeof(NodeItemNotSelectedEntireRowView))
            {
                return NotSelectedEntireRow;
            }
            if (type == typeof(NodeItemCustomColumnsView))
            {
                return CustomColumns;
            }
            return Default;
        }
    }
}
