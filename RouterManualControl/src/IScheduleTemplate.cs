/*
 * Schedule template holding a list of ITaskAction, an IsActive flag and a TemplateType. StartDate
 * is a plain DateTime but EndDate is nullable, and ActiveWeekDays is a DayType flag set, so Monday
 * | Friday is 17.
 */
using System;
using System.Collections.Generic;
using MatrixTypes;
using Solrovan;

namespace RouterManualControl
{
    public interface IScheduleTemplate : ICustomItem, ICustomItemDeleted, IDefaultItemEvent, IDefaultItemLoadEvent, IDefaultItemRemoveEvent, IDefaultItemSaveEvent, ICustomItemState, System.ICloneable
    {
        string Description { get; set; }

        DateTime StartDate { get; set; }

        DateTime? EndDate { get; set; }

        bool IsActive { get; set; }

        List<ITaskAction> Actions { get; set; }

        DayType ActiveWeekDays { get; set; }

        TemplateType TemplateType { get; set; }
    }
}
