/*
 * Single method that accepts an EditOperationState and returns nothing.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IEditCommitOperationResult
    {
        void SendCommitOperationResult(EditOperationState state);
    }
}
