/*
 * Delegate behind IReplyEvent.OnReplyError, taking the item and its IReplyError.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public delegate void ReplyErrorEvent(ICustomItem item, IReplyError error);
}
