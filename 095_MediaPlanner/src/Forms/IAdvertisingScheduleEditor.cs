namespace MediaPlanner.Forms
{
    /// <summary>
    /// The advertising schedule screen as its grid view and checkers see it.
    /// </summary>
    public interface IAdvertisingScheduleEditor
    {
    }
}
