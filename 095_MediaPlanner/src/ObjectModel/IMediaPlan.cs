namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A media plan.
    /// </summary>
    public interface IMediaPlan
    {
    }
}
