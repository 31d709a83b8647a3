/*
 * Fixed category values: Normal is zero, while All and Unspecified are negative.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum CategoryTypeId
    {
        Normal = 0,
        All = -1,
        Unspecified = -2
    }
}
