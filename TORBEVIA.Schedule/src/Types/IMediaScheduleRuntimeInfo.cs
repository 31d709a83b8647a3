/*
 * Exposes a schedule's runtime calculatable items through one read-only property.
 */
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
  public interface IMediaScheduleRuntimeInfo
  {
    IRuntimeCalculatable CalculatableItems { get; }
  }
}
