using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MediaPlanner
{
    /// <summary>
    /// Keeps this planner registered as running and hands on the changes other planners announce:
    /// on every tick it refreshes its row, reads and clears its sync events and raises
    /// OnSyncEventsAppear on the UI thread. AddSyncEvent announces a change to the others.
    /// </summary>
    public class SyncContext : IDisposable
    {
        private const int UpdateTimeOffset = 30;
        private readonly MediaPlannerControl component;
        private readonly ActiveMediaplan activeMediaplan;
        private readonly Timer timer;

        public event Action<List<SyncEvent>> OnSyncEventsAppear;

        public SyncContext(MediaPlannerControl component)
        {
            this.component = component;
            activeMediaplan = new ActiveMediaplan(Environment.MachineName + "\\" + Environment.UserName, UpdateTimeOffset);
            timer = new Timer();
            timer.Interval = UpdateTimeOffset * 1000;
            timer.Tick += delegate { Poll(); };
            timer.Start();
        }

        public void AddSyncEvent(SyncEvent syncEvent)
        {
            component.DataAccessor.GenerateSyncEvent(activeMediaplan, syncEvent);
        }

        /// <summary>
        /// Tells that this planner is alive and takes up the events waiting for it.
        /// </summary>
        public void Poll()
        {
            var accessor = component.DataAccessor;
            if (accessor == null)
                return;
            activeMediaplan.ActiveTime = DateTime.Now;
            accessor.UpdateActiveState(activeMediaplan);
            List<SyncEvent> events = accessor.GetSyncEvents(activeMediaplan);
            if (events.Count == 0)
                return;
            accessor.ResetSyncEventsAppear(activeMediaplan);
            if (OnSyncEventsAppear != null)
                OnSyncEventsAppear(events);
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
            var accessor = component.DataAccessor;
            if (accessor != null)
                accessor.ResetActiveState(activeMediaplan);
        }
    }
}
