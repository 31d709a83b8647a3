/*
 * Exposes a remote player on the event bus as an IPlayer. After composition it builds an
 * XPlayerEventClient, forwards playback commands to it and reads status from it. Run looks up a
 * schedule by id and reconnects the client when the player address differs from the current one.
 * Each chain, progress, status or connection notification from the client rebuilds a PlayerInfo
 * from the client's chain and stores it in that schedule as calculated items. Composition must
 * finish before Run or any command, because the client and the log stream only exist once
 * OnImportsSatisfied has run.
 */
using System;
using System.ComponentModel.Composition;

using D3;
using TORBEVIA.Core;
using TORBEVIA.Media;

using TORBEVIA.ScheduleManager.CatalogManager;

using TORBEVIA.Schedule.Types;

namespace D2XPlayer
{
    public class XIPlayer : IPlayer, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Holds the arguments of the latest Run call. ToString prints NULL for a missing part, so
        /// the settings can be logged even when one is absent.
        /// </summary>
        public class Settings
        {
            public string ScheduleId;
            public Solrovan.Events.EvtAddress PlayerEvtAddress;
            public override string ToString()
            {
                return "Player:"+(PlayerEvtAddress == null ? "NULL" : PlayerEvtAddress.ToString()) + " , Schedule:" + (ScheduleId == null ? "NULL" : ScheduleId.ToString()); 
            }
        }


        /// <summary>
        /// Created in OnImportsSatisfied. Every command and status read goes through it, so calling
        /// them before composition hits a null reference.
        /// </summary>
        XPlayerEventClient XPlayer;

        /// <summary>
        /// MEF fills the three imported fields before it calls OnImportsSatisfied, which depends on
        /// DbgLog and EvtManager being set.
        /// </summary>
        [Import]
        IMediaScheduleManager _ScheduleManager;

        [Import]
        IDebugLog DbgLog;
        [Import]
        Solrovan.Events.IEventManager EvtManager;

        IDebugLogStream DbgStream;

        /// <summary>
        /// Schedule found by the last successful Run. It is null until a lookup succeeds and is
        /// cleared again by Dispose.
        /// </summary>
        IMediaSchedule PlayingSchedule;


        public event EventHandler StatusChanged;
        public event EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent;
        public event EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent;
        public event EventHandler<MediaScheduleState> MediaScheduleStateEvent;

        /// <summary>
        /// The log stream is fetched first because the client constructor receives it. Progress and
        /// chain changes share one handler, since either one only requires rebuilding the schedule
        /// info.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DbgStream = DbgLog.GetStream("XIPlayer");
            XPlayer = new XPlayerEventClient(EvtManager, DbgStream);
            XPlayer.OnProgressChanged += new EventHandler(OnPlayerChainChanged);
            XPlayer.OnChainChanged += new EventHandler(OnPlayerChainChanged);
            XPlayer.OnStatusChanged += new EventHandler(OnPlayerStatusChanged);
            XPlayer.OnConnectionStateChanged += new EventHandler(OnConnectionStateChanged);
        }

        #region EVENTS

        void OnPlayerChainChanged(object xpplayer, EventArgs args)
        {
            UpdatePlayerInfoInSchedule();
        }

        /// <summary>
        /// Re-raises the client's status change as this player's StatusChanged, with this object as
        /// sender.
        /// </summary>
        void OnPlayerStatusChanged(object xpplayer, EventArgs args)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, EventArgs.Empty);
                UpdatePlayerInfoInSchedule();
            }
        }

        void OnConnectionStateChanged(object xpplayer, EventArgs args)
        {
            UpdatePlayerInfoInSchedule();
        }
        #endregion

        Settings _PlayerSettings;

        /// <summary>
        /// The schedule is looked up again on every call. The client reconnects only when the
        /// requested address differs from the one it holds, which starts out as an empty address.
        /// When no schedule matches, the method logs a warning and returns before touching the
        /// connection.
        /// </summary>
        public void Run(string xplayer_host, string schedule_id)
        {
            _PlayerSettings = new Settings() { ScheduleId = schedule_id, PlayerEvtAddress = new Solrovan.Events.EvtAddress(xplayer_host) };
            DbgStream.Write(LogLevelEnum.Debug, _PlayerSettings.ToString(), "Run");

            if (PlayingSchedule != null && _PlayerSettings.ScheduleId != PlayingSchedule.Id) PlayingSchedule = null;

            PlayingSchedule = _ScheduleManager.FindScheduleById(_PlayerSettings.ScheduleId);
            if (PlayingSchedule == null)
            {
                DbgStream.Write(LogLevelEnum.Warning, string.Format("No schedule with name: {0}", schedule_id), "Run");
                return;
            }
            if (_PlayerSettings.PlayerEvtAddress.Address != XPlayer.PlayerEvtAddress.Address)
            {
                XPlayer.Disconnect();
                XPlayer.Connect(_PlayerSettings.PlayerEvtAddress);
            }
        }

        #region IPlayer Members

        #region IPlayerControl Members

        public PlayerStatus GetStatus()
        {
            return XPlayer.Status;
        }

        /// <summary>
        /// Returns fixed info with id Default and an empty name, whatever schedule Run found.
        /// </summary>
        public IMediaScheduleInfo GetSchedule()
        {
            return new MediaScheduleInfo() { Id = "Default", Name = "" };
        }

        public IMediaScheduleIntervalInfo GetScheduleInterval()
        {
            return null;
        }

        #endregion

        #region IPlayerCmd Members

        public void Play()
        {
            XPlayer.Play();
        }

        public void PlayItem(string id)
        {
            XPlayer.PlayItem(id);
        }

        public void SetNext(string id)
        {
            XPlayer.SetNext(id);
        }

        public void Stop()
        {
            XPlayer.Stop();
        }

        public void Pause()
        {
            XPlayer.Pause();
        }

        public void SetMode(PlayerMode mode)
        {
            XPlayer.SetMode(mode);
        }

        public void SetAutoTime(bool on)
        {
            XPlayer.SetAutoTime(on);
        }

        public void SetAutoNext(bool on)
        {
            XPlayer.SetAutoNext(on);
        }

        public void SetAutoLoad(bool on)
        {
            XPlayer.SetAutoLoad(on);
        }

        public void SetLockRemote(bool on)
        {
            XPlayer.SetLockRemote(on);
        }

        public void SetCommNonstop(bool on)
        {
            XPlayer.SetCommNonstop(on);
        }

        public void SetStopAfter(string id, bool value)
        {
            XPlayer.SetStopAfter(id, value);
        }

        #endregion

        #endregion



        #region IDisposable Members

        /// <summary>
        /// Disposing the client disconnects it, stops its ping timer and clears its handlers, so
        /// later player traffic no longer reaches this object.
        /// </summary>
        public void Dispose()
        {
            XPlayer.Dispose();
            PlayingSchedule = null;
        }




        /// <summary>
        /// Rebuilds the whole player info from the chain on each change. It runs on the timer or
        /// bus thread and does nothing if no schedule was found by Run.
        /// </summary>
        void UpdatePlayerInfoInSchedule()
        {
            PlayerInfo pif = new PlayerInfo();
            foreach (var it in XPlayer.PlayerChain)
            {
                PlayerItemInfo pitm = new PlayerItemInfo();
                // The client stores block file names uppercased; here each one is turned into a
                // block id.
                pitm.BlockId = BlockReaderHepler.BlockIdFromFilePath(it.BlockId);
                pitm.ScheduleItemId = it.IdInBlock;
                pitm.PlaybackPos = new MediaTime((long)it.Pos, 1, 10);
                // Same rule as XPlayerElem.IsPlaying: a non-zero position means playing, zero
                // means ready.
                pitm.Playing = it.Pos != 0;
                pitm.ItemStatus = it.Pos != 0 ? EPlayerItemStatus.Playing : EPlayerItemStatus.Ready;
                pif.AddItem(pitm);
            }

            RuntimeCalculatable rc = new RuntimeCalculatable() { CalculatableItem = new Calculatable(pif) };
            // The field is read once into a local, so a Dispose on another thread between the null
            // check and the call cannot cause a null dereference.
            IMediaSchedule schedule = PlayingSchedule;
            if (schedule == null) return;
            schedule.SetCalculatedItems(rc);
        }
        #endregion
    }
}
