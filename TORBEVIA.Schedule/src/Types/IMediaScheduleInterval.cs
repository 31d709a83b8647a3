/*
 * Disposable schedule interval with a link back to its IMediaSchedule, two Intersect overloads and
 * an IsDisposed flag. It raises events for block, air-time, calculated-item and state changes.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
   public interface IMediaScheduleInterval : IMediaScheduleIntervalInfo, IDisposable
   {
      event EventHandler<ScheduleChangedEventArgs> ScheduleBlockChanged;
      event EventHandler<MediaScheduleAirTimeDif> ScheduleAirTimeChanged;
	  /// <summary>
	  /// This event and the next share the RuntimeCalculatable argument type.
	  /// </summary>
	  event EventHandler<RuntimeCalculatable> CalculatedItemsChanged;
	  event EventHandler<RuntimeCalculatable> ScheduleRuntimeCalculatableChanged;
      event EventHandler<MediaScheduleState> ScheduleStateChanged;
	  IMediaSchedule Schedule { get; }

      Boolean Intersect(DateTime date);
      Boolean Intersect(IMediaScheduleInterval interval);

      bool IsDisposed { get; }
   }
}
