/*
 * Subscriber registration for a state tree node, plus a switch that pauses and resumes its change
 * notifications.
 */
namespace StateTree.StateTreeSpace
{
    public interface IStateTreeChange
    {
        void Attach(IStateTreeSubscriber subscriber);
        void Detach(IStateTreeSubscriber subscriber);
        bool IsPaused();
        void PauseNotification();
        void ResumeNotification();
    }
}
