/*
 * Enumerates comparison outcomes, from Same through missing fields to list-specific differences.
 */
namespace TORBEVIA.Schedule.Types.PropertyLayout
{
  public enum CompareResults
  {
    Same,
    NoFieldA,
    NoFieldB,
    DiffValue,
    ListAndNot,
    ListDiffLength,
    ListDiffValue,
    DoesNotContain
  }
}
