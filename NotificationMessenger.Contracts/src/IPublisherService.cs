/*
 * WCF service contract through which a caller hands a BaseNotification payload to the publishing
 * side.
 */
namespace NotificationMessenger.Contracts {
    using System.ServiceModel;

    [ServiceContract]
    public interface IPublisherService {
        [OperationContract]
        void RaiseNotification(BaseNotification data);
    }
}
