/*
 * Starts an edit operation from an EditOperationInfo or from an IEditOperationWcf. It ends or
 * cancels the operation and finds one by its string id.
 */
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleIntervalEditor
    {
         IEditOperation BeginEdit(EditOperationInfo operationInfo);
         IEditOperation BeginEdit(IEditOperationWcf operation);
         void CancelEdit(IEditOperation editOperation);
	     void EndEdit(IEditOperation editOperation);

        IEditOperation Find(string editOperationId);
    }
}
