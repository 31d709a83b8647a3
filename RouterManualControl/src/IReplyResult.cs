/*
 * Exposes a reply's result as an untyped object.
 */
namespace RouterManualControl
{
    public interface IReplyResult
    {
        object SpecifyResult { get; }
    }
}
