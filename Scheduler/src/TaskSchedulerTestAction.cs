/*
 * Plugin that offers the scheduler three test actions for trying out step execution. TestAction1
 * only writes a warning log entry. TestAction2 takes TaskSchedulerTestActionArgs, runs for the
 * configured duration while reporting progress and polling for cancellation, then reports the
 * configured result by throwing ActionResultException. TestAction3 takes the same arguments,
 * carries a main-thread requirement and blocks for the whole duration.
 */
using Solrovan;
using Solrovan.Sys;
using D3API.Common.Plugin;
using D3API.Common;
using D3API.Common.ValueContainer;
using D3API.Common.Action;
using Solrovan.Actions;
using Solrovan.Plugins;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
 
using SystemIoPath = System.IO.Path;
using Solrovan.Helpers;

[Extender("ScheduledTasks"), DependsFrom(typeof(Scheduler.TaskSchedulerManager))]
public class TaskSchedulerTestAction : BasePlugin, IActionExtender
{
    /// <summary>
    /// Returns the same three actions for any object; the two that take settings use CreateTestArgs
    /// to make a fresh argument object.
    /// </summary>
    public virtual IEnumerable<IAction> GetActionsFor(object any_object)
    {
        return new List<IAction>() {
            new DelegateAction(null, TestAction1, null , GetType().ToString() + ".TestAct1", "Тестовое действие без настройки", "Печатает текст 'Test task' в окно ошибок"),
            new DelegateAction(null, TestAction2, CreateTestArgs, GetType().ToString() + ".TestAct2", "Тестовое действие с настройкой и прогрессом", "Печатает указанный текст. Выполняется указанное время."),
            new DelegateAction(null, TestAction3, CreateTestArgs, GetType().ToString() + ".TestAct3", "Тестовое действие с настройкой. Главный поток.", "Печатает указанный текст. Выполняется указанное время.")
        };
    }
    void TestAction1(IAction act, object obj, object param)
    {
        DebugLog.DoDbgLog("Main", "TestAct1", "Test task", Solrovan.Sys.EVT_LOG_TYPE.DL_WARN);
    }
    void TestAction2(IAction act, object obj, object param, IProgressCallback ipc)
    {
        TaskSchedulerTestActionArgs args = (TaskSchedulerTestActionArgs)param;
        ProgressCallbackProxy pcp = new ProgressCallbackProxy(ipc);
        // Progress runs in milliseconds from 0 to the configured duration.
        pcp.From = 0; pcp.To = args.TaskDuration_millisec;
        pcp.Cancellable = new CancellableImpl();
        DebugLog.DoDbgLog("Main", "TestAct2", args.ErrorLogMessageText + ":START", EVT_LOG_TYPE.DL_ERROR);
        int elapsed = 0;
        while (elapsed < args.TaskDuration_millisec)
        {
            // Sleeps in slices of at most 500 ms, so cancellation is seen within about half a
            // second; for example, 1200 ms runs as 500, 500 and 200, with Position set to 500,
            // 1000 and 1200.
            int dt = Math.Min(500, args.TaskDuration_millisec - elapsed);
            Thread.Sleep(dt);
            if (pcp.IsCancelled())
            {
                DebugLog.DoDbgLog("Main", "TestAct2", "Cancelled by user!", EVT_LOG_TYPE.DL_ERROR);
                break;
            }
            elapsed += dt;
            pcp.Position = elapsed;
        }
        DebugLog.DoDbgLog("Main", "TestAct2", args.ErrorLogMessageText + ":END", EVT_LOG_TYPE.DL_ERROR);
        // Always throws, even for Success: the scheduler takes a thrown ActionResultException as
        // the step result, so this is how TaskResult reaches it. A duration of 0 skips the loop
        // and throws at once.
        throw new ActionResultException(args.TaskResult, args.ErrorLogMessageText, null);
    }

    /// <summary>
    /// Marks the action for the main thread. It sleeps for the whole duration in one call, with no
    /// cancellation check.
    /// </summary>
    [Requirement("Thread", "Main")]
    void TestAction3(IAction act, object obj, object param)
    {
        TaskSchedulerTestActionArgs args = (TaskSchedulerTestActionArgs)param;
        DebugLog.DoDbgLog("Main", "TestAct3", args.ErrorLogMessageText + ":START", EVT_LOG_TYPE.DL_ERROR);
        Thread.Sleep(args.TaskDuration_millisec);
        DebugLog.DoDbgLog("Main", "TestAct3", args.ErrorLogMessageText + ":END", EVT_LOG_TYPE.DL_ERROR);
    }

    ICloneable CreateTestArgs(IAction act)
    {
        return new TaskSchedulerTestActionArgs();
    }
    class TaskSchedulerTestActionArgs : IVCSerializable, IVCDeserializable, ICloneable
    {
        public string ErrorLogMessageText { get; set; }
        public int TaskDuration_millisec { get; set; }
        public ActionResult TaskResult { get; set; }
         
        public TaskSchedulerTestActionArgs()
        {
            ErrorLogMessageText = "";
        }
        public virtual void LoadFrom(IValueContainer src)
        {
            // Missing keys fall back to "Test task", 0 ms and Success; TaskResult is stored as an
            // int and cast back.
            this.ErrorLogMessageText = VCLoader.Load(src, "ErrorLogMessageText", "Test task");
            this.TaskDuration_millisec = VCLoader.Load(src, "TaskDuration_millisec", 0);
            this.TaskResult = (ActionResult)VCLoader.Load(src, "TaskResult", (int)ActionResult.Success);
        }
        public virtual void SaveTo(IValueContainer src, ISerializeOptions opt)
        {
            src.SetValue("ErrorLogMessageText", this.ErrorLogMessageText);
            src.SetValue("TaskDuration_millisec", this.TaskDuration_millisec);
            src.SetValue("TaskResult", (int)this.TaskResult);
        }
        public object Clone()
        {
            // Copies all three properties into a new, independent settings object.
            return new TaskSchedulerTestActionArgs() { ErrorLogMessageText = this.ErrorLogMessageText, TaskDuration_millisec = this.TaskDuration_millisec, TaskResult = this.TaskResult };
        }

        

    }
}
