/*
 * WCF contract with a single operation, OnNotification, through which a BaseNotification payload
 * is delivered.
 */
namespace NotificationMessenger.Contracts {
    using System.ServiceModel;

    [ServiceContract]
    public interface ISubscriberNotification {
        [OperationContract]
        void OnNotification(BaseNotification data);
    }
}
