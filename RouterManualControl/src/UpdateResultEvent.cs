/*
 * Update callback with an untyped result object, used by IUpdateValuesEvent.
 */
namespace RouterManualControl
{
    public delegate void UpdateResultEvent(object result);
}
