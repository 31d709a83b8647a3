/*
 * Models one emulated intercom box. StartDevice picks the audio endpoints, checks ports and the
 * loop file, then creates a ClientEmulatorLogic and subscribes to its server-message and state
 * events. StopDevice unsubscribes and disposes it. _sync guards both, so Emul is built or torn
 * down by one caller at a time. Emulator states go into ClientState, and a Disconnected state runs
 * StopDevice. The PropertyChanged handler then blanks screens or records which configured address
 * answered. Server messages are handled by type: ids go into Info, properties into
 * PropsFromServer, screens into ClientPanels. Subclasses fill ClientPanels and extend message
 * handling.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Prism;
using Intercom.Common.Data;
using IntercomeClientEmulatorLogic;

#endregion

namespace Intercom.ClientEmulator.Model
{
    public abstract class Box : NotificationObjectEx, IDisposable
    {
        #region Fields

        /// <summary>
        /// Starts as Disconnected, so a box that has never been started reports the same state as
        /// one that was stopped.
        /// </summary>
        private ClientConnectionState _clientState = ClientConnectionState.Disconnected;
        /// <summary>
        /// Only changed through _dispatcher (Add in EmulOnServerMessage, Clear in StopDevice), so
        /// views bound to it are updated on the thread that created the box.
        /// </summary>
        private readonly ObservableCollection<PropertyValue> _propsFromServer = new ObservableCollection<PropertyValue>();
        /// <summary>
        /// All-zero pixel buffer. It is sized from the first bitmap OnDisconnected handles and
        /// reused for every later clear.
        /// </summary>
        private byte[] arrClear;

        /// <summary>
        /// Serializes StartDevice and StopDevice, so a second caller sees whether Emul already
        /// exists.
        /// </summary>
        protected readonly object _sync = new object();

        /// <summary>
        /// Holds the property name "IpAddr" or "IpAddr2", not an address, and is null while no
        /// connection is recorded.
        /// </summary>
        private string _currentActiveIp;

        protected readonly IDebugLogStream LogStream;

        #endregion

        #region Constructors

        protected Box(IntercomDeviceInfo info, IDebugLog dbg_log)
        {
            Info = info;
            // GetType().Name gives the concrete subclass name, e.g. "Box801", so log lines show
            // which kind of box wrote them.
            LogStream = dbg_log.GetStream(GetType().Name);
            // Captures the constructing thread's dispatcher. Every later Invoke marshals
            // collection and bitmap work back to that thread.
            _dispatcher = Dispatcher.CurrentDispatcher;

        }

        #endregion

        #region Properties

        /// <summary>
        /// Keyed by screen id and filled by subclass constructors. Screen messages and
        /// OnDisconnected index it, so it must be set before the box is started.
        /// </summary>
        public Dictionary<string, DeviceElementPanel> ClientPanels { get; set; }

        protected readonly Dispatcher _dispatcher;

        public IntercomDeviceInfo Info { get; private set; }

        public ClientConnectionState ClientState
        {
            get { return _clientState; }
            set { SetProperty(ref _clientState, value); }
        }

        public string CurrentActiveIp
        {
            get { return _currentActiveIp; }
            set { SetProperty(ref _currentActiveIp, value); }
        }

        /// <summary>
        /// Null while stopped; set only inside StartDevice under _sync and cleared by StopDevice.
        /// </summary>
        protected IntercomeClientEmulatorLogic.ClientEmulatorLogic Emul { get; private set; }

        public ObservableCollection<PropertyValue> PropsFromServer
        {
            get { return _propsFromServer; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reports any other device whose control or data port equals either port of info, checked
        /// crosswise. Example: device A has control 5000 and data 5001, and info has control 5001
        /// and data 5002. A.PortData equals info.PortControl, so A is listed.
        /// </summary>
        protected string CheckPorts(IntercomDeviceInfo info)
        {
            var strBuilder = new StringBuilder();
            // Devices with the same DeviceId are skipped, so a box never collides with its own
            // entry.
            foreach (var device in ClientsCommunication.Instance.MainVm.Devices.Where(c => c.Info.DeviceId != info.DeviceId))
            {
                bool isCollision = device.Info.PortControl == info.PortControl ||
                                   device.Info.PortControl == info.PortData;

                isCollision = isCollision || device.Info.PortData == info.PortData ||
                              device.Info.PortData == info.PortControl;

                if (isCollision)
                {
                    strBuilder.AppendLine(string.Format("Port already used by client with UID: [{0}]", device.Info.DeviceId));
                }
            }

            // Null means no collision; StartDevice treats null or empty as success.
            return strBuilder.Length > 0 ? strBuilder.ToString() : null;
        }

        /// <summary>
        /// Does nothing when the emulator is not running.
        /// </summary>
        public virtual void SendClick(string btnId, ButtonAction action)
        {
            if (Emul == null) return;
            Emul.ButtonPress(btnId, action);
        }

        public virtual void StartDevice()
        {
            // Endpoints are matched by display name; FirstOrDefault yields null when the saved
            // name is no longer present.
            var captureDevice = ClientsCommunication.Instance.AudioCaptureSources.FirstOrDefault(c => c.Name == Info.SelectedRecordingDevice);
            var renderDevice = ClientsCommunication.Instance.AudioRenders.FirstOrDefault(c => c.Name == Info.SelectedPlaybackDevice);
            var deviceAudioInfo = new IntercomDeviceAudioInfo(captureDevice, renderDevice, Info.FileToLoop);

            // Either endpoint missing aborts before the lock, so no emulator is created and
            // NowPlaying stays unchanged.
            if(captureDevice == null || renderDevice == null)
            {
                MessageBox.Show("Selected device is empty. Please select correct device.", "Error", MessageBoxButton.OK);
                return;
            }

            lock (_sync)
            {
                // A second StartDevice while one is running returns without touching the existing
                // emulator.
                if (Emul != null) return;

                try
                {
                    string portError = CheckPorts(Info);
                    if (!string.IsNullOrEmpty(portError))
                    {
                        MessageBox.Show(portError, "Port using error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    // The capture source named "File" loops Info.FileToLoop, so that file must
                    // exist before the emulator is built.
                    if (captureDevice.Name == "File" && !System.IO.File.Exists(Info.FileToLoop))
                    {
                        MessageBox.Show(string.Format("File does not exist:\"{0}\".", Info.FileToLoop), "Error",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    Emul = new IntercomeClientEmulatorLogic.ClientEmulatorLogic(ClientsCommunication.Instance.MainVm.DebugLog, Info, ClientsCommunication.Instance.MainVm.MediaSystem, deviceAudioInfo,
                                                                                Info.DisableUdpCapture);
                    Emul.ServerMessage += EmulOnServerMessage;
                    Emul.StateChanged += EmulOnStateChanged;

                    // Screen blanking and CurrentActiveIp tracking depend on this handler, so they
                    // are off when screen messages are unsubscribed. Dispose removes the handler.
                    if (!Info.UnsubscribeScreenMessages)
                    {
                        PropertyChanged += OnPropertyChanged;
                    }
                    // Set only after the emulator and its handlers are in place; any exception
                    // above leaves it unchanged.
                    Info.NowPlaying = true;
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, so callers cannot tell a failed start
                    // from a successful one.
                    LogStream.WriteException(ex, null, "StartDevice");
                }
            }
        }

        public virtual void StopDevice()
        {
            lock (_sync)
            {
                // NowPlaying and ClientState are reset even when no emulator exists, so StopDevice
                // is also a plain reset for a box that never started.
                Info.NowPlaying = false;
                ClientState = ClientConnectionState.Disconnected;
                if (Emul == null) return;
                Trace.WriteLine("StopDevice()");

                // Handlers are detached before disposal so that a late Disconnected state cannot
                // re-enter StopDevice.
                Emul.ServerMessage -= EmulOnServerMessage;
                Emul.StateChanged -= EmulOnStateChanged;
                Emul.Dispose();
                Emul = null;
                // Invoke is synchronous, so the collection is empty before StopDevice releases
                // _sync.
                _dispatcher.Invoke((Action)(() => PropsFromServer.Clear()));
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ClientState")
            {
                // Disconnected and SendingHandShake both blank the screens. Connected records which
                // configured address the emulator reached, by property name.
                switch (ClientState)
                {
                    case ClientConnectionState.Disconnected:
                    case ClientConnectionState.SendingHandShake:
                        {
                            OnDisconnected();
                            break;
                        }

                    case ClientConnectionState.Connected:
                        {
                            if (Emul != null)
                            {
                                // If the emulator's current address matches neither configured
                                // address, CurrentActiveIp keeps its previous value.
                                if (Emul.CurrentClientIp == Info.IpAddr)
                                {
                                    CurrentActiveIp = "IpAddr";
                                }
                                else if (Emul.CurrentClientIp == Info.IpAddr2)
                                {
                                    CurrentActiveIp = "IpAddr2";
                                }
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Writes the zero buffer over every panel bitmap and clears CurrentActiveIp. Invoke waits
        /// for the Background-priority work to finish. Example: a 128x64 bitmap at 32 bits per
        /// pixel needs 128*64*32/8 = 32768 bytes.
        /// </summary>
        protected virtual void OnDisconnected()
        {
            _dispatcher.Invoke(new Action(() =>
                {
                    foreach (var element in ClientPanels.Values)
                    {
                        var bitmap = element.ScreenData;
                        if (arrClear == null)
                        {
                            arrClear = new byte[bitmap.PixelWidth * bitmap.PixelHeight * bitmap.Format.BitsPerPixel / 8];
                        }

                        bitmap.Lock();
                        // The rectangle covers the whole bitmap, and the stride comes from the
                        // panel's CalcStride for that width.
                        bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), arrClear, element.CalcStride(bitmap.PixelWidth), 0);
                        bitmap.Unlock();
                        CurrentActiveIp = null;
                    }
                }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Raised by the emulator. A Disconnected state tears down the connection through StopDevice.
        /// </summary>
        private void EmulOnStateChanged(object sender, ClientConnectionState clientState)
        {
            // ClientState is updated before teardown, so listeners see Disconnected before
            // StopDevice resets anything.
            ClientState = clientState;
            if (clientState == ClientConnectionState.Disconnected)
            {
                StopDevice();
            }
        }

        /// <summary>
        /// Each block tests one message type and returns on a match. Subclasses call this first,
        /// then test their own types.
        /// </summary>
        protected virtual void EmulOnServerMessage(object sender, ControlProtocol.Msg msg)
        {
            {
                var msgInit = msg as ControlProtocol.MsgInit;
                if (msgInit != null)
                {
                    // MsgInit and MsgSetId both overwrite DeviceId, which also changes which entry
                    // CheckPorts treats as this box.
                    Info.DeviceId = msgInit.UnitId;
                    return;
                }
            }

            {
                var msgInit = msg as ControlProtocol.MsgSetId;
                if (msgInit != null)
                {
                    Info.DeviceId = msgInit.UnitId;
                    return;
                }
            }

            {
                var msg_prop = msg as ControlProtocol.MsgSetProp;
                if (msg_prop != null)
                {
                    // The lookup runs on the calling thread. The add or update runs synchronously
                    // on the dispatcher, so a repeated name updates Val in place instead of adding
                    // a duplicate.
                    PropertyValue prop_from_server = _propsFromServer.FirstOrDefault(p => p.Name == msg_prop.Prop);
                    _dispatcher.Invoke(new Action(
                        delegate
                        {
                            if (prop_from_server == null)
                            {
                                prop_from_server = new PropertyValue(msg_prop.Prop, msg_prop.Value);
                                _propsFromServer.Add(prop_from_server);
                            }
                            else
                            {
                                prop_from_server.Val = msg_prop.Value;
                            }
                        }));
                    return;
                }
            }

            {
                var msgScreenData = msg as ControlProtocol.MsgScreen;
                if (msgScreenData != null && !Info.UnsubscribeScreenMessages)
                {
                    // The dictionary indexer throws KeyNotFoundException for an id not in
                    // ClientPanels. The explicit throw below covers a key mapped to null.
                    DeviceElementPanel panelElement = ClientPanels[msgScreenData.ScreenId];
                    if (panelElement == null)
                    {
                        throw new Exception(string.Format("Can't find screen with id='{0}'", msgScreenData.ScreenId));
                    }
                    // Screen updates that arrive after a disconnect are dropped, so they cannot
                    // redraw screens that OnDisconnected blanked.
                    if (ClientState == ClientConnectionState.Disconnected)
                    {
                        return;
                    }
                    panelElement.UpdateScreenData(msgScreenData);
                    return;
                }
            }

            {
                var msgRestart = msg as ControlProtocol.MsgRestart;
                if (msgRestart != null)
                {
                    if (ClientState == ClientConnectionState.Disconnected)
                    {
                        return;
                    }
                    MessageBox.Show(msgRestart.ToString());
                    return;
                }
            }

            {
                var msgStat = msg as ControlProtocol.MsgGetStat;
                if (msgStat != null)
                {
                    if (ClientState == ClientConnectionState.Disconnected)
                    {
                        return;
                    }
                    // Statistics are sent only while not disconnected; this is the last block, so
                    // it needs no return.
                    Emul.SendStatistics();
                }
            }
        }

        #endregion

        /// <summary>
        /// Detaches the property handler and the emulator events, then disposes the emulator
        /// without taking _sync or resetting Emul.
        /// </summary>
        public virtual void Dispose()
        {
            this.PropertyChanged -= OnPropertyChanged;
            if (Emul==null)
            {
                return;
            }
            Emul.ServerMessage -= EmulOnServerMessage;
            Emul.StateChanged -= EmulOnStateChanged;
            Emul.Dispose();
        }
    }
}
