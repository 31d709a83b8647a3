namespace ImagePane.Plugin.Model
{
    /// <summary>
    /// What is to be done with a picture of the list when the media item is saved.
    /// </summary>
    public enum MediaItemState
    {
        NotChanged,
        Inserted,
        Updated,
        Deleted,
        Faulted
    }
}
