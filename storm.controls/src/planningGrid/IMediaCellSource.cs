/*
 * Internal link from a cell source to its media plan and grid.
 */
namespace storm.controls.planningGrid
{
    interface IMediaCellSource
    {
        IMediaPlanSource MediaPlan { get; }
        PlanningGrid Grid { get; }
    }
}
