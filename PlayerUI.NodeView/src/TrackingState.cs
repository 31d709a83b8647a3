/*
 * Names three states, Nothing, Tracking and Scrolling, with Nothing as the default.
 */
namespace PlayerUI.NodeView
{
    internal enum TrackingState
    {
        Nothing,
        Tracking,
        Scrolling
    }

}
