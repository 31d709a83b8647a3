/*
 * Runs tasks on a fixed set of dedicated background threads that all share one thread priority.
 * QueueTask adds each task to a shared blocking queue and, on its first call, starts one thread
 * per processor. Each thread then takes tasks from that queue and executes them one after another.
 * Inline execution is refused, so queued tasks run only on these threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Controls.TaskSchedulers
{
    public class PriorityTaskScheduler : TaskScheduler
    {
        /// <summary>
        /// Shared instances for three priority levels; each one starts its own set of threads the
        /// first time a task is queued to it.
        /// </summary>
        public static PriorityTaskScheduler AboveNormal    = new PriorityTaskScheduler(ThreadPriority.AboveNormal);
        public static PriorityTaskScheduler BelowNormal    = new PriorityTaskScheduler(ThreadPriority.BelowNormal);
        public static PriorityTaskScheduler Lowest         = new PriorityTaskScheduler(ThreadPriority.Lowest);

        private BlockingCollection<Task> _tasks = new BlockingCollection<Task>();

        private Thread[] _threads;

        /// <summary>
        /// Guarantees at least one worker thread even if the reported processor count is below one.
        /// </summary>
        private readonly int _maximumConcurrencyLevel = Math.Max(1, Environment.ProcessorCount);

        private ThreadPriority _priority;

        public PriorityTaskScheduler(ThreadPriority priority)
        {
            _priority = priority;
        }

        public override int MaximumConcurrencyLevel
        {
            get { return _maximumConcurrencyLevel; }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _tasks;
        }

        protected override void QueueTask(Task task)
        {
            _tasks.Add(task);
            // Threads are created only when the first task arrives, so a scheduler that is never
            // used holds no threads.
            if (_threads == null)
            {
                _threads = new Thread[_maximumConcurrencyLevel];
                for (int i=0;i<_threads.Length;i++)
                {
                    _threads[i] = new Thread(() =>
                    {
                        // GetConsumingEnumerable blocks while the queue is empty, so worker
                        // threads wait for new tasks instead of exiting.
                        foreach (Task t in _tasks.GetConsumingEnumerable())
                            TryExecuteTask(t);
                    });

                    _threads[i].Name = string.Format("PriorityTaskScheduler: ", i);
                    _threads[i].Priority = _priority;
                    // Background threads do not keep the process alive after foreground threads
                    // finish.
                    _threads[i].IsBackground = true;
                    _threads[i].Start();
                }
            }
        }

        /// <summary>
        /// Returning false keeps tasks off the caller's thread, so they always run at this
        /// scheduler's priority.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }
    }
}
