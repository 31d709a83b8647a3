namespace TORBEVIA.Media
{
    /// <summary> A tick of a sync source, with the media time it stands for. </summary>
    public delegate void SyncEvent(MediaTime time);
}
