/*
 * One method, EndCommitOperation, with no arguments and no result.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IEditOperationAsyncCommit
    {
        void EndCommitOperation();
    }
}
