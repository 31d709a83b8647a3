/*
 * Kind of event an ICustomItemEntity carries in its EventType property; None is the default value.
 */
namespace RouterManualControl
{
    public enum EventType
    {
        None,
        Reply,
        Notify,
        MTR
    }
}
