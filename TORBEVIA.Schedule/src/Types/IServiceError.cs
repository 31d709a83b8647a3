/*
 * Holds one settable Message string.
 */
namespace TORBEVIA.Schedule.Types
{
  public interface IServiceError
  {
    string Message { get; set; }
  }
}
