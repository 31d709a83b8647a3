/*
 * Settable record tying a string block id and a uint in-block item id to an AirTimeItem.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IAirTimeInfoDif
    {
      string MediaBlockId { get; set; }
      uint ScheduleItemInBlockId { get; set; }
      AirTimeItem AirTime { get; set; }
    }
}
