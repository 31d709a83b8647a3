/*
 * Scheduler wrapper contract: schedule or replace an action's job under a trigger key, start or
 * pause scheduling, and find, unschedule or delete jobs by trigger name.
 */
using System;

namespace TORBEVIA.Quartz.Scheduler
{
	public interface IQuartzManager : IDisposable
	{
		bool IsSchedulerStarted{get;}

		/// <summary>
		/// The default start_date_time means start 30 seconds after the call.
		/// </summary>
		void AddJobToExecution (IAction action, string key_trigger,
		                        TimeSpan interval, DateTime start_date_time = default (DateTime),
		                        bool repeated = true);

		void ScheduledAndExecuteJob (IAction action, string key_trigger,
		                             TimeSpan interval, bool repeated = true);
		
		void StartSchedulerWork ();

		void PauseAllJobs ();

		bool JobExists (string trigger_key);

		void UnscheduleJob (string trigger_key);

		void DeleteJob (string trigger_key);

	}
}
