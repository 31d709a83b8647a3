namespace MediaPlanner.Forms
{
    /// <summary>
    /// An edit screen that tells whether it holds unsaved changes.
    /// </summary>
    public interface IEditForm
    {
    }
}
