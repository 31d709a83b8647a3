/*
 * A settable pair of new and old blocks with an EditOperationInfo, plus a get-only DifState.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IMediaBlockDif
    {
      IMediaBlockBase NewItem { get; set; }
      IMediaBlockBase OldItem { get; set; }
      ScheduleManager.Editor.EditOperationInfo EditOperationInfo { get; set; }
      DifState State {get;}
    }
}
