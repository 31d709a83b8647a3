/*
 * Holds one timer's settings and its running state, a count from StartPos toward StopPos that runs
 * up or down and is driven by Start, Step, Stop and Reset, each under a lock on the instance. The
 * Position, StartPos, StopPos and State setters mark a pending change. DoNotify then fires
 * SendToValueServer and SendNotify only when something changed or a transition forces it, and only
 * if ValueName is set. Indicator and GPI inputs reach the timer through ProcessInd and ProcessGpi,
 * which start or stop it when the name or device matches. Settings travel as a semicolon-separated
 * line written by ToString and read by Parse; CopyFrom and Clone copy settings but not Position or
 * State.
 */
using System;
using System.Globalization;
using Solrovan;
using D3API.Generic;
using D3API.Common;

namespace Solrovan.Plugins {

  public class TimerInfo : ISettingItem {
    public SolrovanModuleId ValueServerAddressMID = new SolrovanModuleId();
    public SolrovanModuleId IndAddressMID = new SolrovanModuleId();
    public SolrovanModuleId DuGPIAddressMID = new SolrovanModuleId();
    /// <summary>
    /// Wall-clock moment matching StartPos; Step measures elapsed seconds from it, and Start moves
    /// it back by time already counted.
    /// </summary>
    private DateTime StartTime = DateTime.MinValue;

    #region ISettingItem Members
    private System.String _ValueServerAddress;
    private System.String _IndAddress;
    private System.String _DuGPIAddress;

    public string GetValueServerEventAddress() {
      // With no address set, the fixed name "ValueServer" is returned instead of the module id's
      // event address.
      return String.IsNullOrEmpty(_ValueServerAddress) ? "ValueServer" : ValueServerAddressMID.EventAddress;
    }

    public System.String TimerID { get; set; }
    public System.String ValueName { get; set; }
    public System.String ValueServerAddress {
      get {
        return _ValueServerAddress;
      }
      set {
        if (_ValueServerAddress == value)
          return;
        _ValueServerAddress = value;
        // Each address setter rebuilds its module id only on a real change: an empty or null
        // string gives a default id, anything else one built from the string.
        if (String.IsNullOrEmpty(_ValueServerAddress))
          ValueServerAddressMID = new SolrovanModuleId();
        else
          ValueServerAddressMID = new SolrovanModuleId(_ValueServerAddress);
      }
    } //address to sent message to value server
    public System.String IndAddress {
      get {
        return _IndAddress;
      }
      set {
        if (_IndAddress == value)
          return;
        _IndAddress = value;
        if (String.IsNullOrEmpty(_IndAddress))
          IndAddressMID = new SolrovanModuleId();
        else
          IndAddressMID = new SolrovanModuleId(_IndAddress);
      }
    }
    public System.String DuGPIAddress {
      get {
        return _DuGPIAddress;
      }
      set {
        if (_DuGPIAddress == value)
          return;
        _DuGPIAddress = value;
        if (String.IsNullOrEmpty(_DuGPIAddress))
          DuGPIAddressMID = new SolrovanModuleId();
        else
          DuGPIAddressMID = new SolrovanModuleId(_DuGPIAddress);
      }
    }

    public System.String Description { get; set; }
    public System.Boolean Autoreset { get; set; }

    public System.String IndID { get; set; }

    public System.String DuGPI_COMName { get; set; }
    public System.Int32 DuGPIBitNum { get; set; }
    public System.Boolean DuGPIBitVal { get; set; }

    public System.Boolean StopTimerByPassive { get; set; }

    public static System.DateTime GetCurrentTime() {
      return DateTime.Now;
    }

    private bool Changed = false;
    /// <summary>
    /// Transitions pass force so a notification goes out even with no value change; Changed is
    /// cleared either way, so a later Step notifies only if Position moved.
    /// </summary>
    private void DoNotify(bool force = false) {
      bool changed = Changed || force;
      Changed = false;

      if (changed)
        OnSendNotify();
    }

    public void Start() {
      lock(this) {
        if (State == ETimerState.Running)
          return;

        // Only an empty timer jumps to the start position; a stopped one resumes from where it
        // stopped, so the clock is set back by the time already counted from StartPos.
        if (State == ETimerState.Idle)
          Position = _StartPos;

        State = ETimerState.Running;

        // Math.Abs makes resuming work both ways: a stopped timer from StartPos 10 at Position
        // 12.5 or 7.5 gets StartTime = now - 2.5 s, so the next Step continues from there.
        StartTime = GetCurrentTime() - TimeSpan.FromSeconds(Math.Abs(Position - _StartPos));

        DoNotify(true);

        // When start equals stop there is nothing to count, so the timer stops right after
        // announcing Running.
        if (StopPos == _StartPos)
          Stop();
      }// lock
    }

    /// <summary>
    /// Equal start and stop positions count as a down-timer.
    /// </summary>
    public bool IsUptimer {
      get {
        return StopPos > _StartPos;
      }
    }

    public void Step() {
      lock(this) {
        if (State != ETimerState.Running)
          return;

        // Seconds counted from StartPos, earlier runs included; e.g. 2500 ms gives 2.5, so an up-timer from 10
        // shows 12.5 and a down-timer from 10 shows 7.5.
        float curSec = Convert.ToSingle((GetCurrentTime() - StartTime).TotalMilliseconds) / 1000f;

        float newpos;
        if (IsUptimer) {
          newpos = _StartPos + curSec;
          // Clamping to StopPos keeps a late Step from overshooting, e.g. StopPos 60 and 61.3 s
          // elapsed from 0 gives 60.
          if (newpos > StopPos)
            newpos = StopPos;
        } else {
          newpos = _StartPos - curSec;
          if (newpos < StopPos)
            newpos = StopPos;
        }

        Position = newpos;

        DoNotify();

        // Exact float comparison works because the clamp above assigns StopPos itself.
        if (newpos == StopPos)
          Stop();
      }// lock
    }

    public void Stop() {
      lock(this) {
        if (State != ETimerState.Running)
          return;

        State = ETimerState.Stopped;

        DoNotify(true);

        // With Autoreset the timer returns to Idle at StartPos, so the next Start begins fresh
        // instead of resuming.
        if (Autoreset)
          Reset();
      }// lock
    }

    public void Reset() {
      lock(this) {
        // Unlike Start and Stop, Reset has no state check and always sends a notification, even
        // when already idle.
        State = ETimerState.Idle;
        Position = _StartPos;

        DoNotify(true);
      }// lock
    }

    internal void ProcessInd(string name, bool on) {
      lock(this) {
        if (IndID != name)
          return;
        // An active indicator starts the timer; an inactive one stops it only when
        // StopTimerByPassive is set.
        if (on)
          Start();
        else if (StopTimerByPassive)
          Stop();
      }// lock
    }

    internal void ProcessGpi(string device, long old_val, long new_val) {
      if (new_val == old_val)
        return;

      lock(this) {
        if (DuGPI_COMName != device)
          return;

        // DuGPIBitNum is 1-based: bit number 3 gives shift 2 and tests the bit worth 4.
        int pos = DuGPIBitNum - 1;
        bool or = (old_val >> pos & 1) != 0;
        bool nr = (new_val >> pos & 1) != 0;
        // Reacts only when the watched bit flips; a change in other bits of the value is ignored.
        if (or != nr) {
          if (nr == DuGPIBitVal)
            Start();
          else if (StopTimerByPassive)
            Stop();
        }
      }// lock
    }

    public System.Single Position {
      get {
        return _Position;
      }
      set {
        // Setters only raise the Changed flag; DoNotify decides when to send.
        if (_Position != value)
          Changed = true;
        _Position = value;
      }
    }
    public System.Single StartPos {
      get {
        return _StartPos;
      }
      set {
        if (_StartPos != value)
          Changed = true;
        _StartPos = value;
      }
    }
    public System.Single StopPos {
      get {
        return _StopPos;
      }
      set {
        if (_StopPos != value)
          Changed = true;
        _StopPos = value;
      }
    }
    public ETimerState State {
      get {
        return _State;
      }
      set {
        if (_State != value)
          Changed = true;
        _State = value;
      }
    }

    public System.Boolean FromVid { get; set; }

    public override string ToString() {
      // Field 5 is written empty and Description is quoted; floats use the invariant culture so
      // Parse can read them back on any locale.
      return string.Format(
      "{0};{1};{2};\"{3}\";{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14}",
      TimerID,
      ValueName,
      ValueServerAddress,
      Description,
      Autoreset,
      "",
      StartPos.ToString(CultureInfo.InvariantCulture),
      StopPos.ToString(CultureInfo.InvariantCulture),
      IndAddress,
      IndID,
      DuGPIAddress,
      DuGPI_COMName,
      DuGPIBitNum,
      DuGPIBitVal,
      StopTimerByPassive
      );
    }
    public void Parse(string value) {
      if (String.IsNullOrEmpty(value))
        return;

      try {
        string[] ss = value.Split(';');
        // Padding to 15 fields lets a shorter line load, with missing fields taking the
        // empty-field defaults below.
        if (ss.Length < 15)
          Array.Resize(ref ss, 15);
        TimerID = String.IsNullOrEmpty(ss[0]) ? null : ss[0];
        ValueName = String.IsNullOrEmpty(ss[1]) ? null : ss[1];
        ValueServerAddress = String.IsNullOrEmpty(ss[2]) ? null : ss[2];
        Description = String.IsNullOrEmpty(ss[3]) ? null : ss[3].Replace("\"", "");
        // Field 5 is skipped; empty booleans default to false except StopTimerByPassive, which
        // defaults to true.
        Autoreset = !String.IsNullOrEmpty(ss[4]) && bool.Parse(ss[4]);
        StartPos = String.IsNullOrEmpty(ss[6]) ? 0 : float.Parse(ss[6], CultureInfo.InvariantCulture);
        StopPos = String.IsNullOrEmpty(ss[7]) ? 0 : float.Parse(ss[7], CultureInfo.InvariantCulture);
        IndAddress = String.IsNullOrEmpty(ss[8]) ? null : ss[8];
        IndID = String.IsNullOrEmpty(ss[9]) ? null : ss[9];
        DuGPIAddress = String.IsNullOrEmpty(ss[10]) ? null : ss[10];
        DuGPI_COMName = String.IsNullOrEmpty(ss[11]) ? null : ss[11];
        DuGPIBitNum = String.IsNullOrEmpty(ss[12]) ? 0 : int.Parse(ss[12], CultureInfo.InvariantCulture);
        DuGPIBitVal = !String.IsNullOrEmpty(ss[13]) && bool.Parse(ss[13]);
        StopTimerByPassive = String.IsNullOrEmpty(ss[14]) || bool.Parse(ss[14]);
      } catch {
        // do nothing
      }
    }

    public void CopyFrom(ISettingItem source) {
      lock(this) {
        // The cast throws when source is not a TimerInfo.
        TimerInfo src = (TimerInfo) source;
        TimerID = src.TimerID;
        ValueName = src.ValueName;
        ValueServerAddress = src.ValueServerAddress;
        Description = src.Description;
        Autoreset = src.Autoreset;
        StartPos = src.StartPos;
        StopPos = src.StopPos;
        IndAddress = src.IndAddress;
        IndID = src.IndID;
        DuGPIAddress = src.DuGPIAddress;
        DuGPI_COMName = src.DuGPI_COMName;
        DuGPIBitNum = src.DuGPIBitNum;
        DuGPIBitVal = src.DuGPIBitVal;
        StopTimerByPassive = src.StopTimerByPassive;
      }// lock

      // Runs outside the lock and sends only if StartPos or StopPos actually changed, since the
      // other copied members do not mark Changed.
      DoNotify();
    }

    public ISettingItem Clone() {
      lock(this) {
        // The new instance has no handlers attached, so the copy inside it sends nothing.
        TimerInfo result = new TimerInfo();
        result.CopyFrom(this);
        return result;
      }// lock
    }
    #endregion

    #region Events
    /// <summary>
    /// Plain delegate fields, called in this order by OnSendNotify.
    /// </summary>
    public Action<TimerInfo> SendToValueServer;
    public Action<TimerInfo> SendNotify;

    private ETimerState _State;
    private float _StartPos;
    private float _StopPos;
    private float _Position;
    #endregion

    private void OnSendNotify() {
      // A timer without ValueName never calls either handler.
      if (string.IsNullOrEmpty(ValueName))
        return;

      if (SendToValueServer != null)
        SendToValueServer(this);
    
      if (SendNotify != null)
        SendNotify(this);
    }
  }
}
