/*
 * Records, for one element of a block, nullable planned and actual air times, and must support
 * cloning.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
  public interface IMediaScheduleItemAirTime : ICloneable
  {
    string BlockId { get; set; }

    string ShortBlockId { get; set; }

    uint ElemId { get; set; }

    DateTime? PlanTime { get; set; }

    DateTime? AirTime { get; set; }
  }
}
