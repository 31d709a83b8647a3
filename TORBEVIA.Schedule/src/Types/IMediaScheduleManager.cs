/*
 * Declares a disposable schedule registry that lists schedules, finds one by id, and raises a
 * parameterless event when the list changes.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
	public delegate void SchedulesListChanged();

	public interface IMediaScheduleManager : IDisposable
	{
		event SchedulesListChanged OnSchedulesListChanged;
		List<IMediaSchedule> GetSchedules();
		IMediaSchedule FindScheduleById(string scheduleId);
	}
}
