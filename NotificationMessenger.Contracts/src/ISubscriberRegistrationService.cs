/*
 * WCF contract for adding and removing subscribers, each identified only by a remote address
 * string.
 */
namespace NotificationMessenger.Contracts {
    using System.ServiceModel;

    [ServiceContract]
    public interface ISubscriberRegistrationService {
        [OperationContract]
        void Subscribe(string remoteAddress);

        [OperationContract]
        void Unsubscribe(string remoteAddress);
    }
}
