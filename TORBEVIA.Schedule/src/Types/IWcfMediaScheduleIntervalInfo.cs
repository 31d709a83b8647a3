using System;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// The settable, wire-facing form of an interval. Its blocks are MediaBlockInfo summaries, so
  /// full blocks are fetched one by one with GetMediaBlock.
  /// </summary>
  public interface IWcfMediaScheduleIntervalInfo
  {
    // Id интервала расписания (не id расписания, а конкретного загруженного интервала)
    string Id { get; set; }

    // Id расписания, по которому сформирован интервал
    string ScheduleId { get; set; }

    DateTime BeginDate { get; set; }

    DateTime EndDate { get; set; }

    IEnumerable<MediaBlockInfo> BlockInfo { get; set; }
  }
}
