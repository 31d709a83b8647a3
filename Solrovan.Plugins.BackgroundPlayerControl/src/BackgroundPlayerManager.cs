/*
 * Switches a background player on and off according to what the main player is playing. While
 * active, a form timer asks both players every 10 s to push PROGRESS notifications, and incoming
 * events reach OnEvent, which passes each one to a main-player check and a background-player
 * check. The background-player check only updates BackgroundPlayerRunning from the reported
 * position; the main-player check combines that flag with whether the current and next items are
 * video and the time left, and sends SET_MODE, plus STOP when turning off. Activate must precede
 * Deactivate, which releases the connection Activate opens.
 */
using System;
using System.Windows.Forms;

using D3API;
using Solrovan.Events;

using Solrovan.Sys;
using VCLoader = D3API.Common.ValueContainer.VCLoader;

namespace Solrovan.Plugins.BackgroundPlayerControl
{
    public class BackgroundPlayerManager : IEventEndPoint
    {
        public BackgroundPlayerManager(PlugSettings settings)
        {
            Settings = settings;
            // The tick handler is attached once here; Activate and Deactivate only start and stop
            // the timer.
            TimerNotify.Tick += OnTimerNotifyTick;
        }

        public void Activate()
        {
            // Connects this object as an event endpoint on the "MAIN_THREAD" connection, kept in
            // EventSubscription until Deactivate releases it.
            EventSubscription = EventManager.Connect(this, "MAIN_THREAD");
            ReSubscribeEvents();

            // Ask requests go out every 10000 ms, half the 20000 ms notify interval each request
            // asks for.
            TimerNotify.Interval = 10000;
            TimerNotify.Start();

            ManagerActivated = true;
            DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "Activate BackgroundPlayerManager", EVT_LOG_TYPE.DL_TEXT);
        }

        public void ReSubscribeEvents()
        {
            EventSubscription.UnSubscribe();
        }

        public bool IsActivated()
        {
            return ManagerActivated;
        }

        public void Deactivate()
        {
            // Undoes Activate in turn: the timer stops, the connection is unsubscribed,
            // disconnected and dropped, so a later Activate opens a fresh one.
            TimerNotify.Stop();
            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;

            ManagerActivated = false;
            DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "Deactivate BackgroundPlayerManager", EVT_LOG_TYPE.DL_TEXT);
        }

        private void OnTimerNotifyTick(Object sender, EventArgs e)
        {
            // Both players are asked on every tick; a missing address is logged inside
            // SendAskNotify and the other player is still asked.
            SendAskNotify(Settings.MainPlayerEvtAddr);
            SendAskNotify(Settings.BgrPlayerEvtAddr);
        }

        private void SendAskNotify(EvtAddress addr)
        {
            if (addr == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = "ASK_NOTIFY";
            evt.Receiver = addr.Address;
            
            evt.SetValue("NOTIFY_NAME", "PROGRESS");

            const int NOTIFY_INTERVAL = 20000;

            evt.SetValue("NOTIFY_MS", NOTIFY_INTERVAL);
            evt.SetValue("NOTIFY_DIRECT", 1);

            EventManager.FireEvent(evt);
        }

        public String EventEndPointName
        {
            get { return "BackgroundPlayerManager"; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent evt)
        {
            // Events this manager sent itself are ignored; every other event goes to both checks,
            // each discarding events not sent by its own player, and null is returned in all
            // cases.
            if ( evt.Sender == EventEndPointName )
            {                
                return null;
            }
            
            CheckMainPlayerEvents(evt);

            CheckBgrPlayerEvents(evt);
            return null;
        }

        private void CheckMainPlayerEvents( IEvent evt )
        {
            if (Settings.MainPlayerEvtAddr == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "MainPlayer NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            string mainPlayerAddr = Settings.MainPlayerEvtAddr.Address;
            // Only events from the configured main player are processed; an empty configured
            // address matches nothing.
            if (evt.Sender != mainPlayerAddr || String.IsNullOrEmpty( mainPlayerAddr ) )
            {
                return;
            }

            IValueContainer node = evt.FindNode("PROGRESS");
            if (node == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, 
                    "MainPlayer. Can`t find node PROGRESS", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            // No items, no current item or a position of 0 are all treated as the main player not
            // playing, and the background player is switched on unless it already runs.
            int elements = VCLoader.Load(node, "ELEMS", 0);
            if ( elements == 0 )
            {
                if (!BackgroundPlayerRunning)
                {
                    ChangeBackgroundPlayerMode(1);
                }
                return;
            }

            IValueContainer progressElem = node.FindNode("ELEM_0");
            if (progressElem == null)
            {
                if (!BackgroundPlayerRunning)
                {
                    ChangeBackgroundPlayerMode(1);
                }
                return;
            }

            // A missing ELEM_1 counts as not video.
            bool curIsVideo = VCLoader.Load(progressElem, "IS_VIDEO", false);
            bool nextIsVideo = IsNextElementIsVideo( node.FindNode( "ELEM_1" ) );

            int sizeS10 = VCLoader.Load(progressElem, "SIZE_S10", 0);
            int posS10 = VCLoader.Load(progressElem, "POS_S10", 0);
            int stateNext = VCLoader.Load(progressElem, "START_NEXT_S10", 0);

            if (posS10 == 0)
            {
                if (!BackgroundPlayerRunning)
                {
                    ChangeBackgroundPlayerMode(1);
                }
                return;
            }

            int stateCur = 0;
            IValueContainer nextElem = node.FindNode("ELEM_1");
            if (nextElem != null)
            {
                stateCur = VCLoader.Load(nextElem, "START_THIS_S10", 0);
            }
            // Remaining time is the current size minus its position minus the next item's
            // START_THIS_S10 and the current item's START_NEXT_S10, each divided by 10 with
            // integer division before subtracting. For example size 1800, position 1200,
            // start-this 0 and start-next 50 give 180-120-0-5=55.
            int timeToNextElementDiasblePlayer = sizeS10 / 10 - posS10 / 10 - stateCur/10 - stateNext / 10;

            // Near the end (remaining at most BgrPlayerEventTime) a video followed by a non-video
            // starts the background player and a non-video followed by a video stops it; further
            // from the end a non-video starts it and a video stops it. Each case fires only when
            // BackgroundPlayerRunning is in the opposite state, and any other combination sends
            // nothing. With threshold 60 and remaining 55, a playing video followed by a non-video
            // while the background player is idle sends mode 1.
            if (curIsVideo && !nextIsVideo && !BackgroundPlayerRunning
               && timeToNextElementDiasblePlayer <= Settings.BgrPlayerEventTime)
            {
                ChangeBackgroundPlayerMode(1);
                return;
            }

            if (!curIsVideo && nextIsVideo && BackgroundPlayerRunning
                && timeToNextElementDiasblePlayer <= Settings.BgrPlayerEventTime)
            {
                // Turning off sends SET_MODE 0 followed by a separate STOP event to the background
                // player.
                ChangeBackgroundPlayerMode(0);
                SendNotifyToStopBackgroundPlayer();
                return;
            }

            if ( !curIsVideo && !BackgroundPlayerRunning
                && timeToNextElementDiasblePlayer > Settings.BgrPlayerEventTime)
            {
                ChangeBackgroundPlayerMode(1);
                return;
            }

            if (curIsVideo && BackgroundPlayerRunning
                && timeToNextElementDiasblePlayer > Settings.BgrPlayerEventTime)
            {
                ChangeBackgroundPlayerMode(0);
                SendNotifyToStopBackgroundPlayer();
                return;
            }
        }

        private void CheckBgrPlayerEvents(IEvent evt)
        {
            if (Settings.BgrPlayerEvtAddr == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "Background NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            string bgrPlayerAddr = Settings.BgrPlayerEvtAddr.Address;
            if (evt.Sender != bgrPlayerAddr || String.IsNullOrEmpty(bgrPlayerAddr))
            {
                return;
            }

            IValueContainer node = evt.FindNode("PROGRESS");
            if (node == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName,
                    "BgrPlayer. Can`t find node PROGRESS", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            int elements = VCLoader.Load(node, "ELEMS", 0);
            // No items or no current item mean the background player is treated as not running.
            if (elements == 0)
            {
                BackgroundPlayerRunning = false;
                return;
            }

            IValueContainer progressElem = node.FindNode("ELEM_0");
            if (progressElem == null)
            {
                BackgroundPlayerRunning = false;
                return;
            }

            int posS10 = VCLoader.Load(progressElem, "POS_S10", 0);

            // A zero position increments disableBgrLag and a positive one resets it to 0; running
            // is true only for a positive position with the counter below 2. For example positions
            // 5, 0, 0, 7 give counters 0, 1, 2, 0 and running true, false, false, true.
            disableBgrLag = (posS10 == 0) ? ++disableBgrLag : 0;
            BackgroundPlayerRunning = posS10 > 0 && disableBgrLag < 2;
        }

        private bool IsNextElementIsVideo(IValueContainer nextElem)
        {
            if (nextElem == null)
            {
                return false;
            }

            return VCLoader.Load(nextElem, "IS_VIDEO", false); 
        }

        private void SendNotifyToStopBackgroundPlayer()
        {
            if (Settings.BgrPlayerEvtAddr == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "SendNotifyToBackgroundPlayer. Background NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = "STOP";
            evt.Receiver = Settings.BgrPlayerEvtAddr.Address;

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Sends SET_MODE with MODE_VALUE to the background player; the main-player check passes 1
        /// when the background player is not running and 0, followed by STOP, when it is.
        /// </summary>
        private void ChangeBackgroundPlayerMode( int modeValue )
        {
            if (Settings.BgrPlayerEvtAddr == null)
            {
                DebugLog.DoDbgLog("BackgroundPlayerControl", EventEndPointName, "ChangeBackgroundPlayerMode. Background NotifyPlayer Address is NULL", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = "SET_MODE";
            evt.SetValue("MODE_VALUE", modeValue);
            evt.Receiver = Settings.BgrPlayerEvtAddr.Address;

            EventManager.FireEvent(evt);
        }

        private Timer TimerNotify = new Timer();

        private IEventServerConnection EventSubscription = null;

        private PlugSettings Settings = null;

        /// <summary>
        /// Set only by Activate and Deactivate; the plugin reads it through IsActivated to avoid
        /// repeating either.
        /// </summary>
        private bool ManagerActivated = false;

        /// <summary>
        /// Set only by CheckBgrPlayerEvents; the main-player check reads it but never sets it, so
        /// sending SET_MODE does not change it by itself.
        /// </summary>
        private bool BackgroundPlayerRunning = false;

        private int disableBgrLag = 0;
    }
}
