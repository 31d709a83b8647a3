/*
 * Runs actions on a dedicated worker thread that sleeps until one of its wait handles fires.
 * TaskThread owns the thread and a list of event/action pairs. On each wakeup it runs the action
 * whose AutoResetEvent was set; on its stop event it calls ExitAction and quits, and when
 * WaitTimeout elapses it calls IdleAction. ActionQueue builds on it: QueueTask appends a
 * TaskInProgress to a locked queue and sets the one event the queue registered, and DoTask,
 * running on the worker thread, drains the queue and hands each task to the executor delegate in
 * arrival order. Stop signals the thread and cancels the running task if the thread does not exit
 * in time.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Scheduler
{
    using Sys = Solrovan.Sys;

    // Задача и все что есть в ней относящееся:
    // Каждая задача может выполняться в своем потоке


    class TaskThread
    {
        string _Name;
        Thread ThreadObj;
        /// <summary>
        /// Always placed at index 0 of the wait array, so when it and an action event are both set,
        /// WaitAny reports it first and stopping wins. It is never reset here, so IsStopSignaled
        /// reports it as set from then on.
        /// </summary>
        ManualResetEvent _StopEvent = new ManualResetEvent(/*Начальное состояние*/false);
        public ManualResetEvent StopEvent { get { return _StopEvent; } }
        /// <summary>
        /// Milliseconds passed to WaitAny; with Infinite, IdleAction is never called. A new value
        /// takes effect on the next loop pass, since ThreadAction copies it under the same lock.
        /// </summary>
        int _WaitTimeout = Timeout.Infinite;
        public int WaitTimeout {
            get { return _WaitTimeout;  }
            set { 
                lock(TaskEvents)
                    _WaitTimeout = value;
            }
        }

        /// <summary>
        /// Pairs a wait handle with the action ThreadAction runs when WaitAny returns that handle's
        /// index.
        /// </summary>
        class EvtAct
        {
            public WaitHandle Evt;
            public Action Act;

            public EvtAct(WaitHandle wh, System.Action act) { Evt = wh; this.Act = act; }
        }
        /// <summary>
        /// Registration order fixes the handle index: entry k is handle k+1 in the wait array. The
        /// list is also the lock object for WaitTimeout, ExitAction and IdleAction.
        /// </summary>
        List<EvtAct> TaskEvents = new List<EvtAct>();
        Action _ExitAction;
        public Action ExitAction { 
            get { return _ExitAction;  } 
            set { 
                lock(TaskEvents)
                    _ExitAction = value; 
            } 
        }

        Action _IdleAction;
        public Action IdleAction
        {
            get { return _IdleAction; }
            set { 
                lock(TaskEvents)
                    _IdleAction = value; 
            }
        }

        public string Name { get { return _Name; } }
        public TaskThread(string name)
        {
            Sys.DebugLog.Register("Task thread", "Task thread", true);
            _Name = name;
            ThreadObj = new Thread(ThreadBody);
            // Copies the creating thread's cultures so formatting and resource lookups inside the
            // actions match the caller's.
            ThreadObj.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            ThreadObj.CurrentCulture = Thread.CurrentThread.CurrentCulture;
        }
        public void Start()
        {
            // Calling Start while the thread runs is ignored.
            if (!ThreadObj.IsAlive)
                ThreadObj.Start();
        }

        /// <summary>
        /// The caller sets the returned event to have the action run once on the worker thread;
        /// because it is auto-reset, several Sets before the thread wakes give a single run.
        /// Registration may happen after Start, since the handle array is rebuilt on every pass.
        /// WaitAny accepts at most 64 handles, so at most 63 actions fit alongside the stop event.
        /// </summary>
        public AutoResetEvent AddEventAction(Action action)
        {
            AutoResetEvent wh;
            lock (TaskEvents)
            {
                wh = new AutoResetEvent(false);
                TaskEvents.Add(new EvtAct(wh, action));
            }
            return wh;
        }

        private void ThreadBody()
        {
            Sys.DebugLog.DoDbgLog("Task thread", "Managed thread started", string.Format("ID={0}", Thread.CurrentThread.ManagedThreadId), Sys.EVT_LOG_TYPE.DL_OK);
            ThreadAction();
            Sys.DebugLog.DoDbgLog("Task thread", "Managed thread ended", string.Format("ID={0}", Thread.CurrentThread.ManagedThreadId), Sys.EVT_LOG_TYPE.DL_OK);
        }
        private void ThreadAction()
        {
            while (true)
            {
                WaitHandle[] handles = null;
                int timeout = 0;
                lock (TaskEvents)
                {
                    // Rebuilt on each pass under the lock, so registrations made meanwhile are
                    // waited on from the next wakeup.
                    handles = new WaitHandle[TaskEvents.Count + 1];
                    handles[0] = StopEvent;
                    int i = 1;
                    foreach (var e in TaskEvents)
                        handles.SetValue(e.Evt, i++);
                    timeout = _WaitTimeout;
                }

                // Returns the lowest index among the signalled handles, or WaitHandle.WaitTimeout
                // after timeout milliseconds.
                int wakeup_event_index = WaitHandle.WaitAny(handles, timeout);
                if (wakeup_event_index == 0) // StopEvent
                {
                    if (_ExitAction != null) _ExitAction();
                    break;
                }
                else if (wakeup_event_index == WaitHandle.WaitTimeout)
                {
                    if (_IdleAction != null) _IdleAction();
                    continue;
                }
                // Index i maps back to TaskEvents[i-1]. An exception is logged and the loop keeps
                // waiting, so one failing action does not end the thread.
                try { TaskEvents[wakeup_event_index - 1].Act(); }
                catch (Exception ex) { Sys.DebugLog.DoDbgLog("Task thread", "Managed thread action exception", string.Format("ID={0}, Action{1}, Exception:{2}", Thread.CurrentThread.ManagedThreadId, TaskEvents[wakeup_event_index - 1].Act.GetType().ToString(), ex.ToString()), Sys.EVT_LOG_TYPE.DL_OK); }
            }
        }
        /// <summary>
        /// Returns true at once when the thread is not running, including before Start. Otherwise
        /// it sets the stop event and waits up to wait. The thread sees the event only between
        /// actions, so a long action makes Join time out; the failure is then asserted and false is
        /// returned.
        /// </summary>
        public bool TryStop(TimeSpan wait)
        {
            if (!ThreadObj.IsAlive) return true;
            StopEvent.Set();
            if (!this.ThreadObj.Join(wait))
            {
                Solrovan.FentetorException.AssertAndLog(string.Format("Can't stop thread {0}. Long wait.", ThreadObj.ManagedThreadId), null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// A zero-timeout WaitOne polls the manual-reset event without blocking; ActionQueue uses
        /// it to abandon a drained batch.
        /// </summary>
        public bool IsStopSignaled { get { return StopEvent.WaitOne(0); } }
    }

    // Задачи бывают последрвательно выполняющиеся и параллельно выполняющиеся
    // Последовательно выполняющиеся задачи попадают в очередь для выполнения в потоке
    class ActionQueue
    {
        TaskThread WorkerThread = null;

        /// <summary>
        /// The worker thread starts at once. DoTask is registered before Start, so the queue's
        /// event is handle 1 from the very first wait.
        /// </summary>
        public ActionQueue(string thread_name, Action<TaskInProgress, string> task_executor)
        {

            WorkerThread = new TaskThread(thread_name);
            this.TaskExecutor = task_executor;
            this.SignalHandle = this.WorkerThread.AddEventAction(DoTask);
            WorkerThread.Start();
        }
        public string Name { get { return WorkerThread.Name; } }

        /// <summary>
        /// Auto-reset, so a burst of QueueTask calls may produce a single DoTask run; that is why
        /// DoTask takes everything queued.
        /// </summary>
        AutoResetEvent SignalHandle;
        // Для простоты отладки - все задачи уже и выполняются единой очереди потока, 
        Queue<TaskInProgress> Chain = new Queue<TaskInProgress>();
        public void QueueTask(TaskInProgress act)
        {
            lock (Chain)
            {
                Chain.Enqueue(act);
                // A wakeup that finds the queue already emptied by the previous run returns early
                // in DoTask.
                SignalHandle.Set();
            }
        }
        /// <summary>
        /// First waits 5 s for the thread to exit by itself. If it is still running, cancels the
        /// current task so the executor can return, then waits another 5 s. _currentTask is read
        /// once into a local because the worker thread clears it in its finally.
        /// </summary>
        public void Stop()
        {
            if (!WorkerThread.TryStop(TimeSpan.FromSeconds(5)))
            {
                var task = this._currentTask;
                if (task != null)
                    task.Cancel();
            }
            WorkerThread.TryStop(TimeSpan.FromSeconds(5));
        }

        Action<TaskInProgress, string> TaskExecutor;
        TaskInProgress _currentTask = null;
        /// <summary>
        /// Runs on the worker thread. It copies and clears the queue under the lock, then executes
        /// outside it, so QueueTask never blocks behind a running task.
        /// </summary>
        private void DoTask()
        {
            var chain = new List<TaskInProgress>();
            lock (Chain)
            {
                if (Chain.Count == 0) return;
                chain.InsertRange(0, Chain);
                Chain.Clear();
            }

            foreach(var task in chain)
            {
                // Checked before each task; once stop is signalled, the tasks left in this batch
                // are neither run nor requeued.
                if (WorkerThread.IsStopSignaled) break;
                _currentTask = task;
                // Executor exceptions are logged and the next task still runs; finally clears
                // _currentTask so Stop does not cancel a finished task.
                try { TaskExecutor(task, this.Name); }
                catch (Exception ex) { Sys.DebugLog.DoDbgLog("Task thread", "Queued task exception", string.Format("Queue={0}, Exception:{1}", this.Name, ex.ToString()), Sys.EVT_LOG_TYPE.DL_ERROR); }
                finally { _currentTask = null; }
            }
        }
    }
}
