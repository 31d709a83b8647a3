namespace MediaPlanner
{
    /// <summary>The total duration of the spots of one schedule (MediaGridView picks the schedule with the longest).</summary>
    internal class ScheduleDuration<TScheduleId, TDuration>
    {
        public ScheduleDuration(TScheduleId scheduleId, TDuration totalDuration)
        {
            ScheduleId = scheduleId;
            TotalDuration = totalDuration;
        }

        public TScheduleId ScheduleId { get; }

        public TDuration TotalDuration { get; }
    }
}
