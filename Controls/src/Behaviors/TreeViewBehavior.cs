/*
 * Two behaviors keep a TreeView's selection and a bindable SelectedItem property in step.
 * TreeViewSelectedItemBehavior works with data items. A selection in the tree stores the
 * DataContext of the selected TreeViewItem. A data item pushed into the property is found by
 * walking its Parent chain from the root and expanding each level; where containers are not
 * generated yet, it waits for generator and Expanded events before going on.
 * BindableSelectedItemBehavior passes on whatever the tree reports, and can only select values
 * that are TreeViewItem containers.
 */
namespace Controls.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interactivity;
    using Contracts;
    using Helpers;

    /// <summary>
    /// TreeViewSelectedItem behavior
    /// </summary>
    public class TreeViewSelectedItemBehavior : Behavior<TreeView>
    {
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        /// <summary>
        /// Two-way by default, so a plain binding both receives tree selections and can drive them.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as TreeViewSelectedItemBehavior;
            if (c != null)
            {
                c.OnSelectedItemChanged(e.NewValue);
            }
        }

        private LockData _lock = LockData.CreateLock();

        private void OnSelectedItemChanged(object value)
        {
            if (value == null)
            {
                return;
            }
            // The lock is held while OnTreeViewItemSelected writes the property, so the change
            // that comes from the tree does not start a search.
            if (_lock.Locked)
            {
                return;
            }

            // A TreeViewItem is selected directly; for a data item bound into SelectedItem its
            // container is found by walking the item's parents, expanding each level on the way.
            var c = value as TreeViewItem;
            // A value that is not IParent arrives as null, which makes FindTreeViewItem return
            // null, so nothing is selected.
            if (c == null && AssociatedObject != null)
            {
                c = FindTreeViewItem(AssociatedObject, value as IParent);
            }

            if (c != null)
            {
                c.BringIntoView();
                c.IsSelected = true;
            }
        }


        #region Customer

        /// <summary>
        /// Example: item C, whose Parent is B, whose Parent is A, gives the list C, B, A, which is
        /// reversed to A, B, C. A is looked up in the tree and expanded, then B is looked up inside
        /// A and expanded, then C inside B. C's container is returned, and it is also expanded.
        /// </summary>
        private TreeViewItem FindTreeViewItem(ItemsControl container, IParent value)
        {
            List<IParent> list = new List<IParent>();
            while (value != null)
            {
                list.Add(value);
                value = value.Parent;
            }

            TreeViewItem tviOut = null;

            list.Reverse();

            for (int i = 0; i < list.Count; i++)
            {
                value = list[i];

                var tvi = container.ItemContainerGenerator.ContainerFromItem(value) as TreeViewItem;
                tviOut = tvi;

                // A missing container means this level is not generated yet. The search continues
                // asynchronously from index i, and this call returns null, so the caller selects
                // nothing for now.
                if (tvi == null)
                {
                    ItemContainerGenerator_StatusChanged(container, list, i);
                    return null;
                }

                int cntExp = tvi.Items.Count;

                // Если контейнер не был создан, то он не сработает
                tvi.IsExpanded = true;

                container = tvi;
            }

            return tviOut;
        }

        /// <summary>
        /// Works one level at a time. A one-shot StatusChanged handler waits until ic has generated
        /// its containers and then finds vals[i]. If more entries follow, it expands that container
        /// and recurses with i + 1 when its Expanded event fires; for the last entry, it brings the
        /// container into view and selects it. In the example, if B is missing at i = 1, A's
        /// generator is watched, then B is expanded, and C is selected once B's containers exist.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(ItemsControl ic, IList<IParent> vals, int i)
        {
            if (ic == null || vals == null)
            {
                return;
            }

            var icg = ic.ItemContainerGenerator;

            if (icg == null)
            {
                return;
            }

            var val = vals[i];

            EventHandler handler = null;

            handler = (sender, e) =>
            {
                if (icg.Status == GeneratorStatus.ContainersGenerated)
                {
                    // The handler removes itself on its first success, so later regenerations do
                    // not run the selection again.
                    icg.StatusChanged -= handler;

                    var tvi = icg.ContainerFromItem(val) as TreeViewItem;

                    if (tvi == null)
                    {
                        return;
                    }

                    if (i < vals.Count - 1)
                    {
                        RoutedEventHandler onExpanded = null;

                        onExpanded = (s, ee) =>
                        {
                            tvi.Expanded -= onExpanded;
                            ItemContainerGenerator_StatusChanged(tvi, vals, i + 1);
                        };

                        // The Expanded handler is attached before IsExpanded is set, so the event
                        // raised by that expansion is caught.
                        tvi.Expanded += onExpanded;

                        tvi.IsExpanded = true;
                    }

                    if (i == vals.Count - 1)
                    {
                        tvi.BringIntoView();
                        tvi.IsSelected = true;
                    }
                }
            };

            // Subscribing before expanding ic means the generation that the expansion triggers is
            // observed. When ic is the TreeView itself, there is nothing to expand.
            icg.StatusChanged += handler;

            if (ic is TreeViewItem)
            {
                (ic as TreeViewItem).IsExpanded = true;
            }
        }

        #endregion


        #region Handlers

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null)
            {
                // Listening on the TreeView catches the SelectedEvent raised by any item beneath
                // it.
                AssociatedObject.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(OnTreeViewItemSelected));
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject != null)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // handler added in OnAttached.
                AssociatedObject.RemoveHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(OnTreeViewItemSelected));
            }
        }

        private void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            TreeViewItem c = (TreeViewItem)e.OriginalSource;

            // The lock makes the property callback return early, because the tree already shows
            // this selection.
            using (_lock.GetLock())
            {
                SelectedItem = c.DataContext;
            }
        }

        #endregion
    }


    /// <summary>
    /// BindableSelectedItem behavior
    /// </summary>
    public class BindableSelectedItemBehavior : Behavior<TreeView>
    {
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(BindableSelectedItemBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as BindableSelectedItemBehavior;
            if (c != null) c.OnSelectedItemChanged(e.NewValue);
        }
        private void OnSelectedItemChanged(object value)
        {
            if (value == null)
            {
                return;
            }
            // Only TreeViewItem values are selected from the property side; data items and other
            // values are ignored.
            TreeViewItem c = value as TreeViewItem;
            if (c != null) c.SetValue(TreeViewItem.IsSelectedProperty, true);
        }

       protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject != null) AssociatedObject.SelectedItemChanged += this.OnTreeViewSelectedItemChanged;
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject != null) AssociatedObject.SelectedItemChanged -= this.OnTreeViewSelectedItemChanged;
       }
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // For a bound tree, the reported value is the data item; for TreeViewItems added
            // directly, it is the container.
            SelectedItem = e.NewValue;
        }
    }
}
