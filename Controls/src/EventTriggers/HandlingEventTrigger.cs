/*
 * An interactivity event trigger that marks a routed event as handled before running its actions.
 * Later handlers then skip the event unless they are registered for handled events. Non-routed
 * events pass through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using EventTrigger = System.Windows.Interactivity.EventTrigger;

namespace Controls.EventTriggers
{
    public class HandlingEventTrigger : EventTrigger
    {
        protected override void OnEvent(EventArgs eventArgs)
        {
            RoutedEventArgs args = eventArgs as RoutedEventArgs;
            if (args != null)
            {
                args.Handled = true;
            }
            base.OnEvent(eventArgs);
        }
    }
}
