/*
 * Maps a TabsPanelViewMode to a resource from TabsPanelResources: single-line mode gets the
 * horizontal entry and multiline mode gets the wrap entry. Any other value gives null, and
 * converting back is not supported.
 */
using Contracts.Settings;
using System;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    internal class ViewModeStyleConverter : IValueConverter
    {
        /// <summary>
        /// One resource dictionary is created when the type is initialized and shared by every
        /// converter instance.
        /// </summary>
        static TabsPanelResources _dicResources = new TabsPanelResources();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is TabsPanelViewMode viewMode)
            {
                switch (viewMode)
                {
                    case TabsPanelViewMode.SingleLineTabs:
                        return _dicResources["TabsPanel_HorizontalMode"];
                    case TabsPanelViewMode.MultilineTabs:
                        return _dicResources["TabsPanel_WrapMode"];
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
