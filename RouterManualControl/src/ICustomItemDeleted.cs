/*
 * Settable deleted flag carried by IPflItem, IScheduleItem and IScheduleTemplate.
 */
namespace RouterManualControl
{
    public interface ICustomItemDeleted
    {
        bool Deleted { get; set; }
    }
}
