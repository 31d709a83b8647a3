/*
 * Wraps a single ICalculatable item behind a read-only property.
 */
namespace TORBEVIA.Schedule.Types
{
  public interface IRuntimeCalculatable
  {
    ICalculatable CalculatableItem { get; }
  }
}
