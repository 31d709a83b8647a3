/*
 * Runs registered tasks on one dedicated thread, which the constructor starts, in passes spaced
 * about 500 ms apart. Callers can add, remove and look up tasks by id or exact type at any time
 * through a ThreadSafeList. Each pass iterates the array that ToArray returns, so tasks added
 * during a pass are first seen in the next pass. A pass runs each task whose CanDo is true and
 * then drops tasks whose OnceDo and IsDo are both true. Dispose cancels the loop, waits for the
 * thread to end and empties the list.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using TORBEVIA.Core;
using D3API.Common.Generic;

#endregion

namespace TORBEVIA.ScheduleManager
{
    public class TaskScheduler : IDisposable
    {
        private readonly ThreadSafeList<IMediaTaskItem> taskItems = new ThreadSafeList<IMediaTaskItem>();
        private CancellationTokenSource operationCts;
        private Thread scheduleThread;

        public TaskScheduler()
        {
            this.operationCts = new CancellationTokenSource();
            // IsBackground is not set, so this is a foreground thread and keeps the process alive
            // until Dispose ends the loop.
            this.scheduleThread = new Thread(this.DoScheduler) { Name = "TaskScheduler Thread" };
            this.scheduleThread.Start();
        }

        public void AddTask(IMediaTaskItem task)
        {
            // Ids are not checked here, so several tasks may share one id.
            this.taskItems.Add(task);
        }

        public void RemoveTask(string id)
        {
            // Removes every task with this id, not only the first one.
            this.taskItems.RemoveAll(delegate(IMediaTaskItem x) { return x.TaskId == id; });
        }

        public IMediaTaskItem FindTask(string id)
        {
            // If ids repeat, this returns only one of the matching tasks.
            return this.taskItems.Find(delegate(IMediaTaskItem x) { return x.TaskId == id; });
        }

        public bool Exists(string id)
        {
            return this.taskItems.Exists(delegate(IMediaTaskItem x) { return x.TaskId == id; });
        }

        public List<IMediaTaskItem> FindTasksByType(Type taskType)
        {
            // Compares exact runtime types, so instances of subclasses of taskType are not
            // returned.
            return this.taskItems.FindAll(delegate(IMediaTaskItem x) { return x.GetType() == taskType; });
        }

        private void DoScheduler()
        {
            int scheduleIntervalMs = 500;
            CancellationToken token = this.operationCts.Token;
            // Cancellation is checked only here, so a running pass and its sleep finish before the
            // loop exits.
            while (!token.IsCancellationRequested)
            {
                Stopwatch passWatch = Stopwatch.StartNew();
                IMediaTaskItem[] items = this.taskItems.ToArray();
                foreach (IMediaTaskItem mediaTaskItem in items)
                {
                    if (mediaTaskItem.CanDo)
                    {
                        // An exception thrown here is logged so the scheduler thread keeps running.
                        try
                        {
                            mediaTaskItem.DoTask();
                        }
                        catch (Exception exception)
                        {
                            // The exception is logged, and the remaining tasks in this pass still
                            // run.
                            MediaScheduleServerManager.DebugStream.WriteException(exception, null, "DoScheduler");
                        }
                    }
                }
                // Runs after the whole pass, so a one-off task is removed once its IsDo is true,
                // whether or not it ran in this pass.
                this.taskItems.RemoveAll(delegate(IMediaTaskItem x) { return x.OnceDo && x.IsDo; });
                TimeSpan timeSpan = passWatch.Elapsed;
                // Sleeps for the rest of the 500 ms interval: a 120 ms pass sleeps 380 ms, and a
                // pass of 500 ms or more starts the next pass at once.
                if (timeSpan.TotalMilliseconds < scheduleIntervalMs)
                {
                    // The cast drops the fractional milliseconds, so 120.7 ms elapsed gives a 380
                    // ms sleep.
                    Thread.Sleep(scheduleIntervalMs - (int)timeSpan.TotalMilliseconds);
                }
            }
        }

        public void Dispose()
        {
            this.operationCts.Cancel();
            try
            {
                // Blocks until the loop notices cancellation, which can take up to one sleep plus
                // one full pass of task work.
                this.scheduleThread.Join();
            }
            catch (ThreadInterruptedException exception)
            {
                // An interrupt while waiting is logged, and disposal continues with the remaining
                // steps.
                MediaScheduleServerManager.DebugStream.WriteException(exception, null, "Dispose");
            }
            this.operationCts.Dispose();
            this.taskItems.Clear();
        }
    }
}
