/*
 * Raises OnCheckChanges each time DoTask runs and records when that happened. The task never
 * counts as single-run, and IsDo stays true after the first run.
 */
using System;

namespace TORBEVIA.ScheduleManager
{
    public class CatalogCheckerTask : IMediaTaskItem
    {
        public CatalogCheckerTask()
        {
            IsDo = false;
            TaskId = Guid.NewGuid().ToString();
        }
        public string TaskId { get; private set; }

        DateTime lastExecTime = DateTime.Now;
        /// <summary>
        /// lastExecTime starts at construction, so the task first becomes ready once more than 500
        /// ms have passed since construction.
        /// </summary>
        public bool CanDo => (DateTime.Now - lastExecTime).TotalMilliseconds > 500;

        public bool OnceDo => false;

        public bool IsDo { get; private set; }

        public event CheckChanges OnCheckChanges;

        public void DoTask()
        { 
            OnCheckChanges?.Invoke();
            lastExecTime = DateTime.Now;
            IsDo = true;
        }
    }
}
