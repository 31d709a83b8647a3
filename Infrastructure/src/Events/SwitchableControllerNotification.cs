/*
 * Wraps an ISwitchableController in a notification for a Prism aggregator event; the constructor
 * throws ArgumentNullException on null, so every notification holds a controller.
 */
using System;
using Contracts.Settings;
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class SwitchableControllerNotification
    {
        public readonly ISwitchableController Controller;

        public SwitchableControllerNotification(ISwitchableController swControl)
        {
            Controller = swControl ?? throw new ArgumentNullException();
        }
    }

    public class SwitchableControllerEvent : CompositePresentationEvent<SwitchableControllerNotification> { }
}
