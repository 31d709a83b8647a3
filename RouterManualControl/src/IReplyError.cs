/*
 * Error reply reduced to its text, passed to ReplyError and MatrixError handlers.
 */
namespace RouterManualControl
{
    public interface IReplyError
    {
        string Text { get; }
    }
}
