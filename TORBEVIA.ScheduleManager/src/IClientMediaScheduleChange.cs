/*
 * Declares the client-side receiver of schedule updates; every call except SetOperationState and
 * CheckIntervalsIsAvailable names the schedule interval id it concerns.
 */
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
	public interface IClientMediaScheduleChange
	{
		void SetChanges(string scheduleIntervalId, ScheduleChangedEventArgs e);

		void SetOperationState(EditOperationState operationSate);

		void SetScheduleStateChanged(string scheduleIntervalId, MediaScheduleState state);

		void SetCalculatedItems(string scheduleIntervalId, RuntimeCalculatable rc);

		void SetMediaScheduleItemAirTime(string scheduleIntervalId, MediaScheduleAirTimeDif eventArgs);

		void CheckIntervalsIsAvailable();
	}
}
