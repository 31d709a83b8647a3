/*
 * Edit operation contract bound to an IMediaScheduleInterval. It has a string Id, block-level
 * calls and schedule-item calls, a Find lookup that returns an IEditCommand by id, and an
 * OnCheckOperationState event.
 */
using System;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.Schedule.Types
{
    public interface IEditOperation
    {
        string Id { get;}
        IMediaScheduleInterval ScheduleInterval { get; }
        
        void AddItems(IEditOperationItems items);

		void AddBlock(IMediaBlock block);
		void RemoveBlock(IMediaBlock block);
		void UpdateBlock(IMediaBlock block);
		void SplitBlock(IMediaBlock block, uint splitElemId, DateTime blockPlanTime);

        /// <summary>
        /// inBlockId defaults to null and insertAfter to true, so a bare call passes neither a
        /// position nor a side.
        /// </summary>
        void InsertScheduleItem(IScheduleItem scheduleItem, uint? InBlockId=null, bool insertAfter=true);
		void UpdateScheduleItem(IScheduleItem scheduleItem);
		void RemoveScheduleItem(IScheduleItem scheduleItem);
		void MoveScheduleItem(IScheduleItem scheduleItem, IMediaBlock dstBlock, uint? inBlockId=null, bool insertAfter=true);
		/// <summary>
		/// Overload without dstBlock; the one above names the destination block explicitly.
		/// </summary>
		void MoveScheduleItem(IScheduleItem scheduleItem, uint? inBlockId=null, bool insertAfter=true);
            
        IEditCommand Find(string cmdId);
        event OperationState OnCheckOperationState;
        EditOperationInfo OperationInfo { get; }
        
    }
}
