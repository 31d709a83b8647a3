/*
 * Returns the settable Default style for every item, whatever the item or container; the result is
 * null while Default is unset.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORBEVIA.LogView.Selectors
{
    internal class FilterStyleSelector : StyleSelector
    {
        public Style Default
        {
            get; set;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            return Default;
        }
    }
}
