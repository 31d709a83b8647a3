/*
 * Read-only edit operation data: a string Id, an EditOperationInfo and the IEditOperationItems
 * command list.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
    public interface IEditOperationWcf
    {
        String Id { get; }
        ScheduleManager.Editor.EditOperationInfo OperationInfo { get; }
        
        IEditOperationItems OperationItems { get; }   
    }
}
