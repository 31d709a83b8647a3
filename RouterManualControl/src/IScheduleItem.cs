/*
 * One scheduled entry: a start time, its ITaskAction and an ExecResult. TemplateId,
 * TemplateActionId and ModifierId are plain string ids, and ExecType is read-only.
 */
using System;
using MatrixTypes;

namespace RouterManualControl
{
    public interface IScheduleItem : ICustomItem, ICustomItemDeleted, IDefaultItemLoadEvent, System.ICloneable
    {
        DateTime StartTime { get; set; }
        string Description { get; set; }
        ExecResult ExecResult { get; set; }

        string TemplateId { get; set; }

        string TemplateActionId { get; set; }

        string ModifierId { get; set; }

        ITaskAction Action { get; set; }

        ExecType ExecType { get; }
    }
}
