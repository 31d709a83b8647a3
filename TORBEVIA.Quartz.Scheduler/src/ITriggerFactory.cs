/*
 * Builds a trigger from name, start time, interval, repeat-forever flag and Quartz misfire
 * instruction.
 */
using System;
using TORBEVIA.Core;
using TORBEVIA.Core.Persistent;
using Quartz;

namespace TORBEVIA.Quartz.Scheduler
{
	public interface ITriggerFactory : IDescription, IUnique
	{
		ITrigger CreateOwnTrigger(string name, DateTime start_date_time, TimeSpan repeat_interval,
		                          bool repeat_forever,
		                          int misfire_instruction);
	}
}
