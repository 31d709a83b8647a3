/*
 * Serializable abstract base for notification payloads, which the publishing and subscriber
 * contracts take as their parameter type.
 */
namespace NotificationMessenger.Contracts {
    using System;

    [Serializable]
    public abstract class BaseNotification {
        protected BaseNotification() {
        }
    }
}
