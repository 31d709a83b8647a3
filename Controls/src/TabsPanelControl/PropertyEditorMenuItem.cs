/*
 * Menu item that wraps either a TabsPanelViewMode value or an IPropertyTab. DisplayName comes from
 * the enum's display attribute or from the tab's name. Choosing the item runs the callback given
 * at construction, with the item itself as the argument.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Contracts.Settings;
using NetHelpers;
using Microsoft.Practices.Prism.Commands;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    internal class PropertyEditorMenuItem : EditorMenuItemBase
    {
        private readonly MenuItemCommandDelegate _actionDelegate;
        private static readonly Type _typeEnum = typeof(TabsPanelViewMode);

        public string DisplayName
        {
            get
            {
                if (SourceItem is TabsPanelViewMode viewMode)
                    return TryGetDisplayNameFromEnum(viewMode);
                if (SourceItem is IPropertyTab viewModal)
                    return viewModal.Name;
                // Any other source shows a fixed placeholder name.
                return "NoName";
            }
        }

        public object SourceItem { get; }

        public PropertyEditorMenuItem(object sourceItem, MenuItemCommandDelegate act)
        {
            SourceItem = sourceItem;
            _actionDelegate = act;
            MenuItemCommand = new DelegateCommand(Method);
        }

        private void Method()
        {
            _actionDelegate?.Invoke(this);
        }

        public static string TryGetDisplayNameFromEnum(TabsPanelViewMode value)
        {
            // Uses reflection to find the enum field of the same name and read its
            // EnumDisplayNameAttribute; when the attribute is missing or its name is empty, the
            // plain member name is returned.
            var fi = _typeEnum.GetField(Enum.GetName(_typeEnum, value));
            var attrs = (EnumDisplayNameAttribute) Attribute.GetCustomAttribute(fi, typeof(EnumDisplayNameAttribute));

            if (attrs != null && !string.IsNullOrEmpty(attrs.DisplayName)) 
                return attrs.DisplayName;

            return Enum.GetName(_typeEnum, value);
        }
    }
}
