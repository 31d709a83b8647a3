/*
 * Lists the five block occupation modes a planning grid can use.
 */
namespace storm.controls.planningGrid
{
  public enum BlockOccupationType
  {
    Trailers,
    OccupiedSeconds,
    FreeSeconds,
    OnlyCurrentSpots,
    MediaPlanSpots
  }
}
