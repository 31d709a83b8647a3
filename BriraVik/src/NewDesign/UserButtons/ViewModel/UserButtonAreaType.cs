/*
 * Area kinds for user buttons: none, dependent or independent.
 */
namespace BriraVik.NewDesign.UserButtons.ViewModel
{
    public enum UserButtonAreaType
    {
        None,
        Dependent,
        Independent
    }
}
