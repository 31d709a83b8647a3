/*
 * Declares the callback signature that receives an edit operation to check.
 */
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager.Editor
{
  public delegate void CheckEditOperation(IEditOperation editOperation);
}
