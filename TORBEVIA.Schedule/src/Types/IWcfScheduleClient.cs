using System;
using System.Collections.Generic;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// The client side of the schedule service (113's ScheduleClient) as the client schedule manager (149) uses it:
  /// the service calls, the server's notifications and the connection state.
  /// </summary>
  public interface IWcfScheduleClient : IWcfSchedule, IScheduleClient, IServiceClient, IDisposable
  {
    IEnumerable<MediaScheduleInfo> GetSchedulesInfo();
    MediaScheduleIntervalInfo OpenScheduleInterval(string scheduleId, DateTime from, DateTime to);
    MediaScheduleIntervalInfo ChangeInterval(string intervalId, DateTime from, DateTime to);
    bool CheckInterval(string intervalId);
    void SetMediaScheduleItemAirTime(string scheduleId, MediaScheduleItemAirTime airTimeItem);
  }
}
