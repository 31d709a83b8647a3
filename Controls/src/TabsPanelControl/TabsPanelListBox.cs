/*
 * List view that raises a bubbling StyleChanged routed event whenever its Style property changes,
 * so an ancestor can react to a new style.
 */
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once CheckNamespace
    class TabsPanelListBox : ListView
    {
        /// <summary> Identifies the StyleChanged routed event. </summary>

        public static readonly RoutedEvent StyleChangedEvent =
            EventManager.RegisterRoutedEvent(
                "StyleChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TabsPanelListBox));

        /// <summary>
        /// The CLR event wrapper keeps its handlers in the routed event system.
        /// </summary>
        public event RoutedEventHandler StyleChanged
        {
            add { AddHandler(StyleChangedEvent, value); }
            remove { RemoveHandler(StyleChangedEvent, value); }
        }

        void RaiseStyleChangedEvent()
        {
            var newEventArgs = new RoutedEventArgs(StyleChangedEvent);
            RaiseEvent(newEventArgs);
        }


        static TabsPanelListBox()
        {

            // Adds this type as an owner of Style with its own metadata, whose callback runs on
            // every Style change of a TabsPanelListBox.
            FrameworkElement.StyleProperty.AddOwner(
            typeof(TabsPanelListBox),
            new FrameworkPropertyMetadata((Style)null, PropertyChangedCallback)
            );

        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((TabsPanelListBox)dependencyObject).RaiseStyleChangedEvent();
        }
    }
}
