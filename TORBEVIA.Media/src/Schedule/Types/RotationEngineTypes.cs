/*
 * Rotation engine choices, with Undefined as the zero value.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum RotationEngineTypes
    {
        Undefined = 0,
        Mag = 1,
        Simple = 2,
        Integration = 3
    };
}
