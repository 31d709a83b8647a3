/*
 * Read-only change set holding block diffs and air-time diffs as two sequences.
 */
using System.Collections.Generic;
using PlayerContract;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleDif
    {
      IEnumerable<MediaBlockDifImpl> ChangedBlocks { get; }
      IEnumerable<AirTimeInfoDif> AirTimeInfoDifs { get; }
    }
}
