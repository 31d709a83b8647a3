/*
 * Event arguments carrying one audio indicator value; a null value throws ArgumentNullException.
 */
using System;

namespace TORBEVIA.Media
{
    public class AudioIndicatorEventArgs : EventArgs
    {
        public readonly IAudioIndicatorValue IndValue;
        public AudioIndicatorEventArgs(IAudioIndicatorValue indValue) { if ((IndValue = indValue) == null) throw new ArgumentNullException(); }
    }

}
