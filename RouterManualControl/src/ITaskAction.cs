/*
 * Base of the commutation, macros and preset actions: a description, a start time as a TimeSpan,
 * and a read-only ActionName.
 */
using System;
using MatrixTypes;

namespace RouterManualControl
{
    public interface ITaskAction : ICustomItem, IDefaultItemEvent2, IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2, System.ICloneable
    {
        string Description { get; set; }

        TimeSpan StartTime { get; set; }

        string ActionName { get; }
    }
}
