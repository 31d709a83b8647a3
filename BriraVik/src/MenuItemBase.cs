/*
 * Menu tree node types implementing IMenuItemBase. MenuItemBase is a notifying node that holds a
 * name, parent, tag, command and child collection, and CommonMenuItem adds nothing to it.
 * SeparatorMenuItem is a WPF Separator that maps IsVisible onto its own Visibility. Both resolve
 * RootElement by climbing Parent links, and both create Children empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contracts.Settings;
using Infrastructure.Prism;

namespace BriraVik
{
    public class MenuItemBase : NotificationObjectEx, IMenuItemBase
    {
        public delegate void MenuClickDelegate(object itemClicked);

        private bool _isVisible;
        private readonly ICommand _menuCommand;

        public MenuItemBase(string name, IMenuItemBase parent, object tag, ICommand command)
        {
            _menuCommand = command;
            Children = new ObservableCollection<ITreeItem>();
            Name = name;
            Parent = parent;
            Tag = tag;
        }

        #region IMenuItemBase Members

        /// <summary>
        /// Recursion climbs one parent per call. A node whose Parent is null or is not an
        /// IMenuItemBase is the root: for C→B→A with A.Parent null, the result is A.
        /// </summary>
        public IMenuItemBase RootElement
        {
            get
            {
                var parent = Parent as IMenuItemBase;
                if (parent != null)
                {
                    return parent.RootElement;
                }
                return this;
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            // Goes through the base SetProperty instead of assigning the field directly, so change
            // notification is handled by NotificationObjectEx.
            set { SetProperty(ref _isVisible, value); }
        }

        public ICommand MenuCommand
        {
            get { return _menuCommand; }
        }

        public string Name{get; private set;}

        public string Title{get; private set;}

        /// <summary>
        /// Parent can change after construction, and RootElement reads it on every call, so
        /// re-parenting changes the root it reports.
        /// </summary>
        public ITreeItem Parent { get; set; }

        public object Tag { get; set; }

        public ICollection<ITreeItem> Children
        {
            get; private set;
        }
        #endregion
    }

    public class CommonMenuItem : MenuItemBase
    {
        public CommonMenuItem(string name, IMenuItemBase parent, object tag, ICommand command) : base(name, parent, tag, command)
        {
        }
    }
    
    /// <summary>
    /// A visual Separator that is also a menu tree item, so it can sit in the same Children
    /// collections as MenuItemBase nodes.
    /// </summary>
    public class SeparatorMenuItem : Separator, IMenuItemBase
    {
        private NotificationObjectEx _notificator;
        private bool _isVisible;
        public SeparatorMenuItem(string name, bool isVisible)
        {
            Children = new ObservableCollection<ITreeItem>();
            _notificator = new NotificationObjectEx();
            Name = name;
            IsVisible = isVisible;
        }
        /// <summary>
        /// Unlike MenuItemBase, Children and Parent here have public setters.
        /// </summary>
        public ICollection<ITreeItem> Children { get; set; }
        public ITreeItem Parent { get; set; }

        /// <summary>
        /// Only Visibility.Visible reads as true, so Hidden also reports false.
        /// </summary>
        public bool IsVisible
        {
            get 
            { 
                return Visibility == Visibility.Visible; 
            }
            // SetCurrentValue changes Visibility without replacing a binding or style setter on
            // it; false maps to Collapsed.
            set 
            {
                if (value)
                    SetCurrentValue(Separator.VisibilityProperty, Visibility.Visible);
                else
                    SetCurrentValue(Separator.VisibilityProperty, Visibility.Collapsed);
            }
        }
        public IMenuItemBase RootElement
        {
            get
            {
                var parent = Parent as IMenuItemBase;
                if (parent != null)
                {
                    return parent.RootElement;
                }
                return this;
            }
        }

        /// <summary>
        /// Both interface Tag members map to FrameworkElement.Tag, so ITreeItem and IMenuItemBase
        /// see the same value.
        /// </summary>
        object IMenuItemBase.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        object ITreeItem.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }
    }
}
