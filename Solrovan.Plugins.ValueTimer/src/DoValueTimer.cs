using System;
using System.Threading;
using D3API.Common;
using D3API.Common.ValueContainer;
using D3API.Generic;
using Solrovan.Events;
using Solrovan.Sys;

namespace Solrovan.Plugins {
  /// <summary>
  /// The timers of one ValueTimer window on the event bus: it steps the running timers, sends each
  /// change to the timer's value server as SET_VALUE:&lt;ValueName&gt; (State, StartPos, Position,
  /// as the player info source sends a timer), and starts or stops timers on the indicator and GPI
  /// events of their addresses.
  /// </summary>
  internal class DoValueTimer : IEventEndPoint {
    /// <summary>
    /// How often the running timers are stepped, in milliseconds.
    /// </summary>
    const int StepMs = 100;

    readonly string _UniqueID;
    readonly string _LogEventID;
    IEventServerConnection EventSubscription;
    Timer _StepTimer;

    public volatile SettingItemCollection<TimerInfo> Items = new SettingItemCollection<TimerInfo>();

    public DoValueTimer(string uniqueID, string log_event_id) {
      _UniqueID = uniqueID;
      _LogEventID = log_event_id;
      Items.Update += Items_Update;
      DebugLog.Register(_LogEventID, "ValueTimer plugin", true);
      EventSubscription = EventManager.Connect(this, _UniqueID);
    }

    public string EventEndPointName { get { return _UniqueID; } }

    internal void Add(TimerInfo item) {
      if (item == null)
        return;
      Items.Add(item);
    }

    /// <summary>
    /// A new or changed timer publishes through this endpoint and sends its state at once.
    /// </summary>
    void Items_Update(ISettingItem _item) {
      TimerInfo item = (TimerInfo) _item;
      item.SendToValueServer = SendToValueServer;
      SendToValueServer(item);
    }

    public void Start() {
      EventSubscription.Subscribe("DU_IND_ON", null, null);
      EventSubscription.Subscribe("DU_IND_OFF", null, null);
      EventSubscription.Subscribe("DU_GPI", null, null);
      _StepTimer = new Timer(s => {
        foreach (TimerInfo ti in Items.Fixed)
          ti.Step();
      }, null, StepMs, StepMs);
    }

    internal void Shutdown() {
      if (_StepTimer != null)
        _StepTimer.Dispose();
      _StepTimer = null;
      EventSubscription.Disconnect();
      EventSubscription = null;
    }

    void SendToValueServer(TimerInfo item) {
      if (string.IsNullOrEmpty(item.ValueName))
        return;
      IEvent evt = EventManager.CreateFentetorEvent();
      evt.Type = "SET_VALUE:" + item.ValueName;
      evt.Receiver = item.GetValueServerEventAddress();
      evt.Sender = _UniqueID;
      evt.SetValue("State", item.State.ToString());
      evt.SetValue("StartPos", item.StartPos);
      evt.SetValue("Position", item.Position);
      if (!EventManager.FireEvent(evt))
        DebugLog.DoDbgLog(_LogEventID, _UniqueID, "Failed to send event SET_VALUE. Value name \"" + item.ValueName + "\".", EVT_LOG_TYPE.DL_ERROR);
    }

    /// <summary>
    /// An empty address takes the events of every host; otherwise only those of its host.
    /// </summary>
    static bool FromAddress(SolrovanModuleId address, IEvent incoming) {
      return string.IsNullOrEmpty(address.Module) || new EvtAddress(incoming.Sender).Host == address.Host;
    }

    public bool OnAcceptEvent(IEvent evt) {
      return true;
    }

    public IEvent OnEvent(IEvent incoming) {
      TimerInfo[] items = Items.Fixed;
      switch (incoming.Type) {
      case "DU_IND_ON":
      case "DU_IND_OFF":
        string ind_id = (string) incoming.GetValue("IND_ID");
        foreach (TimerInfo ti in items)
          if (FromAddress(ti.IndAddressMID, incoming))
            ti.ProcessInd(ind_id, incoming.Type == "DU_IND_ON");
        break;
      case "DU_GPI":
        string device = (string) incoming.GetValue("DU_COM_NAME");
        long old_val = VCLoader.Load(incoming, "OLD_VAL", 0L);
        long new_val = VCLoader.Load(incoming, "NEW_VAL", 0L);
        foreach (TimerInfo ti in items)
          if (FromAddress(ti.DuGPIAddressMID, incoming))
            ti.ProcessGpi(device, old_val, new_val);
        break;
      }
      return null;
    }
  }
}
