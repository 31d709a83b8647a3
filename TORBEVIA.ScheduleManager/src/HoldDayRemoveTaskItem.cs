/*
 * Waits a hold period that starts at its creation. On DoTask it raises OnHoldDayRemoveEvent with
 * its day and marks itself done; OnceDo is always true.
 */
using TORBEVIA.Core;
using System;

namespace TORBEVIA.ScheduleManager
{
	public class HoldDayRemoveTaskItem: IMediaTaskItem
	{
		public event HoldDayRemoveEvent OnHoldDayRemoveEvent;

		DateTime holdDay;
		int holdTime;

		DateTime startHoldTime = DateTime.Now;

		public HoldDayRemoveTaskItem(DateTime day, int holdTimeInSeconds = 60)
		{
			IsDo = false;
			holdDay = day;
			holdTime = holdTimeInSeconds;
			TaskId = Guid.NewGuid().ToString();
		}

		public string TaskId
		{
			get; private set;
		}

		public bool CanDo
		{
			// The comparison is strict: with the default of 60, CanDo turns true only after more
			// than 60 seconds on the local clock have passed since construction.
			get {return (DateTime.Now - startHoldTime).TotalSeconds > holdTime; }
		}

		public bool OnceDo
		{
			get { return true; }
		}

		public bool IsDo
		{
			get; private set;
		}

		public void DoTask()
		{
			if (OnHoldDayRemoveEvent != null)
			{
				OnHoldDayRemoveEvent(holdDay);
			}
			IsDo = true;
		}

		internal DateTime HoldDay
		{
			get { return holdDay; }
		}
	}
}
