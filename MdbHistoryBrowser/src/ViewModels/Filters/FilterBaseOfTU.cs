/*
 * Base for filters whose operation is chosen from a menu generated from a nullable enum T and
 * applied to entities of type U. GetRootNode turns each enum member into a checkable menu item
 * wired to one shared command. The command handler sends optional items to the subclass's
 * OptionalHandler and otherwise sets or clears SelectedItem. ViewCondition renders the selection
 * as text, prefixed with a negation word when Not is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrovan.Helpers;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;

namespace MdbHistoryBrowser.ViewModels.Filters
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public abstract class FilterBase<T, U> : FilterBase<U>
    {
        /// <summary>
        /// Not serialized; it is rebuilt by a constructor, by a subclass, or lazily by RootNode.
        /// </summary>
        protected MenuItemSelf<T> _rootNode;
        [DataMember]
        protected T _selectedItem;
        protected DelegateCommand<MenuItemSelf<T>> _delegateCommand;

        protected abstract void OptionalHandler(MenuItemSelf<T> param);

        protected FilterBase(T defaultSelectedItem, string propName, bool canDelete = true, Enum mark = null)
            : base(propName, canDelete, mark)
        {
            _selectedItem = defaultSelectedItem;            
        }


        /// <summary>
        /// Uses the optionals as separators too, so each optional item is followed by a separator.
        /// </summary>
        protected FilterBase(T defaultSelectedItem, string propName, T[] optionals, bool canDelete = true, Enum mark = null)
            : this(defaultSelectedItem, propName, optionals, optionals, canDelete, mark) { }
        protected FilterBase(T defaultSelectedItem, string propName, T[] optionals, T[] separators, bool canDelete = true, Enum mark = null)
            : this(defaultSelectedItem, propName, canDelete, mark)
        {            
            _rootNode = GetRootNode(defaultSelectedItem, optionals, separators);
        }

        public MenuItemSelf<T> RootNode
        {
            get
            {
                // Filters constructed without optionals get a menu of plain items only, built on
                // first access.
                if (_rootNode == null)
                {
                    _rootNode = GetRootNode(SelectedItem, null, null);
                }

                return _rootNode;
            }
        }

        protected MenuItemSelf<T> GetRootNode(T defaultItem, T[] optionals, T[] separators)
        {
            var rootNode = new MenuItemSelf<T>(null);

            // T must be a nullable enum. For a non-nullable T the underlying type is null and
            // Enum.GetValues throws.
            var type = Nullable.GetUnderlyingType(typeof(T));
            foreach (object enumItem in Enum.GetValues(type))
            {
                Enum castedItem = enumItem as Enum;
                if (castedItem == null)
                    continue;

                var description = EnumDescription.GetDescription(castedItem);

                bool isOptional = false;
                if (optionals != null)
                    isOptional = optionals.Any(o => o.Equals(castedItem));

                bool itemIsChecked = false;
                // Only the item equal to defaultItem starts checked, and a null default leaves
                // every item unchecked.
                if (defaultItem != null)
                    itemIsChecked = EqualityComparer<T>.Default.Equals((T)enumItem, defaultItem);

                var menuItem = new MenuItemSelf<T>(description, DelegateCommand, (T)enumItem, true, itemIsChecked, isOptional);

                rootNode.AddChildItem(menuItem);
                // The separator is added after the matching item.
                if (separators != null && separators.Any(o => o.Equals(castedItem)))
                    rootNode.AddSeparator();
            }

            return rootNode;
        }

        public T SelectedItem
        {
            get { return _selectedItem; }
            set { this.SetProperty(ref _selectedItem, value, _viewConditionProperty); }
        }

        public virtual DelegateCommand<MenuItemSelf<T>> DelegateCommand
        {
            get
            {
                if (_delegateCommand == null)
                {
                    // Created once, so every menu item built by GetRootNode shares the same
                    // command instance.
                    _delegateCommand = new DelegateCommand<MenuItemSelf<T>>(o => DelegateCommandHandler(o));
                }
                return _delegateCommand;
            }
        }

        protected void DelegateCommandHandler(MenuItemSelf<T> param)
        {
            if (param == null)
                return;

            if (param.IsOptional)
            {
                OptionalHandler(param);
                return;
            }

            // Unchecking a regular item clears the selection to null rather than keeping the
            // previous value.
            SelectedItem = param.IsChecked ? param.Parameter : default(T);
        }

        public override string ViewCondition
        {
            get
            {
                // For example, with Not false and nothing selected, the text is a single space
                // followed by the NotSelected resource string.
                var enumitem = SelectedItem as Enum;
                return string.Format("{0} {1}", Not ? "Не" : string.Empty,
                                                enumitem == null
                                                    ? Resources.NotSelected
                                                    : EnumDescription.GetDescription(enumitem));
            }
        }
    }
}
