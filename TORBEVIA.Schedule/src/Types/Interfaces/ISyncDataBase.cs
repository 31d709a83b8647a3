/*
 * Holds per-station auto-sync settings (enable flag, timeout, postfix) with ICopyFrom support.
 */
using NetHelpers;

namespace TORBEVIA.Schedule.Types.Interfaces
{
  public interface ISyncDataBase : ICopyFrom<ISyncDataBase>
  {
    int Id { get; set; }
    int StationId { get; set; }
    bool IsAutoSyncEnabled { get; set; }
    int AutoSyncTimeout { get; set; }
    string PostFix { get; set; }
  }
}
