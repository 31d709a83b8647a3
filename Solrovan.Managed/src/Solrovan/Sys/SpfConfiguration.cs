/*
 * Pairs a shared-settings container with a copy of the schedule folder list taken at construction,
 * and finds schedules by DbId in that copy.
 */
using System.Collections.Generic;

namespace Solrovan.Sys;

public sealed class SpfConfiguration : ISpfConfiguration
{
	private IValueContainer sharedSettings;

	private readonly List<AirSchedule.IScheduleInfo> schedulesInfo;

	/// <summary>
	/// The schedule folders are the ones the schedule manager has at the time of creation.
	/// </summary>
	public SpfConfiguration(IValueContainer shared_settings)
	{
		sharedSettings = shared_settings;
		schedulesInfo = new List<AirSchedule.IScheduleInfo>(AirSchedule.ScheduleManager.GetScheduleFolders(false));
	}

	public IValueContainer GetSharedSettings()
	{
		IValueContainer value = sharedSettings;
		return value;
	}

	public AirSchedule.IScheduleInfo GetScheduleInfoById(uint id)
	{
		AirSchedule.IScheduleInfo result = null;
		using (List<AirSchedule.IScheduleInfo>.Enumerator enumerator = schedulesInfo.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				result = enumerator.Current;
				// A linear search returns the first entry whose DbId matches, and null when none
				// matches, including when the list is empty.
				if (result.DbId == id)
				{
					return result;
				}
			}
		}
		return null;
	}
}
