/*
 * Declares two outbound channels for a schedule interval: one sends block, air-time, calculated
 * and realtime events, and the other sends only schedule state.
 */
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
	public interface IMediaScheduleIntervalChange
	{
		void SendBlockChangedEvent(ScheduleChangedEventArgs changeEvent);

		void SendAirTimeChangedEvent(MediaScheduleAirTimeDif changeEvent);

		void SendCalculatedItems(RuntimeCalculatable calculatableEvent);

		void SendRealtimeChangedEvent(RuntimeCalculatable realtimeEvent);
	}

	public interface IMediaScheduleIntervalStateChange
	{
		void SendScheduleStateChangeEvent(MediaScheduleState stateEvent);
	}
}
