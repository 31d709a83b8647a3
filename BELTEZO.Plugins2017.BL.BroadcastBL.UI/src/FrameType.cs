namespace BELTEZO.Plugins2017.BL.BroadcastBL.UI.Views.CustomControls.Support
{
    /// <summary>
    /// Defines frame type by its purpose and behavior. 
    /// </summary>
    public enum FrameType
    {
        /// <summary>
        /// Collapsed frame or below top level frame or collapsed frame at the bottom
        /// </summary>
        Collapsed = 0,
        /// <summary>
        /// Special frame between two others in extended frame pattern usually no movement rules are applied (except parent contstraints)
        /// and its size is calculated by paretn size according to remaining space.
        /// </summary>
        Common = 1,
        /// <summary>
        /// Frame which is the top ifhe extended layout pattern, all movements and size change is uniform between this and below frames.
        /// </summary>
        UniformResizeOnly = 2,
        /// <summary>
        /// frame type where resize is not possible, but move is uniform with above frame
        /// </summary>
        MoveOnly = 3,
        /// <summary>
        ///  Standard frame type which is most common in Schedular UI. All behaviors
        /// inside extended layout pattern are fully supported.
        /// </summary>
        MoveUpDown = 4
    }
}
