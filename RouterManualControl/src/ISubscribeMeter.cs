/*
 * Meter subscription entity: AddToSubscribe and RemoveFromSubscribe take lists of items,
 * ClearSubscribers and Subscribe take none, and OnSubscribeItems passes the entity.
 */
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface ISubscribeMeter : ICustomItemEntity, IReplyEvent
    {
        void Subscribe();
        void AddToSubscribe(List<ICustomItem> meters);
        void RemoveFromSubscribe(List<ICustomItem> meters);
        void ClearSubscribers();

        event CustomItemEvent OnSubscribeItems;
    }
}
