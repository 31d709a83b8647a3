/*
 * Prism aggregator event whose payload is a ChangeMediaPropertiesNotifications holding the
 * selected objects.
 */
using Infrastructure.Notifications;
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class ChangeItemSelectionEvent : CompositePresentationEvent<ChangeMediaPropertiesNotifications>
    {
    }
}
