/*
 * Adds a main-menu extender: for the string "Service" it offers one action that runs the task
 * scheduler manager's setup, and for any other object it returns an empty list.
 */
using System;
using System.Collections.Generic;
using D3API.Common.Plugin;
using Solrovan.Actions;
using Solrovan.Plugins;

namespace Scheduler
{
    [Extender("MainMenu")]
    [DependsFrom(typeof(Scheduler.TaskSchedulerManager))]
    public class TaskSchedulerMenu:BasePlugin,IActionExtender
    {
        public virtual IEnumerable<IAction> GetActionsFor(object any_object)
        {
            List<IAction> res = new List<IAction>();
            string name=any_object as string;
            if (string.IsNullOrEmpty(name) || name != "Service") return res;
            // Nothing is offered while TaskSchedulerManager.Manager is null.
            if (TaskSchedulerManager.Manager != null)
            {
                res.Add(new D3API.Common.Action.DelegateAction(null, TaskSchedulerManager.Manager.DoSetup, null,
                    "TaskSchedulerManager.DoSetup",
                    Scheduler.Properties.Scheduler.txt_ScheduledTasks,
                    Scheduler.Properties.Scheduler.desc_SetupPeriodicTaskScheduling_SchedulesAndMore));
            }
            return res;
        }
    }
}
