/*
 * Events for value updates, with an object result, and for Pfl changes, with a bool.
 */
namespace RouterManualControl
{
    public interface IUpdateValuesEvent
    {
        event UpdateResultEvent OnUpdateValuesEvent;
        event UpdatePflEvent OnUpdatePflEvent;
    }
}
