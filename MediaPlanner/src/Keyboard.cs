/*
 * Integer key codes kept as named constants for comparing key presses.
 */
namespace MediaPlanner
{
    class Keyboard
    {
        internal const int UpKey = 0x26;
        internal const int Home = 0x24;
        internal const int End = 0x23;
        internal const int Insert = 0x2d;
        internal const int Delete = 0x2e;
        internal const int Enter = 13;
        internal const int Left = 0x25;
        internal const int Right = 0x27;
        /// <summary>
        /// Up repeats the value of UpKey, so both names match the same key code.
        /// </summary>
        internal const int Up = 0x26;
        internal const int Down = 0x28;
        internal const int PageUp = 0x21;
        internal const int PageDown = 0x22;
    }
}
