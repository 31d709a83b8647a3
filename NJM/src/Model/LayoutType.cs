namespace NJM.Model
{
    /// <summary>
    /// Values of ILayoutInfo.Type: the layouts of the jingle pages are of type 0; any other type is a user-button
    /// layout (098 lists those apart), such as the per-machine layout of the independent user buttons.
    /// </summary>
    public static class LayoutType
    {
        public const int Jukebox = 1;
    }
}
