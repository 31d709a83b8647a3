/*
 * Runs one execution of a ScheduledTask: the steps of its TaskSettings run in order, each either
 * on the calling thread or handed to the manager's main thread, and their outcomes are merged into
 * a single result. Do loops DoStep until StepIndex passes the last step. DoStep fires
 * OnBeginExecution on the first step, then OnStepBegin, runs the action, and folds its result into
 * WholeTaskException and the counters in OnStepDone. It then uses the step's NextStepCondition and
 * any cancellation to decide whether to advance or jump to the end, where OnEndExecution fires.
 * Cancellation, inherited from CancellableImpl, is checked before and after each step and is
 * forwarded to the running step's progress callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Solrovan.Actions;

namespace Scheduler
{
    using Sys = Solrovan.Sys;

    internal class TaskInProgress :  Solrovan.Actions.CancellableImpl
    {
        /// <summary>
        /// Shared across all instances and incremented atomically in the constructor, so each
        /// instance gets a distinct serial starting at 1, even when instances are created on
        /// several threads.
        /// </summary>
        private static int TotalSerialNumber = 0;

        /// <summary>
        /// Created in OnBeginExecution and disposed in OnEndExecution, so it lives for exactly one
        /// run.
        /// </summary>
        ObjectCounter<TaskInProgress> RuntimeCounter = null;
        int SerialNumber;

        public ScheduledTask SourceTask;
        string SourceTaskTitle;
        string SourceTaskUID;
        protected TaskSettings Settings;
        /// <summary>
        /// Index of the next step to run. Setting it to Steps.Count ends the task early; both Ended
        /// and StepToDo, which is null past the end, rely on this.
        /// </summary>
        int StepIndex = 0;
        ActionStep StepToDo { get { return StepIndex >= 0 && StepIndex < Settings.Steps.Count ? Settings.Steps[StepIndex] : null; } }
        public int StepCount { get { return this.Settings.Steps.Count; } }
        /// <summary>
        /// Returns a copy, so callers cannot change the step list being executed.
        /// </summary>
        public List<ActionStep> GetSteps() { return new List<ActionStep>(this.Settings.Steps); }

        bool Ended { get { return StepIndex >= Settings.Steps.Count; } }

        /// <summary>
        /// Accumulated outcome, rebuilt after every step with the merged result and all step
        /// messages; null until the first step finishes.
        /// </summary>
        public Solrovan.ActionResultException WholeTaskException = null;
        /// <summary>
        /// Undefined, meaning no step has finished yet, also counts as succeeded; only a merged
        /// Fail makes this false.
        /// </summary>
        public bool Successed { get { return WholeTaskResult != Solrovan.ActionResult.Fail; } }
        public Solrovan.ActionResult WholeTaskResult { get { return WholeTaskException != null ? WholeTaskException.Result : Solrovan.ActionResult.Undefined; } }
        public int TotalSuccessed = 0;
        public int TotalWithoutEffect = 0;
        public int TotalFail = 0;

        // Reason of enclosure of common actions:
        // To do tha task cancel 'cause any step if exists.
        // To log the reasin of the step stop.
        // To store and provide the result oh the whole task.
        protected void OnCancel()
        {
            // Reads StepToDo at call time, which may come from another thread such as
            // ActionQueue.Stop. It cancels only the running step's progress callback; stopping
            // further steps is left to the IsCancelRequested checks in DoStep.
            ActionStep step = this.StepToDo;
            if (step != null && step.Action != null && step.Action.ProgressCallback != null)
                step.Action.ProgressCallback.Cancel();
        }

        

        /// <summary>
        /// Private, so instances come only from Create. It registers OnCancel with the base class
        /// so that a Cancel call reaches the running step.
        /// </summary>
        private TaskInProgress() 
        {
            this.OnCancelAction = this.OnCancel;
            SerialNumber = System.Threading.Interlocked.Increment(ref TotalSerialNumber);
        }
        public static TaskInProgress Create(ScheduledTask source)
        {
            // The cast throws InvalidCastException if TunableSettings is not a TaskSettings. Title
            // and UID are copied so the log lines can show them.
            return new TaskInProgress() { SourceTask = source, Settings = (TaskSettings)source.TunableSettings, SourceTaskTitle = source.Title, SourceTaskUID = source.UID };
        }
        #region Task callbacks

        protected void OnBeginExecution()
        {
            RuntimeCounter = new ObjectCounter<TaskInProgress>();
            this.Log("Task begins");
            this.SourceTask.OnBeginExecution(this);
        }
        protected void OnStepBegin()
        {
            this.SourceTask.OnStepBegin(this, this.StepToDo);
        }
        /// <summary>
        /// Format string taking the step title as {0} and the step message as {1}.
        /// </summary>
        public static string fmt_StepFailed = Properties.Scheduler.fmt_StepFailed;
        protected void OnStepDone(Solrovan.ActionResultException result)
        {
            // Merge rule: Fail on either side wins; failing that, Success on either side;
            // otherwise the step's own result. For example, whole Success plus step Warning gives
            // Success, and a first step (whole Undefined) ending SuccessWithoutEffect gives
            // SuccessWithoutEffect.
            Solrovan.ActionResult summary_result = Solrovan.ActionResult.Success;
            bool failed = result.Result == Solrovan.ActionResult.Fail;
            if (this.WholeTaskResult == Solrovan.ActionResult.Fail || result.Result == Solrovan.ActionResult.Fail)
                summary_result = Solrovan.ActionResult.Fail;
            else if (this.WholeTaskResult == Solrovan.ActionResult.Success || result.Result == Solrovan.ActionResult.Success)
                summary_result = Solrovan.ActionResult.Success;
            else
                summary_result = result.Result;

            switch (result.Result)
            {
                case Solrovan.ActionResult.Success: TotalSuccessed++; break;
                // A step that throws an ActionResultException of its own ends with Error or
                // Warning: counted as failed and as without effect.
                case Solrovan.ActionResult.Fail: case Solrovan.ActionResult.Error: TotalFail++; break;
                case Solrovan.ActionResult.SuccessWithoutEffect: case Solrovan.ActionResult.Warning: TotalWithoutEffect++; break;
                // Any other step result (Undefined) throws here, before the task result and the
                // log are updated.
                default: throw new Exception("Undefined ActionResult");
            }

            // Messages are joined with newlines. A failing step's message is prefixed through
            // fmt_StepFailed with the step's title, and empty messages add nothing.
            string accumulated_msg = WholeTaskException == null ? "" : WholeTaskException.Message;
            string new_msg = result.Message;
            if (result.Result == Solrovan.ActionResult.Fail)
                new_msg = string.Format(fmt_StepFailed, StepToDo.Title, result.Message);
            else 
                new_msg = result.Message;
            if (!string.IsNullOrEmpty(new_msg))
            {
                if (!string.IsNullOrEmpty(accumulated_msg))
                    accumulated_msg += "\n";
                accumulated_msg += new_msg;
            }
            // Chains the previous WholeTaskException as the inner exception, so every earlier
            // state stays reachable.
            this.WholeTaskException = new Solrovan.ActionResultException(summary_result, accumulated_msg, WholeTaskException);
            // StepIndex still points at the step just run, because DoStep advances only after this
            // call, so the number shown is 1-based: serial 7 on the first step gives "(7) Step:1
            // <title> : <result>".
            string status_line = string.Format("({0}) Step:{1} {2} : {3}", SerialNumber, StepIndex + 1, StepToDo.Title, result.ResultString);
            if (!string.IsNullOrEmpty(new_msg))
            {
                if (failed)
                    status_line += "\nException:\n" + Solrovan.FentetorException.ExceptionToString(result);
                else
                    status_line += ", msg: " + new_msg;
            }
            Sys.DebugLog.DoDbgLog("TaskScheduler", failed ? "Task step failed" : "Task step", status_line, failed ? Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR : Sys.EVT_LOG_TYPE.DL_OK);
            this.SourceTask.OnStepDone(this, this.StepToDo, result);
        }
        protected void OnEndExecution()
        {
            this.SourceTask.OnEndExecution(this);
            this.Log("Task ends", $"OK:{TotalSuccessed}, Without Effect: {TotalWithoutEffect}, Failed:{TotalFail}");
            // Relies on OnBeginExecution having run first; otherwise RuntimeCounter is null.
            RuntimeCounter.Dispose();
        }


        #endregion
        // Точка входа
        public void Do()
        {
            // With an empty step list, Ended is already true, so nothing runs and neither the
            // begin nor the end callback fires.
            while (!Ended)
                DoStep();
        }

        /// <summary>
        /// One iteration covers the begin callback on the first step, a cancel check, the run and
        /// result handling. The first step is detected by reference equality of StepToDo with
        /// Steps.First(), which holds at StepIndex 0 and again wherever the same step object
        /// appears later in the list.
        /// </summary>
        private void DoStep()
        {
            // Что будем делать
            if (this.StepToDo != null && this.StepToDo == Settings.Steps.First())
                OnBeginExecution();

            // Cancelled before this step runs: jumps to the end with a CancelTaskException as the
            // whole result, replacing anything accumulated, and fires the end callback without any
            // step callbacks.
            if (IsCancelRequested)
            {
                StepIndex = Settings.Steps.Count;
                this.WholeTaskException = new CancelTaskException();
                OnEndExecution();
                return;
            }


            OnStepBegin();
            // Stays null when the action returns normally, and the finally then turns it into
            // Success. A thrown ActionResultException becomes the step's result; any other
            // exception is wrapped with its message.
            Solrovan.ActionResultException runResult = null;
            try
            {
                try
                {
                    // Main-thread steps are handed to the manager, which reports their outcome
                    // through runResult; other steps run here and report a non-success outcome by
                    // throwing.
                    if (StepToDo.Action.Action.IsMainThread)
                        TaskSchedulerManager.Manager.DoInMainThread(this.StepToDo.Action, out runResult);
                    else
                        StepToDo.Action.Do();
                }
                catch (Solrovan.ActionResultException re) { runResult = re; }
                catch (Exception e) { runResult = new Solrovan.ActionResultException(e.Message, e); }
            }
            finally
            {
                if (runResult == null)
                    runResult = new Solrovan.ActionResultException(Solrovan.ActionResult.Success, "", null);
                bool failed = runResult.Result == Solrovan.ActionResult.Fail;
                bool stop_task = false;
                // Any never stops the task. Success continues only after a non-Fail step, and Fail
                // continues only after a Fail step. Only Fail counts as failed, so Error and
                // Warning keep a Success-conditioned chain going.
                switch (StepToDo.StepCondition)
                {
                    case NextStepCondition.Fail: stop_task = !failed; break;
                    case NextStepCondition.Success: stop_task = failed; break;
                }
                // Called before StepIndex moves, so OnStepDone and its log refer to the step that
                // just ran.
                this.OnStepDone(runResult);
                // Read after the step, so a cancel that arrives during the step stops the chain;
                // when the task ends, that cancel replaces the accumulated result with a
                // CancelTaskException.
                bool cancelled = IsCancelRequested;
                if (cancelled) stop_task = true;
                if (stop_task)
                    StepIndex = Settings.Steps.Count;
                else
                    StepIndex++;
                if (Ended)
                {
                    if (cancelled)
                    {
                        WholeTaskException = new CancelTaskException();
                    }
                     else if (WholeTaskException == null)
                        WholeTaskException = new Solrovan.ActionResultException(Solrovan.ActionResult.Success, "", null);
                    this.OnEndExecution();
                }
            }
        }


        #region to queue and to execute

        /// <summary>
        /// When AllowParallel is false, the task is marked sequential.
        /// </summary>
        public bool IsSequental { get { return !Settings.AllowParallel; } }
        public bool IsParallel { get { return Settings.AllowParallel; } }

        #endregion

        #region Diagnostics
        /// <summary>
        /// Writes the log line "(serial) title (uid)"; the overload below appends its text after
        /// the UID.
        /// </summary>
        public void Log(string type, Solrovan.Sys.EVT_LOG_TYPE rec_type = Solrovan.Sys.EVT_LOG_TYPE.DL_OK)
        {
            string message = string.Format("({0}) {1} ({2})", SerialNumber, SourceTaskTitle, this.SourceTaskUID);
            Sys.DebugLog.DoDbgLog("TaskScheduler", type, message, rec_type);
        }

        public void Log(string type, string text, Solrovan.Sys.EVT_LOG_TYPE rec_type = Solrovan.Sys.EVT_LOG_TYPE.DL_OK)
        {
            string message = string.Format("({0}) {1} ({2}) {3}", SerialNumber, SourceTaskTitle, this.SourceTaskUID, text);
            Sys.DebugLog.DoDbgLog("TaskScheduler", type, message, rec_type);
        }


        #endregion

    }
    /// <summary>
    /// Display names come from localized resources, looked up by key.
    /// </summary>
    enum TaskState
    {
        [Solrovan.Helpers.LocalizedDescription("txt_TaskState_Idle", typeof(Properties.Scheduler))]
        Idle,
        [Solrovan.Helpers.LocalizedDescription("txt_TaskState_Queued", typeof(Properties.Scheduler))]
        Queued,
        [Solrovan.Helpers.LocalizedDescription("txt_TaskState_Running", typeof(Properties.Scheduler))]
        Running,
        [Solrovan.Helpers.LocalizedDescription("txt_TaskState_Cancelled", typeof(Properties.Scheduler))]
        Cancelled,
        [Solrovan.Helpers.LocalizedDescription("txt_TaskState_Done", typeof(Properties.Scheduler))]
        Done
    }
    enum QueuePolicy
    {
        [D3API.PropertyGrid.LocalizedDescription("OvertaskAction_Queue", "Scheduler")]
        Queue,
        [D3API.PropertyGrid.LocalizedDescription("OvertaskAction_Reject", "Scheduler")]
        Reject,
    }
    /// <summary>
    /// Condition, set per step, for going on to the next step; DoStep applies it.
    /// </summary>
    enum NextStepCondition
    {
        Any,
        Success,
        Fail,
    }
    /// <summary>
    /// Explicit values start at 1, so default(TimeUnits), which is 0, matches none of them.
    /// </summary>
    public enum TimeUnits
    {
        Seconds = 1,
        Minutes = 2,
        Hours = 3,
    }
}

enum Padez
{
    Nominative,
    Genitive,
    Dative,
    Accusative,
    Instrumental,
    Prepositional,
}
