/*
 * Keeps a bound IList in step with a ListView's selection: each SelectionChanged event removes the
 * deselected items from SelectedItems and adds the newly selected ones. Changes made directly to
 * the list are not pushed back to the ListView.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Controls.Behaviors
{
    public class ListViewMultipleSelectionBehavior : Behavior<ListView>
    {
        /// <summary>
        /// Set before the list is updated and cleared after it, so a SelectionChanged raised during
        /// the update is ignored.
        /// </summary>
        private bool selectionChangedInProgress;

        public bool HasAssociatedObject => AssociatedObject != null;

        public ListViewMultipleSelectionBehavior()
        {

        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems),
            typeof(IList),
            typeof(ListViewMultipleSelectionBehavior));

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }


        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selectionChangedInProgress)
                return;

            // With no bound list, selection changes are not recorded.
            if (SelectedItems == null)
                return;

            selectionChangedInProgress = true;

            var list = SelectedItems;

            // Removals run before additions, and the Contains checks keep an item from being added
            // twice.
            foreach (var item in e.RemovedItems)
            {
                if (list.Contains(item))
                    list.Remove(item);
            }
            foreach (var item in e.AddedItems)
            {
                if (!list.Contains(item))
                    list.Add(item);
            }

            // Assigns the same list instance back through the dependency property.
            SelectedItems = list;
            selectionChangedInProgress = false;
        }
    }
}
