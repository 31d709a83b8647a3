/*
 * Read-only string id and name of a schedule.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleInfo
    {
      string Id { get; }
      string Name { get; }
    }
}
