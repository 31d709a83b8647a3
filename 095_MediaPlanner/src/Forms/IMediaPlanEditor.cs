namespace MediaPlanner.Forms
{
    /// <summary>
    /// The media plan screen as its grid view, reports and helpers see it.
    /// </summary>
    public interface IMediaPlanEditor
    {
    }
}
