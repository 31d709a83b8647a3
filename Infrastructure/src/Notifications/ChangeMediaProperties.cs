/*
 * Serializable payload listing the selected objects, a NotificationType tag for their kind and an
 * interval editor; the enum values are fixed at 1, 2 and 3.
 */
using System;
using System.Collections;
using TORBEVIA.Schedule.Types;
using NotificationMessenger.Contracts;

namespace Infrastructure.Notifications
{
    public enum NotificationType { MediaBlock = 1, MediaItem = 2, PlayerItem = 3 };

    [Serializable]
    public class ChangeMediaPropertiesNotifications : BaseNotification
    {
        public IList SelectedObjects;
        public NotificationType NotificationType;

        public IMediaScheduleIntervalEditor IntervalEditor;
    }
}
