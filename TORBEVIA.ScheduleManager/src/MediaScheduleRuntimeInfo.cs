/*
 * Stores the latest RuntimeCalculatable; each update replaces it and then raises
 * OnRuntimeCalculatableChanged with the new value.
 */
using System;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
    public class MediaScheduleRuntimeInfo : IMediaScheduleRuntimeInfo
    {
        public event EventHandler<RuntimeCalculatable> OnRuntimeCalculatableChanged;
        private RuntimeCalculatable runtimeCalculatable;

        public MediaScheduleRuntimeInfo() { }

        /// <summary>
        /// Null until UpdateRuntimeCalculatable is first called.
        /// </summary>
        public IRuntimeCalculatable CalculatableItems { get { return runtimeCalculatable; } }

        public void UpdateRuntimeCalculatable(RuntimeCalculatable calculatable)
        {
            runtimeCalculatable = calculatable;
            if (OnRuntimeCalculatableChanged != null)
                OnRuntimeCalculatableChanged(this, runtimeCalculatable);
        }
    }
}
