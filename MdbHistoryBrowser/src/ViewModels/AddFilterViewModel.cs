/*
 * Backs a dialog where the user picks one field from a menu tree to add as a filter condition. The
 * menu tree is copied lazily, on the first read of RootMenuItemTreeNode, from the menu items of
 * the filter tree node passed to the constructor. The OK command stays disabled until a node is
 * selected.
 */
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using System;

namespace MdbHistoryBrowser.ViewModels
{
    class AddFilterViewModel : DialogValidatableViewModel
    {

        #region Fields
        //Собственно, дерево текущего объекта фильтра
        private FilterTreeNode _treeNode;

        //Корень дерева из списка полей фильтрации
        private MenuItemTreeNode _rootMenuItemTreeNode;

        //Выделенный элемент меню
        private MenuItemTreeNode _selectedTreeNode;
        #endregion

        #region Constructors
        public AddFilterViewModel(IDialogWindow view, FilterTreeNode treeNode) : base(view)
        {
            // The node is stored before the check; a null node stops construction with
            // ArgumentNullException, so the lazy getter below can dereference it.
            if ((_treeNode = treeNode) == null)
                throw new ArgumentNullException();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Корень дерева меню
        /// </summary>
        public MenuItemTreeNode RootMenuItemTreeNode
        {
            get
            {
                // Built once and cached, so changes to the filter tree after the first read do not
                // show up in this menu.
                if (_rootMenuItemTreeNode == null)
                {
                    var rootMenu = _treeNode.GetRootFieldNodeExtended(false);
                    _rootMenuItemTreeNode = RecursiveCreateMenuTreeNode(rootMenu);
                }

                return _rootMenuItemTreeNode;
            }
        }

        /// <summary>
        /// Рекурсивное создание дерева меню по аналогии с деревом фильтров
        /// </summary>
        /// <param name="menuItem">Указанный элемент меню</param>
        /// <returns></returns>
        MenuItemTreeNode RecursiveCreateMenuTreeNode(MenuItemSelf<Type> menuItem)
        {
            // A null root throws, but null children are skipped below, so a menu with gaps still
            // yields a tree of its non-null items.
            if (menuItem == null)
                throw new ArgumentNullException();
            MenuItemTreeNode info = new MenuItemTreeNode(menuItem);
            foreach (MenuItemSelf<Type> subInfo in menuItem.Childrens)
            {
                if (subInfo != null)
                {
                    MenuItemTreeNode nextInfo = RecursiveCreateMenuTreeNode(subInfo);
                    info.Children.Add(nextInfo);
                }
            }
            return info;
        }

        /// <summary>
        /// Свойство выделенного элемента меню
        /// </summary>
        public MenuItemTreeNode SelectedTreeNode
        {
            get { return _selectedTreeNode; }
            set
            {
                if (_selectedTreeNode != value)
                {
                    _selectedTreeNode = value;
                    // OK's enabled state is re-evaluated only when the selection actually changes.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion

        #region Commands

        public override Microsoft.Practices.Prism.Commands.DelegateCommand OkCommand
        {
            get
            {
                // Created on first access; the command is enabled only while a node is selected,
                // and closing passes true as the dialog result.
                if (_okCommand == null)
                    _okCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => { CloseWindow(true); },
                                                                                        () => _selectedTreeNode != null);
                return _okCommand;
            }

        }

        #endregion
    }
}
