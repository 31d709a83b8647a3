/*
 * Serves schedule browsing over WCF as one shared instance that may take concurrent calls. Clients
 * open time intervals of a schedule, get interval info back, and later refer to that interval by
 * its id to change its range, read a block, commit an edit or close it. Each open interval is kept
 * in scheduleIntervals and looked up there under a DbgLock on the list, then used under a DbgLock
 * on the interval itself after an IsDisposed check. Events from intervals, from the schedule
 * manager and from edit operations become callback calls, broadcast to every connected client
 * through _channelManager. An interval that reports ScheduleClosed is closed by the service
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using D3Services.Services;

namespace D3Services.ScheduleService
{
  /// <summary>
  /// With Single and Multiple, all clients share this object and its list, and calls may run on
  /// several threads at once. That is why each access to scheduleIntervals, and to each interval,
  /// is wrapped in a DbgLock.
  /// </summary>
  [System.ServiceModel.ServiceBehaviorAttribute(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
  public class ScheduleService : ServiceBase<IWcfScheduleCallback>, IWcfScheduleBrowser
  {
    public const string Key = "ScheduleService";
    /// <summary>
    /// Holds the intervals open for any client. Entries are added in OpenScheduleInterval, removed
    /// by the private CloseScheduleInterval and cleared in Dispose.
    /// </summary>
    private readonly List<IMediaScheduleInterval> scheduleIntervals = new List<IMediaScheduleInterval>();
    private IMediaScheduleManager scheduleManager;
    private IDebugLogStream logStream;

    public ScheduleService(IMediaScheduleManager scheduleManager, IDebugLog dbgLog)
      : base(dbgLog)
    {
      // Only dbgLog is checked. scheduleManager must also be non-null, because the subscription
      // below dereferences it.
      if (dbgLog == null)
      {
        throw new ArgumentNullException();
      }
      this.logStream = dbgLog.GetStream(Key);
      this.scheduleManager = scheduleManager;
      this.scheduleManager.OnSchedulesListChanged += this.OnSchedulesListChanged;
    }

    public IEnumerable<MediaScheduleInfo> GetSchedulesInfo()
    {
      List<IMediaSchedule> mediaSchedules = this.scheduleManager.GetSchedules();
      // Select is lazy, so each MediaScheduleInfo is built when the result is enumerated, for
      // example when WCF serializes the reply, not at this return.
      return mediaSchedules.Select(x => new MediaScheduleInfo(x));
    }

    public MediaScheduleIntervalInfo OpenScheduleInterval(string scheduleId, DateTime from, DateTime to)
    {
      IMediaSchedule schedule = scheduleManager.FindScheduleById(scheduleId);
      if (schedule == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule with id {0}", scheduleId), "OpenScheduleInterval");
        // A missing schedule returns null to the client instead of a fault. The other lookups
        // below follow the same log-and-return pattern.
        return null;
      }
      IMediaScheduleInterval scheduleInterval = schedule.OpenScheduleInterval(from, to);
      // Handlers are attached before the interval goes into the list, so no event is missed once
      // other calls can find it. The private CloseScheduleInterval detaches the same five.
      scheduleInterval.ScheduleBlockChanged += this.ScheduleBlockChanged;
      scheduleInterval.ScheduleStateChanged += this.OnScheduleStateChanged;
      scheduleInterval.ScheduleAirTimeChanged += this.OnScheduleAirTimeChanged;
      scheduleInterval.CalculatedItemsChanged += this.OnCalculatedItemsChangedEvent;
      scheduleInterval.ScheduleRuntimeCalculatableChanged += this.OnScheduleRuntimeCalculatableChanged;
      // Nothing checks for an interval already open over the same range, so each call adds
      // whatever schedule.OpenScheduleInterval returns as another entry.
      using (new DbgLock(scheduleIntervals))
      {
        scheduleIntervals.Add(scheduleInterval);
      }
      return new MediaScheduleIntervalInfo(scheduleInterval);
    }

    public MediaScheduleIntervalInfo ChangeInterval(string intervalId, DateTime from, DateTime to)
    {
      IMediaScheduleInterval scheduleInterval;
      using (new DbgLock(scheduleIntervals))
      {
        // The lookup matches Id only. The list lock is released right after, so another thread may
        // close the interval before the interval lock below is taken.
        scheduleInterval = scheduleIntervals.Find(x => x.Id == intervalId);
      }
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule interval with id {0}", intervalId), "ChangeInterval");
        return null;
      }
      string scheduleId = scheduleInterval.ScheduleId;
      IMediaSchedule schedule = scheduleManager.FindScheduleById(scheduleId);
      if (schedule == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule with id {0}", scheduleId), "ChangeInterval");
        return null;
      }
      MediaScheduleIntervalInfo mediaScheduleIntervalInfo = null;
      using (new DbgLock(scheduleInterval))
      {
        // This is checked again under the interval's own lock, because a concurrent
        // CloseScheduleInterval disposes the interval while holding that lock.
        if (scheduleInterval.IsDisposed)
        {
          logStream.Write(LogLevelEnum.Warning, string.Format("Schedule interval with id {0} was disposed", intervalId), "ChangeInterval");
          return null;
        }
        // Only the interval returned by schedule.ChangeInterval is wrapped in the reply. The entry
        // in scheduleIntervals stays as it is.
        mediaScheduleIntervalInfo = new MediaScheduleIntervalInfo(schedule.ChangeInterval(scheduleInterval, from, to));
      }
      return mediaScheduleIntervalInfo;
    }

    public MediaBlock GetMediaBlock(string intervalId, MediaBlockInfo info)
    {
      IMediaScheduleInterval scheduleInterval;
      using (new DbgLock(scheduleIntervals))
      {
        scheduleInterval = scheduleIntervals.Find(x => x.Id == intervalId);
      }
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule interval with id {0}", intervalId), "GetMediaBlock");
        return null;
      }
      MediaBlock blockTimeInfo = null;
      using (new DbgLock(scheduleInterval))
      {
        if (scheduleInterval.IsDisposed)
        {
          logStream.Write(LogLevelEnum.Warning, string.Format("Schedule interval with id {0} was disposed", intervalId), "GetMediaBlock");
          return null;
        }
        // The match uses info.Id only. The result is null when no block matches, and the explicit
        // cast throws InvalidCastException if the matched block is not a MediaBlock.
        blockTimeInfo = (MediaBlock)scheduleInterval.Blocks.FirstOrDefault(x => x.Id == info.Id);
      }

      return blockTimeInfo;
    }

    public void CloseScheduleInterval(string scheduleIntervalId)
    {
      IMediaScheduleInterval scheduleInterval = null;
      using (new DbgLock(scheduleIntervals))
      {
        scheduleInterval = scheduleIntervals.Find(x => x.Id == scheduleIntervalId);
      }
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule interval with id {0}", scheduleIntervalId), "CloseScheduleInterval");
        return;
      }
      using (new DbgLock(scheduleInterval))
      {
        if (scheduleInterval.IsDisposed)
        {
          logStream.Write(LogLevelEnum.Warning, string.Format("Schedule interval with id {0} was disposed", scheduleIntervalId), "CloseScheduleInterval");
          return;
        }
        this.CloseScheduleInterval(scheduleInterval);
      }
    }

    /// <summary>
    /// Called while the interval's DbgLock is held. Handlers are detached first so nothing more is
    /// broadcast, then the entry is removed so id lookups stop finding it, and only then is the
    /// interval disposed.
    /// </summary>
    private void CloseScheduleInterval(IMediaScheduleInterval scheduleInterval)
    {
      scheduleInterval.ScheduleBlockChanged -= this.ScheduleBlockChanged;
      scheduleInterval.ScheduleStateChanged -= this.OnScheduleStateChanged;
      scheduleInterval.ScheduleAirTimeChanged -= this.OnScheduleAirTimeChanged;
      scheduleInterval.ScheduleRuntimeCalculatableChanged -= this.OnScheduleRuntimeCalculatableChanged;
      scheduleInterval.CalculatedItemsChanged -= this.OnCalculatedItemsChangedEvent;
      using (new DbgLock(scheduleIntervals))
      {
        scheduleIntervals.Remove(scheduleInterval);
      }
      scheduleInterval.Dispose();
    }

    /// <summary>
    /// Reports only whether the id is in the list. A concurrent close can still remove and dispose
    /// the interval right after.
    /// </summary>
    public bool CheckInterval(string intervalId)
    {
      IMediaScheduleInterval scheduleInterval;
      using (new DbgLock(scheduleIntervals))
      {
        scheduleInterval = scheduleIntervals.Find(x => x.Id == intervalId);
      }
      return scheduleInterval != null;
    }

    /// <summary>
    /// Works on the schedule by its id and needs no open interval.
    /// </summary>
    public void SetMediaScheduleItemAirTime(string scheduleId, MediaScheduleItemAirTime airTimeItem)
    {
      IMediaSchedule schedule = scheduleManager.FindScheduleById(scheduleId);
      if (schedule == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule with id {0}", scheduleId), "SetMediaScheduleItemAirTime");
        return;
      }
      schedule.SetMediaScheduleItemAirTime(airTimeItem);
    }

    public void CommitOperation(string intervalId, IEditOperationWcf operation)
    {
      IMediaScheduleInterval scheduleInterval;
      using (new DbgLock(scheduleIntervals))
      {
        scheduleInterval = scheduleIntervals.Find(x => x.Id == intervalId);
      }
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, string.Format("Can`t find schedule interval with id {0}", intervalId), "CommitOperation");
        return;
      }
      using (new DbgLock(scheduleInterval))
      {
        if (scheduleInterval.IsDisposed)
        {
          logStream.Write(LogLevelEnum.Warning, string.Format("Schedule interval with id {0} was disposed", intervalId), "CommitOperation");
          return;
        }
        // The interval must also implement IMediaScheduleIntervalEditor. Otherwise the as-cast
        // gives null and the next line throws.
        IMediaScheduleIntervalEditor editor = scheduleInterval as IMediaScheduleIntervalEditor;
        IEditOperation editOperation = editor.BeginEdit(operation);
        // The state handler is attached before CommitOperation, so state reports raised during the
        // commit reach clients.
        editOperation.OnCheckOperationState += this.OnCheckOperationState;
        IEditOperationCommit commitOp = editOperation as IEditOperationCommit;
        commitOp.CommitOperation();
      }
    }


    private void ScheduleBlockChanged(object sender, ScheduleChangedEventArgs e)
    {
      // The interval handlers below share one pattern: the sender must be the interval, whose Id
      // tags the broadcast. Any other sender is logged and ignored.
      IMediaScheduleInterval scheduleInterval = sender as IMediaScheduleInterval;
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, "Can`t get IMediaScheduleInterval from sender", "OnScheduleChanged");
        return;
      }
      // The event's Dif is copied into a MediaScheduleDif, which the host registers as a known
      // type so it can travel through the callback.
      MediaScheduleDif diffInfo = new MediaScheduleDif();
      diffInfo.ApplyScheduleDifInfo(e.Dif);
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendScheduleIntervalChanged(scheduleInterval.Id, diffInfo);
      });
    }

    private void OnScheduleStateChanged(object sender, MediaScheduleState e)
    {
      IMediaScheduleInterval scheduleInterval = sender as IMediaScheduleInterval;
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, "Can`t get IMediaScheduleInterval from sender", "OnScheduleStateChanged");
        return;
      }
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendScheduleIntervalState(scheduleInterval.Id, e);
      });
      // Clients get the ScheduleClosed state first. The interval is then closed through the public
      // overload, which logs a warning and stops if the interval is already gone or disposed.
      if (e.ScheduleState == CheckState.ScheduleClosed)
      {
        this.CloseScheduleInterval(scheduleInterval.Id);
      }
    }

    private void OnCalculatedItemsChangedEvent(object sender, RuntimeCalculatable e)
    {
      IMediaScheduleInterval scheduleInterval = sender as IMediaScheduleInterval;
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, "Can`t get IMediaScheduleInterval from sender", "OnCalculatedItemsChangedEvent");
        return;
      }
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendCalculatedItems(scheduleInterval.Id, e);
      });
    }

    private void OnScheduleRuntimeCalculatableChanged(object sender, RuntimeCalculatable e)
    {
      IMediaScheduleInterval scheduleInterval = sender as IMediaScheduleInterval;
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, "Can`t get IMediaScheduleInterval from sender", "OnScheduleRuntimeCalculatableChanged");
        return;
      }
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendScheduleRuntimeCalculatableChanged(scheduleInterval.Id, e);
      });
    }

    private void OnScheduleAirTimeChanged(object sender, MediaScheduleAirTimeDif e)
    {
      IMediaScheduleInterval scheduleInterval = sender as IMediaScheduleInterval;
      if (scheduleInterval == null)
      {
        logStream.Write(LogLevelEnum.Warning, "Can`t get IMediaScheduleInterval from sender", "OnScheduleAirTimeChanged");
        return;
      }
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendScheduleAirTimeChanged(scheduleInterval.Id, e);
      });
    }

    private void OnSchedulesListChanged()
    {
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendScheduleListChanged();
      });
    }

    private void OnCheckOperationState(EditOperationState operationState)
    {
      this._channelManager.SendEventToChannels((elem) =>
      {
        elem.Callback.SendEditOperationState(operationState);
      });
    }

    public override void Dispose()
    {
      // _isDisposed comes from the base class; a repeat call returns here only once that flag is
      // set.
      if (_isDisposed)
      {
        return;
      }
      using (new DbgLock(scheduleIntervals))
      {
        foreach (var scheduleInterval in scheduleIntervals)
        {
          // Only the block-changed handler is detached before each interval is disposed. The list
          // is then cleared, and the base class is disposed last.
          scheduleInterval.ScheduleBlockChanged -= this.ScheduleBlockChanged;
          scheduleInterval.Dispose();
        }
        scheduleIntervals.Clear();
      }
      base.Dispose();
    }

  }
}
