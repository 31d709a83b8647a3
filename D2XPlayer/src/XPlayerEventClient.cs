/*
 * Talks to a remote player over the event bus. Connect subscribes to the player's NOTIFY events,
 * starts a ping timer and asks for PROGRESS and PARAMS notifications, and the timer repeats that
 * request every PingPeriod. OnPlayerNotify parses incoming NOTIFY and GET_INFO_REP events into a
 * thread-safe chain of elements and a PlayerStatus, and raises chain, progress, status and
 * connection events for the changes. The connection becomes Connected once a PARAMS node arrives.
 * It drops to Disconnected, clearing the chain, when nothing arrives for PingDisconnectionTimeout.
 * Commands are sent by copying an anonymous object's properties into event values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;

using Solrovan;
using Solrovan.Events;
using D3;
using TORBEVIA.Media;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using D3API.Common.ValueContainer;
using D3API.Common.Generic;
using IValueContainer = Solrovan.IValueContainer;

namespace D2XPlayer
{
    class XPlayerEventClient : IDisposable, IEventEndPoint, IPlayerCmd
    {
        /// <summary>
        /// One entry of the player's chain as last reported. IsPlaying treats any non-zero position
        /// as playing and zero as waiting.
        /// </summary>
        public class XPlayerElem
        {
            public string Name { get; set; }
            public uint IdInBlock { get; set; }
            public string BlockId { get; set; }
            public uint Duration { get; set; }
            public uint Pos { get; set; }
            public bool IsPlaying { get { return Pos != 0; } }
        }
        /// <summary>
        /// Shared by all instances, so each client gets its own sender and endpoint name:
        /// D2XPlayer_0, then D2XPlayer_1, and so on.
        /// </summary>
        private static int ModuleNameCount = 0;

        /// <summary>
        /// Event types and value keys of the player protocol. Incoming elements are read as ELEM_0,
        /// ELEM_1 and so on, up to the ELEMS count.
        /// </summary>
        const string sASK_NOTIFY = "ASK_NOTIFY";
        const string sNOTIFY_NAME = "NOTIFY_NAME";
        const string sNOTIFY_MS = "NOTIFY_MS";
        const string sNOTIFY = "NOTIFY";
        const string sPROGRESS = "PROGRESS";
        const string sPARAMS = "PARAMS";
        const string sELEMS = "ELEMS";
        const string sNAME = "NAME";
        const string sID = "ID";
        const string sBLK_FILE_NAME = "BLK_FILE_NAME";
        const string sPOS_S10 = "POS_S10";
        const string sSIZE_S10 = "SIZE_S10";
        const string sPLAYING = "PLAYING";
        const string sMODE = "MODE";
        const string sSTART_NEXT = "START_NEXT";
        const string sSTOP = "STOP";
        const string sFADE_STOP = "FADE_STOP";
        const string sSET_MODE = "SET_MODE";
        const string sGET_NOTIFY = "GET_NOTIFY";
        const string sGET_INFO = "GET_INFO";
        const string sGET_INFO_REP = "GET_INFO_REP";

        IEventManager EvtManager;
        IEventServerConnection EvtManagerConnection;

        /// <summary>
        /// Monotonic millisecond clock behind both the disconnection timeout and the progress
        /// throttle.
        /// </summary>
        Stopwatch StopWatch = Stopwatch.StartNew();
        /// <summary>
        /// A progress-only change is raised at most once per this many milliseconds; chain changes
        /// bypass the limit.
        /// </summary>
        public int ProgressTimeout = 2000;
        long LastProgressSend = 0;

        public EvtAddress PlayerEvtAddress = new EvtAddress("");

        public static int PingPeriod = 5000;
        /// <summary>
        /// Evaluated once during static initialisation, giving 10000. Assigning PingPeriod later
        /// does not change this value.
        /// </summary>
        public static int PingDisconnectionTimeout = PingPeriod * 2;

        public enum PlayerConnectionStates { Disconnected, Connected };
        PlayerConnectionStates _ConnectionState;
        public PlayerConnectionStates ConnectionState
        {
            // Reads the state under locker, since the timer thread and the event thread both write
            // it.
            get { PlayerConnectionStates v; using (DbgLock l = new DbgLock(locker)) { v = _ConnectionState; } return v; }
            // Setting the current value again does nothing and raises no event. Moving to
            // Disconnected empties the chain, so listeners never see stale entries. Events fire
            // only after the lock is released: the connection change first, then the chain change.
            protected set
            {
                bool notify_chain_changed = false;
                PlayerConnectionStates prev;
                using (DbgLock l = new DbgLock(locker))
                {
                    prev = _ConnectionState;
                    if (prev == value) return;
                    _ConnectionState = value;
                    if (_ConnectionState == PlayerConnectionStates.Disconnected)
                    {
                        _PlayerChain.Clear();
                        notify_chain_changed = true;
                    }
                }
                if (prev != value)
                {
                    NotifyConnectionStateChanged();
                    if (notify_chain_changed)
                    {
                        NotifyChainChanged();
                    }
                }
            }
        }

        PlayerStatus _PlayerStatus = new PlayerStatus();
        public PlayerStatus Status { get { return _PlayerStatus; } }

        ThreadSafeList<XPlayerElem> _PlayerChain = new ThreadSafeList<XPlayerElem>();
        /// <summary>
        /// Exposes the live list itself, not a copy. Callers enumerating it race with
        /// OnPlayerNotify unless they lock its SyncObject.
        /// </summary>
        public IList<XPlayerElem> PlayerChain { get { return _PlayerChain; } }


        string OwnEvtModuleName;
        Timer PingTimer;
        object locker = new object();

        long LastEventReceiveTime = 0;

        /// <summary>
        /// With no format string, only the subject is logged, with an empty message.
        /// </summary>
        void Log(LogLevelEnum level, string sbj, string fmt = null, params object[] args)
        {
            if (DebugStream == null) return;
            DebugStream.Write(level, fmt == null ? "" : string.Format(fmt, args), sbj);
        }

        IDebugLogStream DebugStream;


        public event EventHandler OnConnectionStateChanged;
        public event EventHandler OnChainChanged;
        public event EventHandler OnStatusChanged;
        public event EventHandler OnProgressChanged;

        /// <summary>
        /// Only sets up naming and dependencies. Nothing is sent or received until Connect is
        /// called.
        /// </summary>
        public XPlayerEventClient(IEventManager manager, IDebugLogStream dbg)
        {
            string NamePrefix = "D2XPlayer_";
            OwnEvtModuleName = NamePrefix + (ModuleNameCount++).ToString();
            EvtManager = manager;
            DebugStream = dbg;
        }
        /// <summary>
        /// Disconnects first, so a repeated call never leaves two timers or two connections alive.
        /// The notification request is sent at once rather than after the first ping. The state
        /// stays Disconnected until a PARAMS node arrives.
        /// </summary>
        public void Connect(EvtAddress player)
        {
            Disconnect();
            using (DbgLock l = new DbgLock(locker))
            {
                PlayerEvtAddress = player;
                PingTimer = new Timer(PingPeriod);
                PingTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                PingTimer.Start();
            }
            EvtManagerConnection = EvtManager.Connect(this, "XPlayer");
            // A local player is addressed by module alone, a remote one by module and host.
            if (player.IsLocal)
                EvtManagerConnection.Subscribe(sNOTIFY, sNOTIFY, player.Module);
            else
                EvtManagerConnection.Subscribe(sNOTIFY, sNOTIFY, player.Module, player.Host);

            RequestNotify();
        }

        /// <summary>
        /// The connection and timer are released under the lock, but the state is set afterwards,
        /// because the setter takes the lock itself and raises events.
        /// </summary>
        public void Disconnect()
        {
            using (DbgLock l = new DbgLock(locker))
            {
                if (EvtManagerConnection != null)
                {
                    EvtManagerConnection.Disconnect();
                    EvtManagerConnection = null;
                }

                if (PingTimer != null)
                {
                    PingTimer.Stop();
                    PingTimer.Dispose(); 
                    PingTimer = null;
                }
            }
            ConnectionState = PlayerConnectionStates.Disconnected;
        }

        /// <summary>
        /// Every public instance property of args becomes an event value of the same name. For
        /// example, new { MODE = 2 } sets value MODE to 2, and a null args sends the bare command.
        /// </summary>
        void Send(string cmd, object args = null)
        {
            IEvent ev = EvtManager.CreateFentetorEvent();
            ev.Type = cmd;
            if (args != null)
            {
                Type t = args.GetType();
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = p.GetValue(args);
                    ev.SetValue(p.Name, v);
                }
            }

            SendToPlayer(ev);
        }

        void SendToPlayer(IEvent evt)
        {
            evt.Receiver = PlayerEvtAddress.Address;
            evt.Sender = OwnEvtModuleName;
            EvtManager.FireEvent(evt);
        }


        /// <summary>
        /// Runs every PingPeriod on a timer thread. If the last notification was at 3000 ms and the
        /// timer fires at 15000 ms, the 12000 ms gap exceeds 10000 and the state becomes
        /// Disconnected. The request is re-sent either way, so a returning player can reconnect.
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            if (StopWatch.ElapsedMilliseconds - LastEventReceiveTime > PingDisconnectionTimeout)
            {
                ConnectionState = PlayerConnectionStates.Disconnected;
            }
            RequestNotify();
        }

        void RequestNotify()
        {
            // Both subscriptions pass PingDisconnectionTimeout as MS.
            Send(sASK_NOTIFY, new { NAME=sPROGRESS, MS=PingDisconnectionTimeout });
            Send(sASK_NOTIFY, new { NAME = sPARAMS, MS = PingDisconnectionTimeout });
            Send(sGET_INFO);
            Send(sGET_NOTIFY);
        }

        #region IDisposable Members

        /// <summary>
        /// Handlers are dropped after Disconnect, so its final connection and chain events still
        /// reach subscribers.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            OnStatusChanged = null;
            OnChainChanged = null;
            OnConnectionStateChanged = null;
            OnProgressChanged = null;
        }

        #endregion

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get { return OwnEvtModuleName; }
        }

        /// <summary>
        /// Accepts every incoming event; OnEvent filters by type.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// A GET_INFO_REP reply is handled exactly like a NOTIFY. Other types are ignored, and no
        /// reply event is returned.
        /// </summary>
        public IEvent OnEvent(IEvent incoming)
        {
            switch (incoming.Type)
            {
                case sGET_INFO_REP:
                case sNOTIFY:
                    OnPlayerNotify(incoming);
                    break;
            }
            return null;
        }

        private void OnPlayerNotify(IEvent incoming)
        {
            bool notify_chain_changed = false;
            bool notify_progress = false;

            // progress
            IValueContainer prg = null;
            // PROGRESS is read only once already connected. Because PARAMS is handled later in
            // this method, progress arriving in the very first PARAMS message is skipped.
            if (ConnectionState == PlayerConnectionStates.Connected)
                prg = incoming.FindNode(sPROGRESS);
            if (prg != null)
            {
                LastEventReceiveTime = StopWatch.ElapsedMilliseconds;

                int count = prg.Load(sELEMS, 0);
                using (DbgLock l = new DbgLock(_PlayerChain.SyncObject))
                {
                    // Surplus entries are trimmed from the end. For example, with three entries
                    // and ELEMS of 2, the last is removed and the chain counts as changed.
                    while (_PlayerChain.Count > count)
                    {
                        _PlayerChain.RemoveAt(_PlayerChain.Count - 1);
                        notify_chain_changed = true;
                    }
                    for (int i = 0; i < count; i++)
                    {
                        IValueContainer elem = prg.FindNode("ELEM_" + i.ToString());
                        string name = elem.Load(sNAME, string.Empty);
                        uint mid = elem.Load(sID, (uint)0);
                        // Uppercased so a block file name compares equal whatever casing the
                        // player reports.
                        string blkfile = elem.Load(sBLK_FILE_NAME, "").ToUpper();
                        uint dur = elem.Load(sSIZE_S10, (uint)0);
                        uint pos = elem.Load(sPOS_S10, (uint)0);

                        XPlayerElem e = i < _PlayerChain.Count ? _PlayerChain[i] : null;
                        if (e == null)
                        {
                            notify_chain_changed = true;
                            e = new XPlayerElem();
                            _PlayerChain.Add(e);
                            e.Name = name;
                            e.IdInBlock = mid;
                            e.BlockId = blkfile;
                            e.Duration = dur;
                            e.Pos = pos;
                        }
                        else if (e.IdInBlock != mid || e.BlockId != blkfile || e.IsPlaying != (pos != 0))
                        {
                            notify_chain_changed = true;
                            e = new XPlayerElem();
                            _PlayerChain[i] = e;
                            e.Name = name;
                            e.IdInBlock = mid;
                            e.BlockId = blkfile;
                            e.Duration = dur;
                            e.Pos = pos;
                        }
                        else if (e.Duration != dur || e.Pos != pos)
                        {
                            e.Duration = dur;
                            e.Pos = pos;
                            notify_progress = true;
                        }
                    }
                }
                // Notifications are raised after the chain lock is released. A chain change also
                // sends progress unthrottled, which restarts the throttle window.
                if (notify_chain_changed)
                {
                    NotifyProgress();
                    NotifyChainChanged();
                }
                else if (notify_progress)
                {
                    TryNotifyProgress();
                }
            }

            IValueContainer pars = incoming.FindNode(sPARAMS);
            if (pars != null)
            {
                LastEventReceiveTime = StopWatch.ElapsedMilliseconds;
                // Any PARAMS node marks the player as alive and connected.
                ConnectionState = PlayerConnectionStates.Connected;

                int mode_d3 = pars.Load(sMODE, 0);
                PlayerMode mode = PlayerMode.Manual;
                // Codes 0, 1 and 2 map to Manual, Live and Auto; any other code stays
                // Manual.
                switch(mode_d3)
                {
                    case 0: mode = PlayerMode.Manual; break;
                    case 1: mode = PlayerMode.Live; break;
                    case 2: mode = PlayerMode.Auto; break;
                }
                bool playing = pars.Load(sPLAYING, false);
                // StatusChanged fires only when mode or playing state actually differs.
                if (_PlayerStatus.Mode != mode || _PlayerStatus.Playing != playing)
                {
                    _PlayerStatus.Mode = mode;
                    _PlayerStatus.Playing = playing;
                    NotifyStatusChanged();
                }
            }
        }

        void NotifyStatusChanged()
        {
            if (OnStatusChanged != null) OnStatusChanged(this, EventArgs.Empty);
            Log(LogLevelEnum.Debug, "Status: "+this.Status.Mode.ToString());
        }
        /// <summary>
        /// notify schedule progress if stopwatch enough time far
        /// </summary>
        void TryNotifyProgress()
        {
            // With LastProgressSend at 10000, an update at 11500 is dropped, and one at 12000 or
            // later is raised. A dropped update is not replayed later.
            if (StopWatch.ElapsedMilliseconds < LastProgressSend + ProgressTimeout) return;
            NotifyProgress();
        }

        /// <summary>
        /// Builds a debug text with one line per entry: the name, then the position as a timecode,
        /// or (waiting) at position zero.
        /// </summary>
        string PlayerChainStr()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var it in PlayerChain)
            {
                MediaTime pos = new MediaTime(it.Pos, 1, 10);
                sb.Append(it.Name);sb.Append(": ");sb.Append(it.IsPlaying ? pos.FormatTimecodeString(true, false, 1) : "(waiting)");sb.Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// notify schedule progress
        /// </summary>
        void NotifyProgress()
        {
            // The time is recorded before handlers run, so the throttle counts from the start of
            // this notification.
            LastProgressSend = StopWatch.ElapsedMilliseconds;
            if (OnProgressChanged != null) OnProgressChanged(this, EventArgs.Empty);
            Log(LogLevelEnum.Debug, "Progress", "{0}", PlayerChainStr());
        }
        /// <summary>
        /// chain of playable (playing or waiting) elements
        /// </summary>
        void NotifyChainChanged()
        {
            if (OnChainChanged != null) OnChainChanged(this, EventArgs.Empty);
            Log(LogLevelEnum.Debug, "Chain changed", "{0}", PlayerChainStr());
        }
        /// <summary>
        /// notify connection changed
        /// </summary>
        void NotifyConnectionStateChanged()
        {
            if (OnConnectionStateChanged != null)
            {
                OnConnectionStateChanged(this, EventArgs.Empty);
            }
            Log(LogLevelEnum.Debug, "ConnectionStateChanged", ConnectionState.ToString());
        }


        #endregion

        #region IPlayerCmd Members

        public void Play()
        {
            // Play sends START_NEXT with no values.
            Send(sSTART_NEXT);
        }

        public void PlayItem(string id)
        {
        }

        public void SetNext(string id)
        {
        }

        public void Stop()
        {
            Send(sSTOP);
        }

        public void Pause()
        {
        }

        /// <summary>
        /// Inverse of the mapping in OnPlayerNotify: Manual is 0, Live is 1, Auto is 2. Any other
        /// mode sends nothing. Local status is left unchanged until the player reports the new mode
        /// in PARAMS.
        /// </summary>
        public void SetMode(PlayerMode mode)
        {
            int mode_d3 = 0;
            switch(mode)
            {
                case PlayerMode.Manual: mode_d3 = 0; break;
                case PlayerMode.Auto: mode_d3 = 2; break;
                case PlayerMode.Live: mode_d3 = 1; break;
                default:
                    return;
            }
            Send(sSET_MODE, new { MODE=mode_d3 });
        }

        public void SetAutoTime(bool on)
        {
        }

        public void SetAutoNext(bool on)
        {
        }

        public void SetAutoLoad(bool on)
        {
        }

        public void SetLockRemote(bool on)
        {
        }

        public void SetCommNonstop(bool on)
        {
        }

        public void SetStopAfter(string id, bool value)
        {
        }

        #endregion
    }
}
