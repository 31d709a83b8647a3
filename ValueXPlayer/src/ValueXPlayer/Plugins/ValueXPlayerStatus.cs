/*
 * Item states; TryStateChanged sets only UNKNOWN or PLAYING, never FAULT.
 */
namespace ValueXPlayer.Plugins
{
    public enum XPlayerItemState
    {
        UNKNOWN,
        PLAYING,
        FAULT
    }

}
