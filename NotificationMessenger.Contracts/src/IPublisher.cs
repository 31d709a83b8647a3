/*
 * In-process publishing abstraction that accepts any payload derived from BaseNotification and
 * carries no WCF attributes.
 */
namespace NotificationMessenger.Contracts {
    public interface IPublisher {
        void Publish(BaseNotification data);
    }
}
