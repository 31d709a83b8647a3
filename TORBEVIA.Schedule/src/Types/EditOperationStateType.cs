/*
 * Two end states for an edit operation; Cancelled, value 0, is the default.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum EditOperationStateType
    {
        Cancelled,

        Executed
    }
}
