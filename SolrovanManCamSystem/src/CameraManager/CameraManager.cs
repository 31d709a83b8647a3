/*
 * Connects a scene-based camera switching logic to other modules over the event server. Activate
 * stores the settings, connects this endpoint and subscribes to device, status and remote events
 * according to each module's name. It also builds a SwitchCameraLogic for the active scene, when
 * there is one. OnEvent then routes each incoming event by its sender's module name to handlers
 * that update the current camera, scene, mode or detector states. Outgoing requests get their
 * address from GetModuleAddress and are skipped when it returns empty. A Windows Forms timer polls
 * two player modules for progress, and their replies start a worker thread that marks or clears
 * the player's detector device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Solrovan.AirSchedule;
using Solrovan.ManCamSystem.Objects;
using Solrovan.Events;
using System.Threading;
using Solrovan.Sys;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CameraManager
{
    /// <summary>
    /// Works as an event endpoint: OnAcceptEvent and OnEvent receive traffic, and
    /// EventManager.FireEvent sends it. Everything except the constructor depends on Activate
    /// having set Settings and EventSubscription first.
    /// </summary>
    public class CameraManager : IEventEndPoint
    {
        /// <summary>
        /// Event type strings shared with the other modules. The "status" constant is also reused
        /// as the value name that carries a channel's state in UpdateMicrophoneStatus.
        /// </summary>
        private const string GetDeviceEventName = "get_device_list";
        private const string DevicesEventName = "devices_list";
        private const string StatusEventName = "status";
        private const string SetStatusEventName = "set_status";
        private const string GetStatusEventName = "get_status";
        private const string PlayTitrationEventName = "remote_play_titration";
        private const string PlayMovieClipEventName = "remote_play_movie_clip";

        /// <summary>
        /// Settings supplies the scene manager, detector manager, module address list and the
        /// camera control plugin name; nearly every method dereferences it.
        /// </summary>
        private SceneManagerSettings Settings;
        /// <summary>
        /// Stays null until an active scene exists at activation, which is why most handlers return
        /// early when it is null.
        /// </summary>
        private SwitchCameraLogic SwitchLogic;
        private IEventServerConnection EventSubscription;

        /// <summary>
        /// Ticks on the UI message loop once started, and each tick asks both player modules for a
        /// progress notification.
        /// </summary>
        private System.Windows.Forms.Timer XPlayerTimerNotify = new System.Windows.Forms.Timer();

        public event SwitchView OnSwitchCamera;
        public event SwitchViewPreset OnSwitchCameraPreset;
        public event ReceiveDevicesList OnReceiveDevicesList;
        public event ActivePresetChanged OnActivePresetChanged;
        public event ModeChanged OnModeChanged;

        /// <summary>
        /// The last element reported by each player. ExtractPlayerData hands back the same object
        /// when the element has not changed, so OnEvent can compare references to spot a new
        /// element.
        /// </summary>
        private PlayerElem CurrentPlayerElem;
        private PlayerElem CurrentBackgroundPlayerElem;
        /// <summary>
        /// Time of the last OnSwitchCamera raise. OnSwitchView compares it with VaddioSwitchDelay,
        /// which is counted in seconds.
        /// </summary>
        private DateTime LastVaddioCameraSwitch = DateTime.Now;
        private int VaddioSwitchDelay = 10;

        /// <summary>
        /// At most one player check thread runs at a time; StartPlayerCheckState drops new requests
        /// while this thread reports Running.
        /// </summary>
        private Thread PlayerCheckStateThread;

        private bool isActive;

        /// <summary>
        /// Records which player, if any, currently drives the detector device. PlayerCheckState
        /// writes it from the worker thread, and OnEvent reads it to decide whether a stop or a new
        /// element needs a check.
        /// </summary>
        private ActivePlayer ActivePlayerType;

        /// <summary>
        /// Only wires the timer handler. The timer is started by ActivateSwitchLogic, and only when
        /// an active scene exists.
        /// </summary>
        public CameraManager()
        {
            XPlayerTimerNotify.Tick += OnXPlayerTimerNotifyTick;
        }

        #region Properties

        public bool IsActive
        {
            get { return this.isActive; }
        }

        /// <summary>
        /// Minimum gap in seconds between two OnSwitchCamera raises. Changing it takes effect at
        /// the next switch, and at the next SwitchMonitorStart for the initial offset.
        /// </summary>
        public int CameraSwitchDelay
        {
            get { return VaddioSwitchDelay; }
            set { VaddioSwitchDelay = value; }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The order matters here. Settings must be stored before ReSubscribeEvents reads the
        /// module list, and the connection must exist because ReSubscribeEvents calls UnSubscribe
        /// on it without a null check.
        /// </summary>
        public void Activate(SceneManagerSettings settings, bool automaticMode)
        {
            Settings = settings;

            EventSubscription = EventManager.Connect(this, "MAIN_THREAD");
            ReSubscribeEvents();
            ActivateSwitchLogic(automaticMode);
        }

        /// <summary>
        /// With no active scene, isActive stays false and nothing else happens: no switch logic, no
        /// timer and no status push. In automatic mode the switch monitor starts. In manual mode a
        /// get_status request goes to camera control instead, and its "status" reply sets the
        /// current camera through UpdateActiveDevice.
        /// </summary>
        private void ActivateSwitchLogic(bool automaticMode)
        {
            ISceneItem scene = Settings.SceneManager.GetActiveScene();
            isActive = scene != null;

            if (scene == null)
            {
                return;
            }

            SwitchLogic = new SwitchCameraLogic(scene);
            SwitchLogic.CurrentCamera.AutomaticMode = automaticMode;
            SwitchLogic.OnSwitchView += OnSwitchView;
            SwitchLogic.OnEnterTitration += OnEnterTitration;

            if (SwitchLogic.CurrentCamera.AutomaticMode)
            {
                SwitchMonitorStart();
            }
            else
            {
                GetActiveDevice();
            }

            // 10000 ms, so both players are polled for progress every ten seconds while the logic
            // is active.
            XPlayerTimerNotify.Interval = 10000;
            XPlayerTimerNotify.Start();

            // Tells the remote manager the starting mode, camera, scene list and device list.
            UpdateActiveDeviceOnRemoteControl();

            ApplyDefaultPresetToSceneCameras(scene);
        }

        /// <summary>
        /// Raises OnSwitchCameraPreset once for each device map with a default preset id. Maps
        /// without a preset or with an empty id are skipped, and nothing happens when no handler is
        /// attached.
        /// </summary>
        private void ApplyDefaultPresetToSceneCameras(ISceneItem scene)
        {
            if (scene == null || scene.DeviceMapItems == null)
            {
                return;
            }

            // The handler is copied to a local first, so all the loop's calls go to the delegate
            // that existed when the check was made.
            var handler = OnSwitchCameraPreset;
            if (handler != null)
            {
                foreach (DeviceMap deviceMap in scene.DeviceMapItems)
                {
                    if (deviceMap.DefaultCameraPreset != null && !string.IsNullOrEmpty(deviceMap.DefaultCameraPreset.Id))
                    {
                        handler(deviceMap.DefaultCameraPreset.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when activation found no scene, because then the timer was never started
        /// and SwitchLogic was never built. SwitchLogic is unhooked but not cleared, so later calls
        /// still see the old instance.
        /// </summary>
        private void DeactivateSwitchLogic()
        {
            if (!isActive)
            {
                return;
            }

            XPlayerTimerNotify.Stop();

            if (SwitchLogic != null)
            {
                SwitchLogic.OnEnterTitration -= OnEnterTitration;
                SwitchLogic.OnSwitchView -= OnSwitchView;
                SwitchMonitorStop();
            }

            isActive = false;
        }

        /// <summary>
        /// Unsubscribes before disconnecting, and disconnects only while still connected. Clearing
        /// EventSubscription means ReSubscribeEvents cannot run again until the next Activate.
        /// </summary>
        public void Deactivate()
        {
            if (EventSubscription != null)
            {
                EventSubscription.UnSubscribe();
            }

            if ((EventSubscription != null) && EventSubscription.Connected)
            {
                EventSubscription.Disconnect();
            }

            EventSubscription = null;

            DeactivateSwitchLogic();
        }

        /// <summary>
        /// Has no effect in manual mode. Before starting, it clears the player tracking. It also
        /// backdates the last-switch time by the delay, so the first switch after a start already
        /// passes the gap check in OnSwitchView. For example, with a delay of 10 the elapsed time
        /// is just over 10 seconds at once.
        /// </summary>
        public void SwitchMonitorStart()
        {
            if (SwitchLogic == null)
            {
                return;
            }

            if (!SwitchLogic.CurrentCamera.AutomaticMode)
            {
                return;
            }

            ActivePlayerType = ActivePlayer.None;
            CurrentPlayerElem = null;
            LastVaddioCameraSwitch = DateTime.Now - new TimeSpan(0, 0, VaddioSwitchDelay);
            SwitchLogic.MonitorStart();
        }

        public void SwitchMonitorStop()
        {
            if (SwitchLogic == null)
            {
                return;
            }

            SwitchLogic.MonitorStop();
        }

        /// <summary>
        /// Brings the monitor in line with the mode. Entering automatic mode first hands the
        /// remembered ActiveSceneId back to the scene manager and then starts the monitor. Leaving
        /// automatic mode stops it. When mode and monitor state already match, nothing is done.
        /// </summary>
        private void CheckSwitchMonitorState()
        {
            if (SwitchLogic == null)
            {
                return;
            }

            if (SwitchLogic.CurrentCamera.AutomaticMode && !SwitchLogic.SwitchMonitorState)
            {
                Settings.SceneManager.SetActiveScene(SwitchLogic.CurrentCamera.ActiveSceneId);
                SwitchMonitorStart();
            }
            else if (!SwitchLogic.CurrentCamera.AutomaticMode && SwitchLogic.SwitchMonitorState)
            {
                SwitchMonitorStop();
            }
        }

        /// <summary>
        /// Get modules adresses
        /// Subscribe to events
        /// </summary>
        public void ReSubscribeEvents()
        {
            // Drops every earlier subscription so repeated calls do not stack duplicates. This
            // needs a live connection from Activate.
            EventSubscription.UnSubscribe();

            // Only modules of the SolrovanEvt address type are subscribed. Module names not listed
            // in the switch get no subscription.
            foreach (IModuleAddress mAddr in Settings.ModuleAddressManager.ModuleList.FindAll(x => x.AddressType == ModuleAddressType.SolrovanEvt))
            {
                EvtAddress evtAddr = new EvtAddress(mAddr.Address);

                switch (mAddr.ModuleName)
                {
                    // These four driver modules report both the device list and the active camera
                    // status.
                    case "BMDriverManagerPlugin":
                    case "DeviceEmulatorPlugin":
                    case "SkylarkManagerDriverPlugin":
                    case "OradDriverManagerPlugin":
                        EventSubscription.Subscribe(DevicesEventName, null, evtAddr.Module, evtAddr.Host);
                        EventSubscription.Subscribe(StatusEventName, null, evtAddr.Module, evtAddr.Host);
                        break;
                    // The detector module sends channel states and the caption module sends
                    // titration commands, both as "status" events.
                    case "SignalDetectorManagerPlugin":
                    case "CaptionManagerPlugin":
                        EventSubscription.Subscribe(StatusEventName, null, evtAddr.Module, evtAddr.Host);
                        break;
                    // The remote manager sends set_status to push a new mode, scene or camera, and
                    // get_status to ask for a fresh status report.
                    case "RemoteManagerPlugin":
                        EventSubscription.Subscribe(SetStatusEventName, null, evtAddr.Module, evtAddr.Host);
                        EventSubscription.Subscribe(GetStatusEventName, null, evtAddr.Module, evtAddr.Host);
                        break;
                }
            }
        }

        /// <summary>
        /// The three arguments are packed into a list in a fixed order (address, element, player
        /// type), because PlayerCheckState unpacks them by position.
        /// </summary>
        private void StartPlayerCheckState(string playerAddr, PlayerElem playerElem, ActivePlayer activePlayer)
        {
            if (PlayerCheckStateThread != null && PlayerCheckStateThread.ThreadState == ThreadState.Running)
            {
                return;
            }

            List<object> tParams = new List<object>();
            tParams.Add(playerAddr);
            tParams.Add(playerElem);
            tParams.Add(activePlayer);

            PlayerCheckStateThread = new Thread(PlayerCheckState);
            PlayerCheckStateThread.Name = "CheckPlayerStateThread";
            PlayerCheckStateThread.Start(tParams);
        }

        /// <summary>
        /// Runs on the worker thread. It resolves the player address to a detector and that
        /// detector to a device in the switch logic. A video element with a position above zero
        /// marks the device as needing a camera, adding a PlayerView when the logic has no device
        /// for the detector yet, and records the player type. Any other element, including a null
        /// one, puts an existing active device back to NotActive and clears the player type. Each
        /// lookup that fails ends the method silently, and exceptions are only logged.
        /// </summary>
        private void PlayerCheckState(object arg)
        {
            try
            {
                if (arg == null)
                {
                    return;
                }

                List<object> tArgs = (List<object>)arg;
                // The caller always sends exactly three items; any other count means the argument
                // list is not the expected one.
                if (tArgs.Count != 3)
                {
                    return;
                }

                string detectorAddr = (string)tArgs[0];
                if (string.IsNullOrEmpty(detectorAddr))
                {
                    return;
                }

                ICustomItem detector = Settings.DetectorManager.Find(detectorAddr);
                if (detector == null)
                {
                    return;
                }

                if (SwitchLogic == null)
                {
                    return;
                }

                IDevice physDevice = SwitchLogic.FindDevice(detector.Id);

                PlayerElem playerElem = (PlayerElem)tArgs[1];
                ActivePlayer activePlayer = (ActivePlayer)tArgs[2];
                if (playerElem != null && playerElem.playingElem == PlayingElem.Video && playerElem.posS10 > 0) // elem match video and need to be notified
                {
                    ICustomItem physDetector = Settings.DetectorManager.Find(detectorAddr);
                    if (physDetector == null)
                    {
                        DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can`t find detector with id {0}", detectorAddr), EVT_LOG_TYPE.DL_ERROR);
                        return;
                    }
                    if (physDevice == null)
                    {
                        // The new PlayerView is bound to the first device map in the active scene
                        // that is linked to this detector.
                        DeviceMap sceneDeviceMap = this.SwitchLogic.ActiveScene.GetFirstDeviceForDetector(physDetector.Id);
                        SwitchLogic.AddDevice(new PlayerView(sceneDeviceMap, physDetector));
                    }
                    else
                    {
                        physDevice.UpdateState(DetectorState.NeedMapToCamera);
                    }

                    ActivePlayerType = activePlayer;
                }
                else
                {
                    // The device is only reset when it is not already NotActive, so repeated stop
                    // reports leave ActivePlayerType alone.
                    if (physDevice != null && physDevice.State != DetectorState.NotActive)
                    {
                        ActivePlayerType = ActivePlayer.None;
                        physDevice.UpdateState(DetectorState.NotActive);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Exception in PlayerCheckState:{0}", ex.Message), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        #endregion

        /// <summary>
        /// None means no player drives the detector device. Default is the main player and
        /// Background is the background player.
        /// </summary>
        private enum ActivePlayer
        {
            None,
            Default,
            Background
        }
        #region IEndPoint Interface

        public string EventEndPointName
        {
            get
            {
                return "SceneManagerPlugin";
            }
        }

        /// <summary>
        /// Accepts every event; filtering by sender happens in OnEvent.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        #endregion

        #region IEventEndPoint Interface

        /// <summary>
        /// Always returns null, so no reply event is produced. Events from this endpoint's own name
        /// are dropped to ignore its own broadcasts. Each module entry whose address equals the
        /// sender is handled in turn, and inside the switch "continue" moves on to the next module
        /// entry.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            if (evt.Sender == EventEndPointName)
            {
                return null;
            }

            foreach (IModuleAddress mAddr in Settings.ModuleAddressManager.ModuleList)
            {
                if (evt.Sender != mAddr.Address)
                {
                    continue;
                }

                switch (mAddr.ModuleName)
                {
                    case "BMDriverManagerPlugin":
                    case "DeviceEmulatorPlugin":
                    case "SkylarkManagerDriverPlugin":
                    case "OradDriverManagerPlugin":
                        // A devices_list reply to ReceiveDevices is forwarded to
                        // OnReceiveDevicesList. A status report sets the current camera and then
                        // echoes the new state to the remote manager.
                        if (evt.Type == DevicesEventName)
                        {
                            UpdateDevicesList(evt);
                        }

                        if (evt.Type == StatusEventName)
                        {
                            UpdateActiveDevice(evt);
                            UpdateActiveDeviceOnRemoteControl();
                        }
                        break;
                    case "RemoteManagerPlugin":
                        if (evt.Type == GetStatusEventName)
                        {
                            UpdateActiveDeviceOnRemoteControl();
                        }

                        // The remote's mode, scene and camera are applied first. In manual mode
                        // the chosen virtual camera's physical id is then sent to camera control,
                        // and nothing is sent if the camera has no physical mapping.
                        if (evt.Type == SetStatusEventName)
                        {
                            GetActiveDeviceFromRemoteControl(evt);

                            // change active camera if control mode
                            if (SwitchLogic != null && !SwitchLogic.CurrentCamera.AutomaticMode)
                            {
                                DeviceMap virtualDevice = SwitchLogic.ActiveScene.GetVirtualDevice(SwitchLogic.CurrentCamera.ActiveCameraId);
                                if (virtualDevice != null && virtualDevice.PhysDevice != null)
                                {
                                    SetActiveDevice(virtualDevice.PhysDevice.Id);
                                }
                            }
                        }

                        if (evt.Type == PlayTitrationEventName)
                        {
                            TitrateDeviceFromRemoteControl(evt);
                        }

                        if (evt.Type == PlayMovieClipEventName)
                        {
                            PlayMovieClipFromRemoteControl(evt);
                        }
                        break;
                    case "SignalDetectorManagerPlugin":
                        if (evt.Type == StatusEventName)
                        {
                            UpdateMicrophoneStatus(evt);
                        }
                        break;
                    // Every event from the caption module counts as a titration command, whatever
                    // its type. ExecuteTitrationCmd ignores it unless remote mode is on.
                    case "CaptionManagerPlugin":
                        ExecuteTitrationCmd(evt);
                        break;
                    // Position zero means the main player has no running element. Its stored
                    // element is cleared, and a check that will deactivate the device runs only
                    // when the main player owned it. A nonzero position with a different element
                    // object, or with no player active, records the element and checks it as the
                    // main player.
                    case "NotifyPlayer":
                        {
                            PlayerElem playerElem = ExtractPlayerData(evt, CurrentPlayerElem);
                            if (playerElem.posS10 == 0)
                            {
                                if (CurrentPlayerElem != null)
                                {
                                    CurrentPlayerElem.Clear();
                                }
                                if (ActivePlayerType != ActivePlayer.Default)
                                {
                                    continue;
                                }

                                StartPlayerCheckState(mAddr.Address, playerElem, ActivePlayerType);
                            }
                            else if (CurrentPlayerElem != playerElem || ActivePlayerType == ActivePlayer.None)
                            {
                                CurrentPlayerElem = playerElem;
                                StartPlayerCheckState(mAddr.Address, playerElem, ActivePlayer.Default);
                            }
                        }
                        break;
                    case "NotifyBackgroundPlayer":
                        // The background player is only considered while the main player has an
                        // element that is audio at a position above zero. If the main player is
                        // empty and nothing is active, a check with that empty element still runs,
                        // to reset the device.
                        if (CurrentPlayerElem == null) // don`t neet to do anything until the default player is not active
                        {
                            continue;
                        }

                        // Both players share the main player's module address as the detector key,
                        // so they drive the same detector device.
                        string detectorAddress = GetModuleAddress("NotifyPlayer");
                        if (CurrentPlayerElem.IsEmpty() && ActivePlayerType == ActivePlayer.None)
                        {
                            StartPlayerCheckState(detectorAddress, CurrentPlayerElem, ActivePlayer.None);
                            continue;
                        }

                        if (CurrentPlayerElem.playingElem == PlayingElem.Video || CurrentPlayerElem.playingElem == PlayingElem.None)
                        {
                            continue;
                        }

                        if (CurrentPlayerElem.playingElem == PlayingElem.Audio && CurrentPlayerElem.posS10 == 0)
                        {
                            continue;
                        }

                        if (string.IsNullOrEmpty(detectorAddress))
                        {
                            DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Can`t find NotifyPlayer module address in background handler", EVT_LOG_TYPE.DL_ERROR);
                            continue;
                        }
                        else
                        {
                            PlayerElem playerElem = ExtractPlayerData(evt, CurrentBackgroundPlayerElem);
                            // Whatever the schedule lookup found, a background element always
                            // counts as video.
                            playerElem.playingElem = PlayingElem.Video;

                            // A stopped background player clears its element and resets the device
                            // only if the background player held it.
                            if (playerElem.posS10 == 0)
                            {
                                if (CurrentBackgroundPlayerElem != null)
                                {
                                    CurrentBackgroundPlayerElem.Clear();
                                }

                                if (ActivePlayerType == ActivePlayer.Background)
                                {
                                    StartPlayerCheckState(detectorAddress, CurrentBackgroundPlayerElem, ActivePlayerType);
                                }

                                continue;
                            }
                            if (CurrentBackgroundPlayerElem == playerElem && ActivePlayerType != ActivePlayer.None)
                            {
                                continue;
                            }

                            CurrentBackgroundPlayerElem = playerElem;

                            StartPlayerCheckState(detectorAddress, playerElem, ActivePlayer.Background);
                        }

                        break;
                }
            }
            return null;
        }

        #endregion

        #region Access methods

        /// <summary>
        /// Stores the plugin name in Settings before sending. This choice also redirects the later
        /// set_status and get_status requests from SetActiveDevice and GetActiveDevice. The list
        /// comes back later as a devices_list event.
        /// </summary>
        public void ReceiveDevices(string cameraControlPlugin)
        {
            Settings.CameraControlPlugin = cameraControlPlugin;
            string address = GetModuleAddress(Settings.CameraControlPlugin);
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = GetDeviceEventName;
            evt.Receiver = address;
            EventManager.FireEvent(evt);
        }

        private void SetActiveDevice(string deviceId)
        {
            string address = GetModuleAddress(Settings.CameraControlPlugin);
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = SetStatusEventName;
            evt.Receiver = address;
            evt.SetValue("active_camera", deviceId);
            EventManager.FireEvent(evt);
        }

        private void GetActiveDevice()
        {
            string address = GetModuleAddress(Settings.CameraControlPlugin);
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = GetStatusEventName;
            evt.Receiver = address;
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Converts the physical camera id reported by camera control into the id of the virtual
        /// device mapped to it. An unknown or unmapped id sets the current camera to an empty id.
        /// </summary>
        private void UpdateActiveDevice(IEvent evt)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            string id = string.Empty;
            string activeDeviceId = Convert.ToString(evt.GetValue("active_camera"));
            DeviceMap physDevice = SwitchLogic.ActiveScene.GetPhysicalDevice(activeDeviceId);

            if (physDevice != null && physDevice.VirtualDevice != null)
            {
                id = physDevice.VirtualDevice.Id;
            }

            SwitchLogic.CurrentCamera.ActiveCameraId = id;
        }

        /// <summary>
        /// Builds one PhysDevice for each "device" container from its "id" and "name" values. A
        /// container missing either value still adds a device with that field unset. The event is
        /// raised even when the list comes out empty.
        /// </summary>
        private void UpdateDevicesList(IEvent evt)
        {
            List<ICustomItem> deviceList = new List<ICustomItem>();
            foreach (IValueContainer devElem in evt)
            {
                if (devElem.ContainerName == "device")
                {
                    ICustomItem device = new PhysDevice();
                    foreach (IValue value in devElem.Values)
                    {
                        if (value.Name == "id")
                        {
                            device.Id = value.Value.ToString();
                        }

                        if (value.Name == "name")
                        {
                            device.Name = value.Value.ToString();
                        }
                    }

                    deviceList.Add(device);
                }
            }

            if (OnReceiveDevicesList != null)
            {
                OnReceiveDevicesList(deviceList);
            }
        }

        #region Remote Control

        /// <summary>
        /// Sends the remote manager a full snapshot: mode as 0 or 1, the active virtual camera, the
        /// scene id and the auto preset control flag. One "presets" node is added per scene and one
        /// "devices" node per used video device. If the current camera id matches no device map,
        /// active_camera goes out empty. Any exception is logged and the status is not sent.
        /// </summary>
        private void UpdateActiveDeviceOnRemoteControl()
        {
            try
            {
                if (SwitchLogic == null)
                {
                    return;
                }

                string address = GetModuleAddress("RemoteManagerPlugin");
                if (string.IsNullOrEmpty(address))
                {
                    return;
                }

                string activeDeviceId = string.Empty;
                DeviceMap virtualDevice = SwitchLogic.ActiveScene.GetVirtualDevice(SwitchLogic.CurrentCamera.ActiveCameraId);
                if (virtualDevice != null)
                {
                    if (virtualDevice.VirtualDevice == null)
                    {
                        DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "UpdateActiveDeviceOnRemoteControl. VirtualDevice is NULL", EVT_LOG_TYPE.DL_ERROR);
                        return;
                    }
                    activeDeviceId = virtualDevice.VirtualDevice.Id;
                }

                IEvent evt = EventManager.CreateFentetorEvent();
                evt.Sender = this.EventEndPointName;
                evt.Type = StatusEventName;
                evt.Receiver = address;

                evt.SetValue("mode", Convert.ToInt32(SwitchLogic.CurrentCamera.AutomaticMode));
                evt.SetValue("active_camera", activeDeviceId);

                evt.SetValue("auto_camera", SwitchLogic.CurrentCamera.ActiveCameraId);

                evt.SetValue("real_camera", SwitchLogic.CurrentCamera.ActiveCameraId);

                evt.SetValue("active_scene_id", SwitchLogic.ActiveScene.Id);

                evt.SetValue("auto_camera_preset_ctrl", Convert.ToInt32(SwitchLogic.CurrentCamera.AutoCameraCtrl));

                foreach (SceneItem scene in Settings.SceneManager.SceneItems)
                {
                    IValueContainer vc = evt.CreateNode("presets", "");
                    vc.SetValue("id", scene.Id);
                    vc.SetValue("name", scene.Name);
                }

                foreach (DeviceMap deviceMap in SwitchLogic.ActiveScene.DeviceMapItems)
                {
                    // Device maps marked NotUsed or without a virtual device are left out of the
                    // remote's device list. So is any virtual device that is not a VideoDevice.
                    if (deviceMap.SourceType == VideoSourceType.NotUsed || deviceMap.VirtualDevice == null)
                    {
                        continue;
                    }

                    VideoDevice vDev = deviceMap.VirtualDevice as VideoDevice;
                    if (vDev != null)
                    {
                        IValueContainer vc = evt.CreateNode("devices", "");
                        vc.SetValue("id", vDev.Id);
                        vc.SetValue("name", vDev.Name);
                        vc.SetValue("type", Convert.ToInt32(vDev.DeviceType).ToString());
                    }
                }

                EventManager.FireEvent(evt);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, ex.Message, EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Works only in manual mode. It finds the titration item bound to the current camera and
        /// sends its text through OnEnterTitration under the scene's titration action name. The
        /// incoming event's contents are not read.
        /// </summary>
        private void TitrateDeviceFromRemoteControl(IEvent evt)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            if (SwitchLogic.CurrentCamera.AutomaticMode)
            {
                return;
            }

            string camId = SwitchLogic.CurrentCamera.ActiveCameraId;
            ISceneItem scene = SwitchLogic.ActiveScene;
            if (scene == null)
            {
                return;
            }

            TitrationItem titrationItem = scene.TitrationItems.Find(x => x.DeviceId == camId);
            if (titrationItem == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can`t find titration item for camera {0}", camId), EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            OnEnterTitration(scene.ViewLogicParam.TitrationAction, titrationItem.ToString());
        }

        private void PlayMovieClipFromRemoteControl(IEvent evt)
        {
            string actionName = Convert.ToString(evt.GetValue("action_name"));
            PlayMovieClip(actionName);
        }

        /// <summary>
        /// All values are read from the event before the null check. Scene and mode changes are
        /// worked out against the old state, before it is overwritten. The scene is only switched
        /// when a scene was already active and the id differs. After that the monitor is brought in
        /// line with the new mode, then the preset and mode events are raised, the mode event only
        /// on a real change.
        /// </summary>
        private void GetActiveDeviceFromRemoteControl(IEvent evt)
        {
            bool newAutomaticMode = Convert.ToBoolean(evt.GetValue("mode"));
            string activeSceneId = Convert.ToString(evt.GetValue("active_scene_id"));
            string activeDeviceId = Convert.ToString(evt.GetValue("active_camera"));
            bool remoteMode = Convert.ToBoolean(evt.GetValue("remote_mode"));
            bool autoCameraPresetCtrl = Convert.ToBoolean(evt.GetValue("auto_camera_preset_ctrl"));

            if (SwitchLogic == null)
            {
                return;
            }

            string realCameraId = SwitchLogic.CurrentCamera.RealCameraId;
            string autoCameraId = SwitchLogic.CurrentCamera.AutoCameraId;
            bool sceneChanged = (SwitchLogic.ActiveScene != null) && (activeSceneId != SwitchLogic.ActiveScene.Id);
            bool modeChanged = SwitchLogic.CurrentCamera.AutomaticMode != newAutomaticMode;

            SwitchLogic.CurrentCamera.ActiveSceneId = activeSceneId;
            SwitchLogic.CurrentCamera.AutomaticMode = newAutomaticMode;
            SwitchLogic.CurrentCamera.RemoteMode = remoteMode;
            SwitchLogic.CurrentCamera.RealCameraId = realCameraId;
            SwitchLogic.CurrentCamera.AutoCameraId = autoCameraId;
            SwitchLogic.CurrentCamera.ActiveCameraId = activeDeviceId;
            SwitchLogic.CurrentCamera.AutoCameraCtrl = autoCameraPresetCtrl;

            if (sceneChanged)
            {
                ChangeActiveScene(activeSceneId);
            }

            CheckSwitchMonitorState();

            if (sceneChanged && OnActivePresetChanged != null)
            {
                OnActivePresetChanged(Settings.SceneManager.GetActiveScene());
            }

            if (modeChanged && OnModeChanged != null)
            {
                OnModeChanged(newAutomaticMode ? ModeType.Automatic : ModeType.Manual);
            }
        }

        /// <summary>
        /// Asks the detector module for its channel states. The answer arrives as a "status" event
        /// that OnEvent passes to UpdateMicrophoneStatus.
        /// </summary>
        private void GetMicrophoneStatus()
        {
            string address = GetModuleAddress("SignalDetectorManagerPlugin");
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = GetStatusEventName;
            evt.Receiver = address;
            EventManager.FireEvent(evt);
        }

        #endregion

        #endregion

        /// <summary>
        /// Runs on the UI thread. Each tick re-requests progress from both players, so their
        /// replies keep arriving while the logic is active.
        /// </summary>
        private void OnXPlayerTimerNotifyTick(object sender, EventArgs e)
        {
            SendProgressNotifyEvent("NotifyPlayer");
            SendProgressNotifyEvent("NotifyBackgroundPlayer");
        }

        /// <summary>
        /// Sends an ASK_NOTIFY for PROGRESS notifications with the fixed NOTIFY_MS and
        /// NOTIFY_DIRECT values. It is skipped when the player module has no address.
        /// </summary>
        private void SendProgressNotifyEvent(string player)
        {
            string address = GetModuleAddress(player);
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = "ASK_NOTIFY";
            evt.Receiver = address;
            evt.SetValue("NOTIFY_NAME", "PROGRESS");
            evt.SetValue("NOTIFY_MS", 20000);
            evt.SetValue("NOTIFY_DIRECT", 1);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Maps each "channel" container to a detector and a state. True gives Activating, false
        /// gives NotActive, and a missing value leaves None. Channels whose id matches no detector
        /// are logged and skipped. Two channels that resolve to the same detector make
        /// Dictionary.Add throw. The collected states are passed to the switch logic in one call.
        /// </summary>
        private void UpdateMicrophoneStatus(IEvent evt)
        {
            Dictionary<ICustomItem, DetectorState> list = new Dictionary<ICustomItem, DetectorState>();

            foreach (IValueContainer chElem in evt)
            {
                if (chElem.ContainerName == "channel")
                {
                    string id = string.Empty;
                    DetectorState state = DetectorState.None;
                    foreach (IValue value in chElem.Values)
                    {
                        if (value.Name == "id")
                        {
                            id = value.Value.ToString();
                        }

                        if (value.Name == StatusEventName)
                        {
                            state = Convert.ToBoolean(value.Value) ? DetectorState.Activating : DetectorState.NotActive;
                        }
                    }

                    ICustomItem detector = this.Settings.DetectorManager.Find(id);
                    if (detector == null)
                    {
                        DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can`t find detector for id {0}", id), EVT_LOG_TYPE.DL_ERROR);
                        continue;
                    }
                    list.Add(detector, state);
                }
            }

            if (SwitchLogic != null)
            {
                SwitchLogic.UpdateDetectorsStatus(list);
            }
        }

        /// <summary>
        /// Reads only the first element (ELEM_0) of the PROGRESS node. A missing node, zero ELEMS
        /// or a missing ELEM_0 returns an empty new element. When the element matches the current
        /// one, by equal nonzero id or by equal title and artist, the current object is returned
        /// with only its position updated. Otherwise the schedule is searched to set playingElem to
        /// Video or Audio.
        /// </summary>
        private PlayerElem ExtractPlayerData(IEvent evt, PlayerElem currentElement)
        {
            PlayerElem result = new PlayerElem();
            IValueContainer progress = evt.FindNode("PROGRESS");
            if (progress == null)
            {
                return result;
            }

            int elems = Convert.ToInt32(progress.GetValue("ELEMS"));
            if (elems == 0)
            {
                return result;
            }

            IValueContainer elem0 = progress.FindNode("ELEM_0");
            if (elem0 == null)
            {
                return result;
            }

            result.elemId = Convert.ToInt64(elem0.GetValue("ID"));
            result.blkId = Convert.ToInt64(elem0.GetValue("BLOCK_ID"));
            result.blkFileName = Convert.ToString(elem0.GetValue("BLK_FILE_NAME"));
            result.elemType = Convert.ToInt32(elem0.GetValue("ELEM_TYPE"));
            result.title = Convert.ToString(elem0.GetValue("NAME"));
            result.artist = Convert.ToString(elem0.GetValue("ARTIST"));
            result.posS10 = Convert.ToInt32(elem0.GetValue("POS_S10"));

            if (currentElement != null)
            {
                bool sameId = currentElement.elemId == result.elemId;
                bool sameTitle = currentElement.title == result.title && currentElement.artist == result.artist;
                if (((sameId) && (result.elemId != 0)) || sameTitle) // elem is the same, we need only re-calc position in it
                {
                    currentElement.posS10 = result.posS10;
                    return currentElement;
                }
            }

            // The block file name is split from its end. For "A\B\C\D" the block name is "D", the
            // date segment is "C" and the schedule folder path is "A\B". A name with fewer than
            // two backslashes returns the element without a media type.
            int datesDelim = result.blkFileName.LastIndexOf('\\');
            if (datesDelim == -1)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "ExtractPlayerData. Bad blkFileName", EVT_LOG_TYPE.DL_WARN);
                return result;
            }
            string blkName = result.blkFileName.Substring(datesDelim + 1, result.blkFileName.Length - datesDelim - 1);
            string datesTemp = result.blkFileName.Substring(0, datesDelim);
            int dateBegIndex = datesTemp.LastIndexOf('\\');
            if (dateBegIndex == -1)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "ExtractPlayerData. Bad dateBegIndex.", EVT_LOG_TYPE.DL_WARN);
                return result;
            }

            string blocDate = datesTemp.Substring(dateBegIndex + 1, datesDelim - dateBegIndex - 1);
            string folderInternalPath = datesTemp.Substring(0, dateBegIndex);

            // The date segment must parse with DateTime.Parse, or the exception leaves this method
            // and reaches OnEvent's caller.
            DateTime playerDate = DateTime.Parse(blocDate);
            IScheduleFolder metaFolder = ScheduleManager.GetScheduleFolder(folderInternalPath);
            if (metaFolder == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("ExtractPlayerData. Try to get schedule folder: {0}. IScheduleFolder is null.", folderInternalPath), EVT_LOG_TYPE.DL_WARN);
                return result;
            }
            ISchedule metaSchedule = metaFolder.OpenSchedule(playerDate);
            if (metaSchedule == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("ExtractPlayerData. Try to load schedule on date {0}. ISchedule is null.", playerDate.ToShortDateString()), EVT_LOG_TYPE.DL_WARN);
                return result;
            }
            // Only the first block whose file name matches, ignoring case, is searched. The
            // element is found by its id within that block, and if no id matches, playingElem
            // stays as the new element set it.
            foreach (IScheduleBlock block in metaSchedule.Blocks)
            {
                if (block.FileName.ToLower() != result.blkFileName.ToLower()) // file name - look in other's blocks
                {
                    continue;
                }

                foreach (IMediaElem elem in block.Elements)
                {
                    if ((long)elem.IdInScheduleBlock == result.elemId)
                    {
                        result.playingElem = elem.IsVideo ? PlayingElem.Video : PlayingElem.Audio;
                        break;
                    }
                }

                break;
            }

            metaSchedule.Dispose();
            return result;
        }

        /// <summary>
        /// Applies titration commands only while remote mode is on. SetScene, ChangeCamera and
        /// ChangeMode are run in order, and any other command is ignored. The status push and the
        /// monitor check come afterwards, because ChangeCCMMode only flips the flag and leaves
        /// starting or stopping the monitor to CheckSwitchMonitorState.
        /// </summary>
        private void ExecuteTitrationCmd(IEvent evt)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            if (!SwitchLogic.CurrentCamera.RemoteMode)
            {
                return;
            }

            TitrationAction titrationAction = TitrationAction.PopFromEvent(evt);
            foreach (SimpleTitrationAction simpleAction in titrationAction.SimpleActions)
            {
                switch (simpleAction.Cmd)
                {
                    case "SetScene":
                        ChangePreset(simpleAction);
                        break;
                    case "ChangeCamera":
                        ChangeCCMCamera(simpleAction);
                        break;
                    case "ChangeMode":
                        ChangeCCMMode(simpleAction);
                        break;
                }
            }

            UpdateActiveDeviceOnRemoteControl();
            CheckSwitchMonitorState();
        }

        #region Titration Action from Remote

        /// <summary>
        /// Clears every scene's active flag before activating the new one, then points the switch
        /// logic at the scene found by id. In automatic mode the monitor is restarted so it runs
        /// against the new scene. The new scene's default camera presets are applied last.
        /// </summary>
        private void ChangeActiveScene(string sceneId)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            Settings.SceneManager.ResetAllActiveState();
            Settings.SceneManager.SetActiveScene(sceneId);
            SwitchLogic.ActiveScene = Settings.SceneManager.FindScene(sceneId);

            if (OnActivePresetChanged != null)
            {
                OnActivePresetChanged(Settings.SceneManager.GetActiveScene());
            }

            if (SwitchLogic.CurrentCamera.AutomaticMode)
            {
                SwitchMonitorStop();
                SwitchMonitorStart();
            }

            ApplyDefaultPresetToSceneCameras(SwitchLogic.ActiveScene);
        }

        /// <summary>
        /// Only the first "Scene" parameter counts. Its value is a scene name, not an id. Nothing
        /// changes if the name is unknown, no scene is active, or it already names the active
        /// scene.
        /// </summary>
        private void ChangePreset(SimpleTitrationAction simpleAction)
        {
            foreach (KeyValuePair<string, string> curPair in simpleAction.Params)
            {
                if (curPair.Key == "Scene")
                {
                    if (SwitchLogic == null)
                    {
                        return;
                    }

                    ISceneItem scene = Settings.SceneManager.FindSceneByName(curPair.Value);
                    if (scene == null || SwitchLogic.ActiveScene == null || scene.Id == SwitchLogic.ActiveScene.Id)
                    {
                        return;
                    }
                    ChangeActiveScene(scene.Id);

                    break;
                }
            }
        }

        /// <summary>
        /// Works only in manual mode. The "Camera" value is a virtual device id, and it is accepted
        /// only if that device maps to a physical one. Only then is it stored as the current camera
        /// and its physical id sent to camera control.
        /// </summary>
        private void ChangeCCMCamera(SimpleTitrationAction simpleAction)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            if (SwitchLogic.CurrentCamera.AutomaticMode)
            {
                return;
            }

            foreach (KeyValuePair<string, string> curPair in simpleAction.Params)
            {
                if (curPair.Key == "Camera")
                {
                    DeviceMap activeDevice = SwitchLogic.ActiveScene.GetVirtualDevice(curPair.Value);
                    if (activeDevice == null || activeDevice.PhysDevice == null)
                    {
                        return;
                    }

                    SwitchLogic.CurrentCamera.ActiveCameraId = curPair.Value;
                    SetActiveDevice(activeDevice.PhysDevice.Id);
                    break;
                }
            }
        }

        /// <summary>
        /// "auto" in any letter case selects automatic mode, and every other value selects manual.
        /// OnModeChanged is raised even when the mode did not change.
        /// </summary>
        private void ChangeCCMMode(SimpleTitrationAction simpleAction)
        {
            if (SwitchLogic == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> curPair in simpleAction.Params)
            {
                if (curPair.Key == "Mode")
                {
                    bool newMode = false;
                    if (curPair.Value.ToLower() == "auto")
                    {
                        newMode = true;
                    }
                    else if (curPair.Value.ToLower() == "manual")
                    {
                        newMode = false;
                    }

                    SwitchLogic.CurrentCamera.AutomaticMode = newMode;

                    if (OnModeChanged != null)
                    {
                        OnModeChanged(newMode ? ModeType.Automatic : ModeType.Manual);
                    }

                    break;
                }
            }
        }

        #endregion // Titration Action from Remote

        /// <summary>
        /// Returns an empty string, after logging, when the module is unknown or has no address.
        /// Every caller treats empty as "skip this request".
        /// </summary>
        private string GetModuleAddress(string moduleName)
        {
            IModuleAddress moduleAddress = this.Settings.ModuleAddressManager.GetModuleByName(moduleName);
            if (moduleAddress == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Can`t find Address for module {0}", moduleName), EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }

            if (string.IsNullOrEmpty(moduleAddress.Address))
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Module Address is NULL for module {0}", moduleName), EVT_LOG_TYPE.DL_ERROR);
                return string.Empty;
            }

            return moduleAddress.Address;
        }

        #region Caws Event Handlers

        /// <summary>
        /// Called by the switch logic on each view change. Camera control and the remote manager
        /// are always updated. OnSwitchCamera is raised only when auto preset control is on and the
        /// gap since the last raise is longer than the delay. With a delay of 10, a switch 4
        /// seconds after the last raise is not forwarded, while one 12 seconds after is forwarded
        /// and resets the timestamp.
        /// </summary>
        void OnSwitchView(DeviceMap oldActiveDevice, DeviceMap freshActivedevice)
        {
            if (freshActivedevice.PhysDevice == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, string.Format("Physical device is NULL for virtual device {0}", freshActivedevice.VirtualDevice.Name), EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            // notify new active device to camera control
            SetActiveDevice(freshActivedevice.PhysDevice.Id);
            UpdateActiveDeviceOnRemoteControl();

            if (OnSwitchCamera != null && SwitchLogic != null && SwitchLogic.CurrentCamera.AutoCameraCtrl)
            {
                if ((DateTime.Now - LastVaddioCameraSwitch).TotalSeconds > VaddioSwitchDelay)
                {
                    OnSwitchCamera(oldActiveDevice, freshActivedevice);
                    LastVaddioCameraSwitch = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Called by the switch logic and by the remote titration path. Empty text sends nothing.
        /// Otherwise the caption module gets an UpdateTitrationText command with the action name
        /// and text.
        /// </summary>
        void OnEnterTitration(string actionName, string actionText)
        {
            if (string.IsNullOrEmpty(actionText))
            {
                return;
            }

            string titrationModule = GetModuleAddress("CaptionManagerPlugin");
            if (string.IsNullOrEmpty(titrationModule))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = PlayTitrationEventName;
            evt.Receiver = titrationModule;

            evt.SetValue("cmd", "UpdateTitrationText");
            evt.SetValue("action_name", actionName);
            evt.SetValue("text", actionText);

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Forwards the remote's action name to the caption module as a PlayMovieClip command, with
        /// no check on whether the name is empty.
        /// </summary>
        private void PlayMovieClip(string actionName)
        {
            string captionModule = GetModuleAddress("CaptionManagerPlugin");
            if (string.IsNullOrEmpty(captionModule))
            {
                return;
            }

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = PlayMovieClipEventName;
            evt.Receiver = captionModule;

            evt.SetValue("cmd", "PlayMovieClip");
            evt.SetValue("action_name", actionName);

            EventManager.FireEvent(evt);
        }

        #endregion
    }
}
