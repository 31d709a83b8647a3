/*
 * Numbers the three operation types explicitly from 1 to 3.
 */
namespace TORBEVIA.Schedule.Types.Interfaces
{
  public enum OperationTypesEnum
  {
    NexusServerSource = 1,
    MusicMasterDbSync = 2,
    MusicMasterReconcile = 3
  }
}
