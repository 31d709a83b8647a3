using System.Windows.Forms;

namespace storm.controls.planningGrid
{
  /// <summary>
  /// Collections of frequent click handlers.
  /// </summary>
  public static class PlanningGridClickActions
  {
    public static readonly ClickAction AddTrailer = new ClickAction();
  }
}
