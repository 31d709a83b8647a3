/*
 * Two parameterless void calls, CommitOperation and CancelOperation.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IEditOperationCommit
    {
        void CommitOperation();
        void CancelOperation();
    }
}
