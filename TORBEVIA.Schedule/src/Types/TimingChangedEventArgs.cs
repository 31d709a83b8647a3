/*
 * Event arguments that carry a Timing, named as a difference, to the handlers of a timing change.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
    public class TimingChangedEventArgs : EventArgs
    {
        public Timing Dif;

        public TimingChangedEventArgs(Timing timing_dif)
        {
            Dif = timing_dif;
        }
    }
}
