/*
 * A simple Quartz trigger built from plain arguments, with its priority taken from the repeat
 * interval.
 */
using System;
using Quartz;
using Quartz.Impl.Triggers;

namespace TORBEVIA.Quartz.Scheduler
{
	internal sealed class OwnTrigger : SimpleTriggerImpl
	{
		public OwnTrigger (string name, DateTime start_date_time, TimeSpan repeat_interval, bool repeat_forever,
		                   int misfire_instruction)
		{
			Name = name;

			StartTimeUtc = new DateTimeOffset (start_date_time);

			RepeatInterval = repeat_interval;

			// Without repeat_forever, RepeatCount keeps its SimpleTriggerImpl default.
			if (repeat_forever)
				RepeatCount = SimpleTrigger.RepeatIndefinitely;

			MisfireInstruction = misfire_instruction;

			// Whole seconds, e.g. 90.5 s gives priority 90, so longer intervals fire first on
			// equal times.
			Priority = (int) RepeatInterval.TotalSeconds;
		}
	}
}
