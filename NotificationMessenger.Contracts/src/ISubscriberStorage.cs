/*
 * Non-WCF storage abstraction for subscriber info strings; Items exposes the current contents as
 * an array.
 */
namespace NotificationMessenger.Contracts {
    public interface ISubscriberStorage {
        void Add(string info);

        void Remove(string info);

        string[] Items { get; }
    }
}
