using System;

namespace MediaPlanner
{
    /// <summary>
    /// This running planner as mp_running_app knows it: its id, its user and when it last told it
    /// was alive; it tells every UpdateTimeOffset seconds.
    /// </summary>
    public class ActiveMediaplan
    {
        public ActiveMediaplan(string owner, int updateTimeOffset)
        {
            Id = Guid.NewGuid().ToString();
            Owner = owner;
            UpdateTimeOffset = updateTimeOffset;
            ActiveTime = DateTime.Now;
        }

        public string Id { get; private set; }

        public string Owner { get; private set; }

        public DateTime ActiveTime { get; set; }

        public int UpdateTimeOffset { get; private set; }
    }
}
