/*
 * Pfl update callback carrying one active flag; IIndicatorData.SetPfl takes the same bool.
 */
namespace RouterManualControl
{
    public delegate void UpdatePflEvent(bool active);
}
