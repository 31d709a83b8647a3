/*
 * Gives an item an ItemState, such as Creating or Removing.
 */
namespace RouterManualControl
{
    public interface ICustomItemState
    {
        ItemState State { get; set; }
    }
}
