namespace MediaPlanner.Forms
{
    /// <summary>
    /// An edit screen that tells whether it holds unsaved changes.
    /// </summary>
    public interface IEditForm
    {
        /// <summary>Closes the screen, saving its changes first if asked; false if it stays open.</summary>
        bool Close(bool saveData, bool call_close = true);
    }
}
