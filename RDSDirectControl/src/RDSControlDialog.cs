/*
 * Lets the user take or release direct control of an RDS service through RDSEvents messages and
 * send PS and RT actions while control is held. On load and on every 30 s control-timer tick it
 * asks for the current owner, and each request starts a 5 s connect timer. An owner reply,
 * delivered when the OnOwnerChanged delegate is invoked, goes to SetOwnerState, which marks the
 * service connected and picks Enabled or Disabled by comparing the owner with this instance's own
 * host and sender. If no reply arrives in time, ConnectTimeout marks the service unreachable and
 * drops control. PS and RT each hold one action at a time, redrawn by a 10 ms timer, and
 * UpdateControls derives the enabled buttons and panel from the connection flag and control state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetHelpers;
using Solrovan;

namespace RDSDirectControl
{
    public partial class RDSControlDialog : Form
    {
        /// <summary>
        /// Establishing lasts from a Take click until an owner reply or the connect timeout; only
        /// Enabled unlocks the commands panel.
        /// </summary>
        private enum ControlState
        {
            Enabled,
            Disabled,
            Establishing
        }

        /// <summary>
        /// Recreated on every owner reply, so the periodic owner query runs 30 s after the latest
        /// reply.
        /// </summary>
        private Timer _controlTimer;
        /// <summary>
        /// Deadline for the pending owner reply; disposed and set to null once a reply decides the
        /// control state.
        /// </summary>
        private Timer _connectTimer;
        private Timer _PSTimer;
        private Timer _RTTimer;
        private PSAction _PSAction;
        private RTAction _RTAction;


        private const int ConnectTimeoutMs = 5000;
        private const int ConnectionTestPeriodMs = 30000;

        private string _evtHost;
        private string _evtSender;
        private IValueContainer _vc;

        /// <summary>
        /// Set true by any owner reply and false when the connect timer fires.
        /// </summary>
        private bool _svcConnection;
        private ControlState _controlState;
        /// <summary>
        /// Holds "host.sender" of another owner; null when nobody owns control or this instance
        /// does.
        /// </summary>
        private string _otherOwner;

        /// <summary>
        /// Public so outside code can forward owner replies; the constructor points it at
        /// OnOwnerChangedImpl.
        /// </summary>
        public delegate void OnOwnerChangedHandler(string host, string sender);
        public OnOwnerChangedHandler OnOwnerChanged;

        public delegate void OnRDSHostDetectedHandler(string host);
        public OnRDSHostDetectedHandler OnRDSHostDetected;

        /// <summary>
        /// Replaces any running PS action without sending a clear first, then redraws at once
        /// instead of waiting for the first 10 ms tick.
        /// </summary>
        private void RunPS(PSAction a)
        {
            _PSTimer.Stop();
            _PSAction = a;
            _PSAction.Start();
            _PSTimer.Start();
            UpdatePSState();
        }

        private void RunRT(RTAction a)
        {
            _RTTimer.Stop();
            _RTAction = a;
            _RTAction.Start();
            _RTTimer.Start();
            UpdateRTState();
        }

        private void UpdatePSState()
        {
            if ((_PSAction != null) && (!_PSAction.Finished))
            {                
                // A total duration of zero shows plain "ON"; otherwise CompletesInMs of 65000
                // shows as "ON: 0:01:05".
                if (_PSAction.TotalDurationMs > 0)
                {
                    TimeSpan t = TimeSpan.FromMilliseconds(_PSAction.CompletesInMs);
                    this.PSStateTB.Text = string.Format("ON: {0:g}", t);
                }
                else
                {
                    this.PSStateTB.Text = "ON";
                }
                this.PSDataTB.Text = _PSAction.InlineText;
                
            }
            else
            {
                this.PSStateTB.Text = "OFF";
                this.PSDataTB.Text = "";
            }
        }

        private void UpdateRTState()
        {
            // Unlike PS, RT always shows a countdown, even when the duration is zero.
            if ((_RTAction != null) && (!_RTAction.Finished))
            {
                TimeSpan t = TimeSpan.FromMilliseconds(_RTAction.CompletesInMs);
                this.RTStateTB.Text = string.Format("ON: {0:g}", t);
                
                this.RTDataTB.Text = _RTAction.InlineText;
            }
            else
            {
                    this.RTStateTB.Text = "OFF";
                    this.RTDataTB.Text = "";
            }
        }


        private void PSTick(Object myObject, EventArgs myEventArgs)
        {
            UpdatePSState();
        }

        private void RTTick(Object myObject, EventArgs myEventArgs)
        {
            UpdateRTState();
        }


        /// <summary>
        /// Both display timers are created here but start only when an action is sent; the dialog
        /// begins Disabled and disconnected until the first owner reply.
        /// </summary>
        public RDSControlDialog(string evt_host, string evt_sender, IValueContainer vc)
        {
            InitializeComponent();
            this.OnRDSHostDetected = OnRDSHostDetectedImpl;
            this.OnOwnerChanged = OnOwnerChangedImpl;
            _evtHost = evt_host;
            _evtSender = evt_sender;
            _vc = vc;
            _controlState = ControlState.Disabled;
            _svcConnection = false;

            _PSTimer = new Timer();
            _PSTimer.Tick += new EventHandler(PSTick);
            _PSTimer.Interval = 10;
            _RTTimer = new Timer();
            _RTTimer.Tick += new EventHandler(RTTick);
            _RTTimer.Interval = 10;
        }


        /// <summary>
        /// For example, connected and Establishing gives Take disabled, Release enabled and the
        /// commands panel disabled.
        /// </summary>
        private void UpdateControls()
        {
            ControlTakeBtn.Enabled = _svcConnection && (_controlState == ControlState.Disabled);
            ControlReleaseBtn.Enabled = _svcConnection && (_controlState != ControlState.Disabled);
            CommandsPanel.Enabled = _svcConnection && (_controlState == ControlState.Enabled);

            if (_svcConnection)
            {
                switch (_controlState)
                {
                    case ControlState.Enabled:
                        this.ControlInfoLabel.Text = "Control established";
                        this.ControlInfoLabel.BackColor = Color.LightGreen;
                        break;

                    case ControlState.Establishing:
                        this.ControlInfoLabel.Text = "Establishing control...";
                        this.ControlInfoLabel.BackColor = Color.MediumSpringGreen;
                        break;

                    case ControlState.Disabled:
                        if (string.IsNullOrEmpty(_otherOwner))
                        {
                            this.ControlInfoLabel.Text = "No control";
                            this.ControlInfoLabel.BackColor = Color.LightBlue;
                        }
                        else
                        {
                            this.ControlInfoLabel.Text = string.Format("Controlled by: {0}", _otherOwner);
                            this.ControlInfoLabel.BackColor = Color.LightYellow;
                        }
                        break;
                }
            }
            else
            {
                this.ControlInfoLabel.Text = "No connection!";
                this.ControlInfoLabel.BackColor = Color.LightPink;
            }
        }

        private void RDSControlDialog_Load(object sender, EventArgs e)
        {
            // The label reads "No connection!" until this first query is answered.
            GetOwnerInfo();
            UpdateControls();
            UpdatePSState();
            UpdateRTState();
        }

        private void RDSControlDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Sends a reset for this sender on close whether or not control was held.
            RDSEvents.SetDirectOwner.SendReset(_evtSender);
            if (_controlTimer != null)
            {
                _controlTimer.Dispose();
            }
            if (_connectTimer != null)
            {
                _connectTimer.Dispose();
            }
            _PSTimer.Dispose();
            _RTTimer.Dispose();
        }

        /// <summary>
        /// The previous timer is disposed so that replies restart the period rather than stacking
        /// timers.
        /// </summary>
        private void RunControlTimer()
        {
            if (_controlTimer != null)
            {
                _controlTimer.Dispose();
            }
            _controlTimer = new Timer();
            _controlTimer.Interval = ConnectionTestPeriodMs;
            _controlTimer.Tick += new EventHandler(ControlTimer_Tick);
            _controlTimer.Start();
        }

        /// <summary>
        /// No reply within 5 s: clears both actions through OnControlDisabled and asks again, which
        /// starts a new 5 s deadline, so the dialog keeps polling every 5 s while disconnected.
        /// </summary>
        private void ConnectTimeout(object sender, EventArgs e)
        {
            _svcConnection = false;
            OnControlDisabled(null);
            GetOwnerInfo();
        }

        /// <summary>
        /// Each call replaces the old timer, so only the latest request's deadline counts.
        /// </summary>
        private void RunConnectionTimeoutTest()
        {
            if (_connectTimer != null)
            {
                _connectTimer.Dispose();
            }
            _connectTimer = new Timer();
            _connectTimer.Interval = ConnectTimeoutMs;
            _connectTimer.Tick += new EventHandler(ConnectTimeout);
            _connectTimer.Start();
        }

        /// <summary>
        /// Control becomes Enabled only when a reply names this host and sender; without a reply in
        /// 5 s, ConnectTimeout sets Disabled.
        /// </summary>
        private void ControlTakeBtn_Click(object sender, EventArgs e)
        {
            RDSEvents.SetDirectOwner.Send(_evtHost, _evtSender);
            _controlState = ControlState.Establishing;
            RunConnectionTimeoutTest();
            UpdateControls();
        }

        private void ControlReleaseBtn_Click(object sender, EventArgs e)
        {
            RDSEvents.SetDirectOwner.SendReset(_evtSender);
            // Release sets Disabled locally at once; the timeout still checks that the service
            // answers.
            _controlState = ControlState.Disabled;
            RunConnectionTimeoutTest();
            UpdateControls();
        }

        private void PSSendBtn_Click(object sender, EventArgs e)
        {
            string[] string_array = { PSText1TB.Text, PSText2TB.Text, PSText3TB.Text };
            // Seconds become milliseconds; the 3600 maximum gives at most 3,600,000, well within
            // int.
            RunPS(new PSAction(_evtSender, string_array, (int)PSDurationUD.Value * 1000, (int)PSRepeatUD.Value));
        }

        private void PSClearBtn_Click(object sender, EventArgs e)
        {
            // Sends a clear only while a local action is still running; a finished or absent
            // action sends nothing.
            if ((_PSAction != null) && (!_PSAction.Finished))
            {
                RDSEvents.ClearPS.Send(_evtSender);
                _PSAction = null;
                UpdatePSState();
            }
        }

        private void RTSendBtn_Click(object sender, EventArgs e)
        {
            RunRT(new RTAction(_evtSender, RTTextTB.Text, (int)RTDurationUD.Value * 1000));
        }

        private void RTClearTB_Click(object sender, EventArgs e)
        {
            if ((_RTAction != null) && (!_RTAction.Finished))
            {
                RDSEvents.ClearRT.Send(_evtSender);
                _RTAction = null;
                UpdateRTState();
            }
        }

        /// <summary>
        /// Forgets both actions locally without sending clear events.
        /// </summary>
        private void ClearActions()
        {
            _PSAction = null;
            _RTAction = null;
            UpdatePSState();
            UpdateRTState();
        }

        private void GetOwnerInfo()
        {
            RDSEvents.GetDirectOwner.Send(_evtSender);
            RunConnectionTimeoutTest();
        }

        private void ControlTimer_Tick(object sender, EventArgs e)
        {
            GetOwnerInfo();
        }

        /// <summary>
        /// Stopping the connect timer here keeps the pending timeout from dropping control that was
        /// just confirmed.
        /// </summary>
        private void OnControlEnabled()
        {
            _controlState = ControlState.Enabled;
            _otherOwner = null;
            if (_connectTimer != null)
            {
                _connectTimer.Dispose();
            }
            _connectTimer = null;
            UpdateControls();
        }

        /// <summary>
        /// Losing control also forgets any running PS and RT actions, so their display shows OFF.
        /// </summary>
        private void OnControlDisabled(string other_owner)
        {
            _controlState = ControlState.Disabled;
            _otherOwner = other_owner;
            if (_connectTimer != null)
            {
                _connectTimer.Dispose();
            }
            _connectTimer = null;
            ClearActions();
            UpdateControls();
        }

        /// <summary>
        /// Any reply proves the service is reachable, so the connection flag is set before the
        /// owner is checked.
        /// </summary>
        private void SetOwnerState(string host, string sender)
        {
            _svcConnection = true;

            // Only an exact match of both host and sender with this instance's own values counts
            // as owning control.
            if ((host.CompareTo(_evtHost) == 0) && (sender.CompareTo(_evtSender) == 0))
            {
                OnControlEnabled();
            }
            else if ((string.IsNullOrEmpty(host)) && (string.IsNullOrEmpty(sender)))
            {
                OnControlDisabled(null);
            }
            else
            {
                // For example, host "H2" with sender "S" shows "Controlled by: H2.S".
                OnControlDisabled(string.Format("{0}.{1}", host, sender));
            }
            UpdateControls();
            // Each reply restarts the 30 s period before the next owner query.
            RunControlTimer();
        }

        private void OnRDSHostDetectedImpl(string host)
        {
            GetOwnerInfo(); /* instead to wait 30s for periodic test */
        }

        private void OnOwnerChangedImpl(string host, string sender)
        {
                SetOwnerState(host, sender);
        }
    }


}
