/*
 * Prism aggregator event that delivers a ChangeCategoryNameNotification to its subscribers.
 */
using Infrastructure.Notifications;
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class ChangeCategoryNameEvent : CompositePresentationEvent<ChangeCategoryNameNotification>
    {
    }
}
