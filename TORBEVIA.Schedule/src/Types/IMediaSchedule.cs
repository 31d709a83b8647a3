/*
 * Disposable schedule with an id and a name. It opens an interval for a from–to range, maps an
 * existing interval plus new bounds to an interval, and accepts air-time items and calculated
 * items.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
   public interface IMediaSchedule : IMediaScheduleInfo, IDisposable
   {
      IMediaScheduleInterval OpenScheduleInterval(DateTime from, DateTime to);
      IMediaScheduleInterval ChangeInterval(IMediaScheduleInterval interval, DateTime from, DateTime to);
      void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem);
	  void SetCalculatedItems(RuntimeCalculatable runtimeCalculatable);
   }
}
