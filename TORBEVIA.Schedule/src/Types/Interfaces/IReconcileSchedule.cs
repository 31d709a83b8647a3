/*
 * Links a station to a schedule with an auto-reconcile switch, copyable from another instance.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface IReconcileSchedule : ICopyFrom<IReconcileSchedule>
  {
    int id { get; set; }
    int StationId { get; set; }
    int ScheduleId { get; set; }
    bool IsAutoReconcileEnabled { get; set; }
  }
}
