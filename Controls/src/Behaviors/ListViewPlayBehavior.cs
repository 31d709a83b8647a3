/*
 * Attaches to a ListView and, while attached, holds it in a field and subscribes to its
 * TargetUpdated and SelectionChanged events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Controls.Behaviors
{
    public class ListViewPlayBehavior : Behavior<ListView>
    {
        private ListView listView;

        protected override void OnAttached()
        {
            base.OnAttached();

            // Kept in a field for the handlers to use; it is set back to null in OnDetaching.
            listView = this.AssociatedObject;

            if (listView != null)
            {
                // TargetUpdated is raised only for bindings that set NotifyOnTargetUpdated.
                listView.TargetUpdated += listView_TargetUpdated;
                listView.SelectionChanged += listView_SelectionChanged;
            }
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void listView_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            listView = null;
        }
    }
}
