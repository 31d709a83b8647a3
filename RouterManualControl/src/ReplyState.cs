/*
 * Outcome passed to MatrixConnectSetEvent; None is the default value.
 */
namespace RouterManualControl
{
    public enum ReplyState
    {
        None,
        Ok,
        Error
    }
}
