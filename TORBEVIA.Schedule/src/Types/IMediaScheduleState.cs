/*
 * Declares a schedule's check state, with its message and per-day states. Also declares the
 * client-side events raised when the server changes schedule data, air times, calculated items or
 * the state of an edit operation.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
  public delegate void OperationState(EditOperationState operationState);

  public interface IMediaScheduleState
  {
    string ScheduleId { get; }

    CheckState ScheduleState { get; }

    string MessageText { get; }

    List<IMediaScheduleDayState> MediaDayStates { get; }
  }

  /// <summary>
  /// Adds schedule-state and list-change events on top of every event inherited from
  /// IScheduleEvent.
  /// </summary>
  public interface IScheduleClient : IScheduleEvent
  {
    // Данные расписания изменены сервером
    event EventHandler<MediaScheduleState> CheckScheduleState;

    event SchedulesListChanged ScheduleListChanged;
  }

  public interface IScheduleEvent
  {
    // Данные расписания изменены сервером
    event EventHandler<ScheduleChangedEventArgs> ScheduleBlockChanged;
    event EventHandler<MediaScheduleAirTimeDif> ScheduleAirTimeChanged;
    event EventHandler<RuntimeCalculatable> ScheduleRuntimeCalculatableChanged;
    event EventHandler<RuntimeCalculatable> CalculatableItemsChanged;

    event OperationState CheckOperationState;
  }
}
