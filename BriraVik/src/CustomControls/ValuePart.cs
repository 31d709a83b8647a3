/*
 * Five positions along a value range with implicit values 0 to 4, from minimum through center to
 * maximum.
 */
namespace BriraVik.CustomControls
{
    public enum ValuePart
    {
        Minimum,
        LeftHalf,
        Center,
        RightHalf,
        Maximum,
    }
}
