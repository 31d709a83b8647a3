/*
 * A timed item with a DateTime and an Axis string.
 */
using System;

namespace Solrovan.Sys
{
    public interface ImScheduled
    {
        DateTime Time { get; }
        String Axis { get; }
    }
}
