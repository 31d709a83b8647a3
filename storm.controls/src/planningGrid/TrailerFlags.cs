/*
 * Font flags for a trailer: Bold and Italic combine, and None is zero.
 */
using System;

namespace storm.controls.planningGrid
{
    [Flags]
    public enum TrailerFlags
    {
        None = 0, Bold = 0x1, Italic = 0x2
    }
}
