/*
 * Gives column-model items of a context menu the DefaultStyle and leaves every other item to the
 * base StyleSelector.
 */
using System.Windows;
using System.Windows.Controls;
using Controls.ViewModels;

namespace Controls.Selectors
{
    public class ContextMenuItemContainerStyleSelector : StyleSelector
    {
        public Style DefaultStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is IListViewColumnModel)
                return DefaultStyle;
            else
                return base.SelectStyle(item, container);
        }
    }
}
