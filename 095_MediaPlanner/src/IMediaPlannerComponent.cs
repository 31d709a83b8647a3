namespace MediaPlanner
{
    /// <summary>
    /// What the media planner's screens, data accessor and report processors use of the component that hosts them: its data accessor, settings, host callbacks, permissions and logbook.
    /// </summary>
    public interface IMediaPlannerComponent
    {
    }
}
