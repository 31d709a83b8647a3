/*
 * Decides whether a tab panel menu item is checked from three bound values: values[1] holds the
 * current view mode and values[2] the menu item. A view-mode item is checked when its Tag equals
 * the current mode; any other item is checked when values[0] is the same object as the item. Unset
 * bindings or a different number of values give false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Contracts.Settings;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    internal class TabPanelMenuIsCheckedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 3 && values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[2] is ITabPanelMenuItem)
            {
                // ReSharper disable once PossibleInvalidCastException
                var viewMode = (TabsPanelViewMode)values[1];
                var item = (ITabPanelMenuItem)values[2];
                var itemTag = item.Tag;
                if (itemTag is TabsPanelViewMode viewModeTag)
                    return viewMode.Equals(viewModeTag);

                // ReSharper disable once PossibleUnintendedReferenceComparison
                return values[0] == values[2];
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
