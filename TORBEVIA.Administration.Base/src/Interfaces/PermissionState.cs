/*
 * An int-backed tri-state in which Absent (-1) is kept apart from Deny (0) and Allow (1).
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
    public enum PermissionState : int
    {
        Absent = -1,
        Deny = 0,
        Allow = 1
    }
}
