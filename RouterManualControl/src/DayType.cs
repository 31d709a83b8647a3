/*
 * Weekday bit flags, one bit per day, so days combine; Monday | Wednesday gives 5 and Saturday |
 * Sunday gives 96.
 */
using System;

namespace RouterManualControl
{
    [FlagsAttribute]
    public enum DayType : int
    {
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64
    }
}
