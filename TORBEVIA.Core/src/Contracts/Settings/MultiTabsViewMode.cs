/*
 * Menu item for one tab-panel view mode: the enum's display name becomes Title, the value itself
 * is the Tag, and ItemIsViewMode is always true.
 */
using System;
using NetHelpers;

namespace Contracts.Settings
{
    public class MultiTabsViewMode : ITabPanelMenuItem
    {
        public string Title { get; private set; }
        public bool ItemIsViewMode { get { return true; } }
        public object Tag { get; private set; }

        public MultiTabsViewMode(TabsPanelViewMode val)
        {
            Title = EnumToAttributeExtension.GetDisplayName((Enum)val);
            Tag = val;
        }
    }
}
