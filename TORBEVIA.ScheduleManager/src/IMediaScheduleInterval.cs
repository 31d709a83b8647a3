/*
 * Declares the callback signature that receives a schedule interval being disposed.
 */
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager
{
  public delegate void ScheduleIntervalDispose(IMediaScheduleInterval interval);
}
