/*
 * Internal delegate for events that carry AreaEventArgs.
 */
namespace storm.controls.planningGrid
{
    internal delegate void AreaEventHandler(object sender, AreaEventArgs e);
}
