/*
 * Extension methods that decide whether two job details match field by field, so QuartzManager can
 * tell if a stored job must be replaced. Details must first pass Object.Equals, then agree on
 * flags, description, type and every data map entry.
 */
using System;
using Quartz;

namespace TORBEVIA.Quartz.Scheduler
{
	public static class CompareJobDetail
	{
		public static bool Compare(this IJobDetail first, IJobDetail second)
		{
			if (!Object.Equals(first,second)) return false;

			if (first.Durable != second.Durable) return false;

			if (first.RequestsRecovery != second.RequestsRecovery) return false;

			if (first.Description != second.Description) return false;

			if (first.JobType != second.JobType) return false;

			if (first.PersistJobDataAfterExecution != second.PersistJobDataAfterExecution) return false;

			if (first.ConcurrentExecutionDisallowed != second.ConcurrentExecutionDisallowed) return false;

			if (!Compare (first.JobDataMap, second.JobDataMap)) return false;

			return true;
		}

		public static bool Compare( this JobDataMap first,  JobDataMap second )
		{

			// The same instance matches at once; otherwise the loop below compares the entries.
			if (object.ReferenceEquals(first, second)) return true;
			if (first == null || second == null) return false;
		
			// Equal counts plus every key of first found in second means both maps hold the same
			// key set.
			if (first.Count != second.Count) return false;
			
			foreach(var kvp in first)
			{
				object value;
				
				if (!second.TryGetValue(kvp.Key, out value)) return false;
				
				// A null value in second is a mismatch, even when first also holds null for that
				// key.
				if (value == null) return false;
				
				if (!value.Equals(kvp.Value)) return false;
			}
			
			return true;
		}
	}
}
