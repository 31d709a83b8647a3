/*
 * Builds OwnTrigger instances and compares two triggers for QuartzManager's reschedule decision.
 */
using System;
using TORBEVIA.Diagnostics;
using Quartz;
using Quartz.Impl.Triggers;

namespace TORBEVIA.Quartz.Scheduler
{
	public class TriggerFactory : ITriggerFactory
	{
		public string Title{get;private set;}
		
		public string Description{get;private set;}
		
		public string UID{get;private set;}

		public TriggerFactory()
		{
		}

		public ITrigger CreateOwnTrigger (string name, DateTime start_date_time, TimeSpan repeat_interval, bool repeat_forever,
		                            int misfire_instruction)
		{
			return new OwnTrigger (name, start_date_time, repeat_interval,
			                       repeat_forever, misfire_instruction);
		}

		#region Ext
		
		/// <summary>
		/// Triggers match when description, misfire instruction, priority and repeat interval
		/// agree; start time and repeat count are ignored. Both must be SimpleTriggerImpl instances
		/// for the interval read.
		/// </summary>
		public bool CompareTwoTriggers (ITrigger first, ITrigger second)
		{
			if (!object.Equals (first.Description, second.Description))
				return false;

			if (!object.Equals (first.MisfireInstruction, second.MisfireInstruction))
				return false;

			if (!object.Equals (first.Priority, second.Priority))
				return false;

			TimeSpan first_inter = (first as SimpleTriggerImpl).RepeatInterval;
			
			TimeSpan second_inter = (second as SimpleTriggerImpl).RepeatInterval;

			if (!object.Equals (first_inter, second_inter))
				return false;
			
			return true;
		}
		#endregion
	}
}
