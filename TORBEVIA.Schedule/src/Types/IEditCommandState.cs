/*
 * Read-only state of one edit command: its id, outcome kind and EditOperationInfo.
 */
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.Schedule.Types
{
   public interface IEditCommandState
   {
       string EditCmdId { get; }
       EditCommandStateType CommandStateType { get; }
       EditOperationInfo CommandOperationInfo { get; }
   }
}
