/*
 * Holds one aired schedule position reported for a station and compares it with a play-history
 * row, so recorded reconcile reports can be checked against PH_PLAY_HISTORY entries.
 */
using System;
using DBApi;

namespace IntegrationAdapter
{
    public class ReconcileItem : IEquatable<PH_PLAY_HISTORY>
    {
        public readonly string StationID;
        public readonly string SchedulePos;

        private readonly DateTime _airTime;
        private readonly TimeSpan _airRuntime;

        public ReconcileItem(string station_id, string schedule_pos, DateTime air_time, TimeSpan air_runtime)
        {
            StationID = station_id;
            SchedulePos = schedule_pos;
            _airTime = air_time;
            _airRuntime = air_runtime;

        }
        #region Implementation of IEquatable<PH_PLAY_HISTORY>
        /// <summary>
        /// A row matches only when it has a ph_id whose text equals SchedulePos, its PlayTime
        /// equals the air time exactly, and PlaySize read as milliseconds equals the runtime; e.g.
        /// a 2.5 s runtime is 25,000,000 ticks and needs PlaySize 2500.
        /// </summary>
        public bool Equals(PH_PLAY_HISTORY other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (!other.ph_id.HasValue) return false;
            return SchedulePos == other.ph_id.ToString() &&
                   _airTime == other.PlayTime &&
                   _airRuntime.Ticks == other.PlaySize * TimeSpan.TicksPerMillisecond;
        }

        #endregion

        public override string ToString()
        {
            return
                string.Format(
                    "StationID: {0}, SchedulePos: {1}, AirTime: {2}, AirRuntime: {3};\r\n",
                    StationID, SchedulePos, _airTime, _airRuntime);
        }
    }
}
