/*
 * Callback signature taking one IEditOperation and returning nothing.
 */
namespace TORBEVIA.Schedule.Types
{
    public delegate void EditOperationDispose(IEditOperation editOperation);
}
