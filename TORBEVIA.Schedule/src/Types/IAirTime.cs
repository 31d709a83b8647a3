/*
 * Cloneable, read-only timing: an air time as DateTime, plus a duration and a fade-out as
 * MediaTime.
 */
using System;
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
   public interface IAirTime : ICloneable
   {
      DateTime AirTime { get; }
      MediaTime Duration { get; }
      MediaTime FadeOut { get; }
   }

}
