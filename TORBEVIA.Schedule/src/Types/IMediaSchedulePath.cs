/*
 * Exposes one read-only Path string for a media schedule.
 */
namespace TORBEVIA.Schedule.Types
{
  public interface IMediaSchedulePath
  {
    string Path { get; }
  }
}
