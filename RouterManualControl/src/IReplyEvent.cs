/*
 * Reply sink that pairs each Reply method with an event of the same arguments: one value, a list
 * of values, a timeout, an error with its IReplyError, and a loaded item entity.
 */
using System.Collections.Generic;
using MatrixTypes;

namespace RouterManualControl
{
    public interface IReplyEvent
    {
        void ReplyValue(ICustomItem item);
        void ReplyValues(List<ICustomItem> items);
        void ReplyTimeout(ICustomItem item);
        void ReplyError(ICustomItem item, IReplyError error);
        void ReplyItemsLoaded(ICustomItemEntity entity);

        event ReplyEvent OnReplyValue;
        event ReplyEvents OnReplyValues;
        event ReplyEvent OnReplyTimeout;
        event ReplyErrorEvent OnReplyError;
        event CustomItemEvent OnReplyItemsLoaded;
    }
}
