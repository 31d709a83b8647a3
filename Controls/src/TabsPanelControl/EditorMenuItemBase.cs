/*
 * Base view model for the tab panel's menu items: each holds a command to run when chosen, an
 * observable list of child items, and property change notification; the command's setter is
 * protected, so derived items assign it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using NetHelpers;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    internal class EditorMenuItemBase : INotifyPropertyChanged
    {
        /// <summary> Команда </summary>
        public ICommand MenuItemCommand { get; protected set; }

        public ObservableCollection<EditorMenuItemBase> MenuItemsCollection => _menuItemsCollection;

        private ObservableCollection<EditorMenuItemBase> _menuItemsCollection = new ObservableCollection<EditorMenuItemBase>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
