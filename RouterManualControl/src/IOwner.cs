/*
 * Settable owner id, carried by IMeterItem.
 */
namespace RouterManualControl
{
    public interface IOwner
    {
        string OwnerId { get; set; }
    }
}
