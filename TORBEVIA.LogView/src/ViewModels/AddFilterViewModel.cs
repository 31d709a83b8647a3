/*
 * Builds the tree from which the user picks a filter field. Each non-null child of the given menu
 * item becomes a root node, built recursively with its own non-null children, in a single Field
 * column. The first root is selected when there is one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Controls.ViewModels;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.LogView.Properties;

namespace TORBEVIA.LogView.ViewModels
{
    public class AddFilterViewModel
    {
        public AddFilterViewModel(MenuItemSelfUncheked<Type> menuItem)
        {
            if (menuItem == null)
            {
                // A null menu item is rejected before any view is built.
                throw new ArgumentNullException();
            }

            var columns = new ObservableCollection<IListViewColumnModel>
            {
                new ListViewColumnModel("Field")
                {
                    Width = 220,
                    DisplayName = Resources.Field,
                    DataType = typeof(string),
                    HasExpander = true
                },
            };

            NodeView = new NodeCollectionView(columns);

            var list = new List<INodeItem>(menuItem.Childrens.Count);
            foreach (MenuItemSelfUncheked<Type> item in menuItem.Childrens)
            {
                if (item != null)
                {
                    NodeItem nodeItem = RecursiveCreateNodeItem(item);
                    list.Add(nodeItem);
                }
            }

            NodeList nodes = new NodeList(list);
            NodeView.SetSource(nodes, false);

            // Preselecting the first node means the dialog opens with a choice made whenever the
            // tree has nodes.
            if (NodeView.Items.Count > 0)
            {
                NodeView.SelectItem(NodeView.Items[0]);
            }
        }

        /// <summary>
        /// Tag keeps the menu item, so a selected node leads back to it. Recursion goes as deep as
        /// the menu tree and skips null children at every level.
        /// </summary>
        private NodeItem RecursiveCreateNodeItem(MenuItemSelfUncheked<Type> menuItem)
        {
            var item = new NodeItem
            {
                Tag = menuItem,
                ["Field"] = menuItem.Header,
                IsVisibleExpander = menuItem.Childrens.Any()
            };

            foreach (MenuItemSelfUncheked<Type> child in menuItem.Childrens)
            {
                if (child != null)
                {
                    NodeItem childNode = RecursiveCreateNodeItem(child);
                    item.Items.Add(childNode);
                }
            }

            return item;
        }

        public NodeCollectionView NodeView
        {
            get;
            private set;
        }
    }
}
