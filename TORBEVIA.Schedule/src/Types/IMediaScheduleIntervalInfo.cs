using System;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// A read-only view of one loaded interval. Several intervals can share a ScheduleId, so Id and
  /// ScheduleId are not interchangeable.
  /// </summary>
  public interface IMediaScheduleIntervalInfo
  {
    // ID загруженного интервала
    string Id { get; }

    // ID расписания загруженного интервала
    string ScheduleId { get; }

    // Начало интервала
    DateTime BeginDate { get; }

    // Конец интервала
    DateTime EndDate { get; }

    // Все блоки этого интервала
    IEnumerable<IMediaBlock> Blocks { get; }  
  }
}
