using MediaPlanner.ObjectModel.GridCells;
using MediaPlanner.ObjectModel;
namespace MediaPlanner.Forms
{
    /// <summary>
    /// The advertising schedule screen as its grid view and checkers see it.
    /// </summary>
    public interface IAdvertisingScheduleEditor
    {
        MediaPlan GetSelectedMediaPlan();

        Schedule GetCurrentSchedule();

        MediaPlannerControl GetMediaPlannerControl();

        AdvertisingGridView GetAdvertisingGridView();

        /// <summary>The cell of the block grid on the row, or null.</summary>
        SourceGrid.Cells.ICell GetHorizontalCell(int row);

        AdvertisingGridContentChecker GetContentChecker();

        /// <summary>Whether another user holds the lock of the media plan.</summary>
        bool IsObjectLocked(int mediaplanId);
    }
}
