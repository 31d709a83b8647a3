/*
 * Operation an item is in, kept by ICustomItemState; None is the default value.
 */
namespace RouterManualControl
{
    public enum ItemState
    {
        None,
        Creating,
        Updating,
        Removing,
        Executing
    }
}
