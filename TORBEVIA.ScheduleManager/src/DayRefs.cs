/*
 * Counts references per date. When a date's count reaches zero, the entry is removed and OnDayFree
 * is raised. AddDayRef increments and CheckDayRef decrements, each under the same lock, so the
 * count update, the removal and the event stay together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.ScheduleManager
{
    public class DayRefs: IDisposable
    {
		IDebugLogStream debugLogStream;

		public event DayFree OnDayFree;

		ConcurrentDictionary<DateTime, int> dayRefs = new ConcurrentDictionary<DateTime, int>();

		readonly object syncRoot = new object();

        public DayRefs(IDebugLogStream logStream)
        {
			debugLogStream = logStream;
        }

		/// <summary>
		/// Returns true only when this call created the entry. The count is incremented either way,
		/// so the first add of a day leaves it at 1.
		/// </summary>
		public bool AddDayRef(DateTime day)
		{
			bool result = false;
			lock (syncRoot)
			{
				if (!dayRefs.ContainsKey(day))
				{
					result = dayRefs.TryAdd(day, 0);
				}

				dayRefs[day] = dayRefs[day] + 1;
				WriteDebugLog("AddDayRef", String.Format("Day refs count:{0} for day: {1}", dayRefs[day], day.ToShortDateString()));
			}
			return result;
		}

		public bool ContainsDayRef(DateTime day)
		{
			return dayRefs.ContainsKey(day);
		}

		/// <summary>
		/// Returns true when the day had no entry or this call removed it; for example, a count of
		/// 2 drops to 1 and the call returns false. OnDayFree handlers run while the lock is held.
		/// </summary>
		public bool CheckDayRef(DateTime day)
		{
			bool result = false;
			lock (syncRoot)
			{
				if (!ContainsDayRef(day))
				{
					return true;
				}

				dayRefs[day] = dayRefs[day] - 1;
				WriteDebugLog("CheckDayRef", String.Format("Day refs count:{0} for day: {1}", dayRefs[day], day.ToShortDateString()));
				// At zero or below the entry is removed and OnDayFree fires once; the check and the
				// removal happen under the same lock as the update.
				if (dayRefs[day] <= 0)
				{
					int dummy;
					result = dayRefs.TryRemove(day, out dummy);
					if (result && OnDayFree != null)
					{
						OnDayFree(day);
					}
				}
			}
			return result;
		}

		void WriteDebugLog(string theme, string body)
		{
			if (debugLogStream == null)
			{
				return;
			}

			debugLogStream.Write(LogLevelEnum.Info, body, theme: theme);
		}

		public void Dispose()
		{
			dayRefs.Clear();
		}
	}
}
