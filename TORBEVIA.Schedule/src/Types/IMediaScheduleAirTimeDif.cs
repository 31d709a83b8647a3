/*
 * Exposes a read-only sequence of AirTimeInfoDif entries.
 */
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleAirTimeDif
    {
      IEnumerable<AirTimeInfoDif> AirTimeInfoDifs { get;}
    }
}
