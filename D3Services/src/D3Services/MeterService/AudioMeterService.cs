/*
 * Publishes audio meter readings to remote clients through duplex callbacks. Clients subscribe and
 * unsubscribe by meter ID. Per lowercased ID, the service keeps a list of client channels, and it
 * attaches MeterValueHandler to that meter's provider only while the list has entries. Provider
 * events only enqueue a message and signal an event; a long-running task started in the
 * constructor drains the queue and invokes the callbacks. The subscriber dictionary and the
 * per-meter lists are shared by client calls, provider events and that task, so each access sits
 * inside a DbgLock scope on the object it touches.
 */
using System.ComponentModel.Composition;
using TORBEVIA.Media;
using System;
using TORBEVIA.Core;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Collections.Generic;
using TORBEVIA.Diagnostics;
using D3Services.Base.Interfaces;
using D3Services.Services;
using System.ServiceModel;
using TORBEVIA.AudioMeterManager;
using System.Linq;
using D3Services.MeterService;
using System.Threading;

namespace D3Services.MeterService
{
  [Export(typeof(IAudioMeterService))]
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
  public class AudioMeterService : ServiceBase<IAudioMeterCallback>, IAudioMeterService, IServiceBase
  {
    public const string Key = "AudioMeterService";

    #region Const
    private const string _audioMeterServiceProp = "AudioMeterService";
    private const string _subscribeMeterProp = "SubscribeMeter";
    private const string _unsubscribeMeterProp = "UnsubscribeMeter";
    #endregion

    #region Fields
    IDebugLogStream _debugLogStream;
    IAudioMeterManager _manager;
    /// <summary>
    /// Keys are lowercased meter IDs. A key exists only while its list holds at least one channel,
    /// and while it exists MeterValueHandler is attached to that meter's provider.
    /// </summary>
    Dictionary<string, List<ServiceChannel<IAudioMeterCallback>>> _meterSubscribers = new Dictionary<string, List<ServiceChannel<IAudioMeterCallback>>>();
    /// <summary>
    /// MeterValueHandler fills this queue on the provider's thread, and SendingThreadHandler drains
    /// it. The AutoResetEvent wakes the drain loop; several Set calls made before it wakes collapse
    /// into one pass that empties the whole queue.
    /// </summary>
    ConcurrentQueue<AudioMeterMessage> _messagesQueue = new ConcurrentQueue<AudioMeterMessage>();
    Task _sendingThread;
    CancellationTokenSource _cts = new CancellationTokenSource();
    AutoResetEvent _sendingResetEvent = new AutoResetEvent(false);
    #endregion

    #region .ctor
    [ImportingConstructor]
    public AudioMeterService(IAudioMeterManager manager, IDebugLog dbgLog):base(dbgLog)
    {
      if ((_manager = manager) == null)
      {
        throw new ArgumentNullException();
      }
      _debugLogStream = dbgLog.GetStream(_audioMeterServiceProp);

      // LongRunning gives the drain loop its own thread, because the loop blocks on WaitOne for
      // its whole life.
      _sendingThread = new Task(SendingThreadHandler, _cts.Token, TaskCreationOptions.LongRunning);
      _sendingThread.Start();
    }

    private void SendingThreadHandler()
    {
      var cToken = _cts.Token;
      while (!cToken.IsCancellationRequested)
      {
        // This blocks until a meter value arrives or Dispose signals. Cancellation is checked only
        // after waking, which is why Dispose sets the event after cancelling.
        _sendingResetEvent.WaitOne();
        AudioMeterMessage msg;
        while (_messagesQueue.TryDequeue(out msg))
        {
          if (cToken.IsCancellationRequested)
          {
            break;
          }

          List<ServiceChannel<IAudioMeterCallback>> curlist;
          // The dictionary lock is released before any callback runs, so SubscribeMeter and
          // UnsubscribeMeter wait only on the list lock below. A message for a meter with no
          // subscribers is dropped.
          using (DbgLock _meterSubscribers_lock = new DbgLock(_meterSubscribers))
          {
            if (!_meterSubscribers.TryGetValue(msg.MetterID, out curlist))
            {
              continue;
            }
          }

          // The index lives outside the try so the catch knows which channel threw. For example,
          // with three subscribers and the second failing, i is 1, that channel is removed, and
          // the third does not get this message.
          int i = 0;
          using (DbgLock _curlist_lock = new DbgLock(curlist))
          {
            try
            {
              for (; i < curlist.Count; i++)
              {
                curlist[i].Callback.MeterValue(msg.MetterID, msg.AudioMeterValue);
              }
            }
            catch (Exception ex)
            {
              if (i < curlist.Count)
              {
                curlist.RemoveAt(i);
              }
              _debugLogStream.WriteException(ex, _audioMeterServiceProp, "SendingThreadHandler");
            }
          }
        }
      }
    }
    #endregion

    #region IAudioMeterService
    public IEnumerable<IAudioMeterInfo> GetMeters()
    {
      return _manager.Meters;
    }

    public void SubscribeMeter(string meterID)
    {
      if (string.IsNullOrEmpty(meterID))
      {
        throw new ArgumentNullException();
      }

      // Lowercasing makes IDs case-insensitive: "Mic1" and "mic1" share one subscriber list and
      // look up the same provider.
      var meterIDL = meterID.ToLower();
      IAudioMeterProvider manager;
      // An unknown meter is logged and the call returns normally, so the client gets no fault.
      if ((manager = _manager.GetMeter(meterIDL)) == null)
      {
        _debugLogStream.Write(LogLevelEnum.Error, String.Format("IAudioMeterProvider was not found by current ID {0}", meterID), _subscribeMeterProp);
        return;
      }


      List<ServiceChannel<IAudioMeterCallback>> curlist;
      using (DbgLock _meterSubscribers_lock = new DbgLock(_meterSubscribers))
      {
        // Only the first subscriber to a meter creates its list and attaches the handler, so this
        // service attaches to each provider at most once.
        if (!_meterSubscribers.TryGetValue(meterIDL, out curlist))
        {
          curlist = new List<ServiceChannel<IAudioMeterCallback>>();
          _meterSubscribers.Add(meterIDL, curlist);
          manager.MeterValueEvent += MeterValueHandler;
        }
      }
      // This reuses the record the channel manager already holds for the calling connection. A
      // client subscribed to several meters therefore shares one record and one disconnect hook.
      ServiceChannel<IAudioMeterCallback> curChannel = (from o in _channelManager.Channels where (o.Channel == OperationContext.Current.Channel) select o).SingleOrDefault();
      if (curChannel == null)
      {
        curChannel = new ServiceChannel<IAudioMeterCallback>(OperationContext.Current);
        curChannel.OnChannelDisconnected += OnChannelDisconnected;
        _channelManager.AddChannel(curChannel);
      }

      bool exists;
      using (DbgLock _meterSubscribers_innerlock = new DbgLock(curlist))
      {
        // A repeat subscribe from the same channel is not added twice; it only logs an error after
        // the lock is released.
        exists = curlist.Any(o => o == curChannel);
        if (!exists)
        {
          curlist.Add(curChannel);
        }
      }

      if (exists)
      {
        _debugLogStream.Write(LogLevelEnum.Error, String.Format("This channel already subscribed on this meter"), _subscribeMeterProp);
      }
    }


    public void UnsubscribeMeter(string meterID)
    {
      if (string.IsNullOrEmpty(meterID))
      {
        throw new ArgumentNullException();
      }

      var meterIDL = meterID.ToLower();
      List<ServiceChannel<IAudioMeterCallback>> curlist;
      bool exists;
      using (DbgLock _meterSubscribers_lock = new DbgLock(_meterSubscribers))
      {
        exists = _meterSubscribers.TryGetValue(meterIDL, out curlist);
      }
      if (!exists)
      {
        _debugLogStream.Write(LogLevelEnum.Error, String.Format("List<ServiceChannel<IAudioMeterCallback>> was not found by current meterID = {0}", meterID), _unsubscribeMeterProp);
        return;
      }
      ServiceChannel<IAudioMeterCallback> currentToRemove;
      using (DbgLock _curlist_lock = new DbgLock(curlist))
      {
        // The caller is matched by its WCF channel, the same way SubscribeMeter finds it.
        currentToRemove = (from o in curlist where (o.Channel == OperationContext.Current.Channel) select o).SingleOrDefault();
      }
      if (currentToRemove == null)
      {
        _debugLogStream.Write(LogLevelEnum.Error, "ServiceChannel<IAudioMeterCallback> not found meterIDList", _unsubscribeMeterProp);
        return;
      }

      IAudioMeterProvider audiometerprovider;
      if ((audiometerprovider = _manager.GetMeter(meterIDL)) == null)
      {
        _debugLogStream.Write(LogLevelEnum.Error, "IAudioMeterProvider was not found by current ID", _unsubscribeMeterProp);
        return;
      }

      // Both locks are taken, dictionary first. Removing the last channel, detaching the handler
      // and dropping the key then happen as one step with respect to a concurrent SubscribeMeter
      // for the same ID.
      using (DbgLock _meterSubscribers_lock = new DbgLock(_meterSubscribers))
      using (DbgLock _curlist_lock = new DbgLock(curlist))
      {
        curlist.Remove(currentToRemove);
        if (!curlist.Any())
        {
          audiometerprovider.MeterValueEvent -= MeterValueHandler;
          _meterSubscribers.Remove(meterIDL);
        }
      }
    }

    private void MeterValueHandler(object sender, AudioMeterEventArgs ea)
    {
      // The sender's Id becomes the message key. The handler returns at once, so slow clients
      // never hold up the provider.
      var m = (IAudioMeterInfo)sender;
      _messagesQueue.Enqueue(new AudioMeterMessage(m.Id, ea.MeterValue));
      _sendingResetEvent.Set();
    }

    #endregion

    protected override void OnChannelDisconnected(ServiceChannel<IAudioMeterCallback> channel)
    {

      channel.OnChannelDisconnected -= OnChannelDisconnected;
      _channelManager.RemoveChannel(channel);

      // Empty keys are collected and removed after the loop, because a Dictionary cannot be
      // changed while it is being enumerated.
      using (DbgLock _meterSubscribers_lock = new DbgLock(_meterSubscribers))
      {
        List<string> emptylist = new List<string>();
        foreach (var m in _meterSubscribers)
        {
          var curlist = m.Value;
          using (DbgLock _curlist_lock = new DbgLock(curlist))
          {
            if (curlist.Contains(channel))
            {
              curlist.Remove(channel);
              if (!curlist.Any())
              {
                emptylist.Add(m.Key);
              }
            }
          }
        }
        foreach (var k in emptylist)
        {
          _meterSubscribers.Remove(k);
          IAudioMeterProvider provider = _manager.GetMeter(k);
          if (provider != null)
          {
            provider.MeterValueEvent -= MeterValueHandler;
          }
        }
      }
    }
    public override void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }

      // Cancel runs first and Set second, so the drain loop wakes, sees the token and exits. Wait
      // then blocks until the task has finished.
      _cts.Cancel();
      _sendingResetEvent.Set();
      try
      {
        _sendingThread.Wait();
      }
      catch (System.Threading.ThreadInterruptedException ex)
      {
        _debugLogStream.WriteException(ex, "Dispose exception", "Dispose");
      }

      // The token source and event are disposed only after the task has ended, because the loop
      // uses both until then.
      _cts.Dispose();
      _sendingResetEvent.Dispose();

      base.Dispose();

      GC.SuppressFinalize(this);
    }

    ~AudioMeterService()
    {
      if (!_isDisposed)
      {
        this.Dispose();
      }

      _debugLogStream.Write(LogLevelEnum.Warning, "AudioMeterService was not disposed", "Finalize");
    }
  }
}
