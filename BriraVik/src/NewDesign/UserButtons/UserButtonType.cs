/*
 * Button kinds with explicit values: Unsigned is 0 and Signed is 1.
 */
namespace BriraVik.NewDesign.UserButtons
{
    public enum UserButtonType
    {
        Unsigned = 0,
        Signed = 1,
    }
}
