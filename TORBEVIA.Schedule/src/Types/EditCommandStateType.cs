/*
 * Three outcome kinds for an edit command; Error, value 0, is the default.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum EditCommandStateType
    {
        Error,
        Success,
        Warning
    }
}
