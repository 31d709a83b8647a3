/*
 * Builds the root of the tab panel menu from an editor view model: one item for each
 * TabsPanelViewMode value, then one for each tab of the view model. Each item carries a callback
 * that writes the choice back to the view model, as its current view mode or its current tab.
 */
using System;
using Contracts.Settings;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    internal class MenuRoot : EditorMenuItemBase
    {
        private readonly IEditorViewModel _mainVm;

        public MenuRoot(IEditorViewModel mainVm)
        {
            _mainVm = mainVm;
            PrepareMenuItems();
        }

        public void PrepareMenuItems()
        {
            // Without a view model the menu stays empty.
            if (_mainVm == null)
                return;

            var viewMode = typeof(TabsPanelViewMode);
            var elements = Enum.GetValues(viewMode);
            foreach (var el in elements)
                AddMenuItem(el);

            // The view model must also implement IPropertyLayout, or this cast throws.
            foreach (var el in ((IPropertyLayout) _mainVm).Tabs)
                AddMenuItem(el);
        }

        public void AddMenuItem(object source)
        {
            // Sources of any other type are ignored and add no item.
            if (source is IPropertyTab tab)
                MenuItemsCollection.Add(new PropertyEditorMenuItem(source, SetTabAction));
            else if (source is TabsPanelViewMode mode)
                MenuItemsCollection.Add(new PropertyEditorMenuItem(source, SetCurrentViewAction));
        }

        private void SetTabAction(PropertyEditorMenuItem item)
        {
            if (item == null)
                return;
            _mainVm.CurrentTab = item.SourceItem as IPropertyTab;
        }

        private void SetCurrentViewAction(PropertyEditorMenuItem item)
        {
            if (item == null)
                return;
            _mainVm.CurrentTabsPanelViewMode = (TabsPanelViewMode) item.SourceItem;
        }
    }
}
