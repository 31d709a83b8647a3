/*
 * Per-object settings: a class id, a sort property and direction, and a send interval that
 * defaults to 10.
 */
namespace StateTree.SaymonSpace.BL.Configs {
  public class SaymonObjectConfig {

    public const int DEFAULT_INTERVAL = 10;

    public string ClassId { get; set; }
    public int SendInterval { get; set; }
    public string SortPropName { get; set; }
    public bool SortDesc { get; set; }

    public SaymonObjectConfig() {
      SendInterval = DEFAULT_INTERVAL;
    }
  }
}
