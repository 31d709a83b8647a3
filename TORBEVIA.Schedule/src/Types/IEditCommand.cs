/*
 * Read-only edit command: its id, command kind, target block as an object, its id and uint
 * revision, and an EditOperationInfo.
 */
using System;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.Schedule.Types
{
   public interface IEditCommand
   {
      string Id { get; }
	  IMediaBlock MediaBlock { get; }
	  string MediaBlockId { get; }
	  UInt32 MediaBlockRevision { get; }
	  EditCommandType CommandType { get; }
   	  EditOperationInfo OperationInfo { get; }	
   }
}
