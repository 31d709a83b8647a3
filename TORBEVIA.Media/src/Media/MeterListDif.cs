/*
 * Event arguments naming an audio meter info and whether it was removed; neither is validated.
 */
using System;

namespace TORBEVIA.Media
{
    public class MeterListDif : EventArgs
    {
        public readonly IAudioMeterInfo Info;
        public readonly bool Removed;

        public MeterListDif(IAudioMeterInfo info, bool removed) 
            { this.Info = info; Removed = removed; }
    }
}
