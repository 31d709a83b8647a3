/*
 * Keeps a local copy of a remote scene manager's camera state and exchanges it over the event bus.
 * Activate stores the settings, connects to the EventManager, subscribes to "status" events and
 * asks for the current state. OnEvent passes each incoming status event to UpdateActiveCamera,
 * which refreshes CurrentCamera, VirtualDevices and PresetItems and raises
 * OnUpdateUsingCameraEventHandler. In the other direction, assigning UsingCamera or calling the
 * play methods builds an event addressed to the SceneManagerPlugin module and fires it. The
 * settings supply the module addresses, so Activate must run before any send or subscription call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Events;
using Solrovan.ManCamSystem.Objects;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.RemoteControl
{
    public class RemoteControlManager : IEventEndPoint
    {
        /// <summary>
        /// Replaced as a whole, not edited in place, when the incoming presets differ, so anyone
        /// holding the old reference keeps the old list.
        /// </summary>
        public List<ICustomItem> PresetItems = new List<ICustomItem>();
        /// <summary>
        /// The same list instance is kept for the manager's lifetime; its contents are cleared and
        /// refilled when the scene or the device count changes.
        /// </summary>
        public List<VideoDevice> VirtualDevices = new List<VideoDevice>();

        /// <summary>
        /// Raised at the end of each handled status event with the current camera and whether the
        /// device list was replaced.
        /// </summary>
        public event UpdateUsingCameraEventHandler OnUpdateUsingCameraEventHandler;

        private const string StatusEventName = "status";
        private const string SetCameraEventName = "set_status";
        private const string GetCameraEventName = "get_status";
        private const string PlayTitrationEventName = "remote_play_titration";
        private const string PlayMovieClipEventName = "remote_play_movie_clip";

        /// <summary>
        /// Null before Activate and after Deactivate; ReSubscribeEvents and Deactivate use it
        /// without a null check.
        /// </summary>
        private IEventServerConnection EventSubscription;
        private UsingCamera CurrentCamera;
        private RemoteControlManagerSettings Settings;

        public RemoteControlManager()
        {
        }

        /// <summary>
        /// Setting this pushes the new state to the scene manager at once through SendActiveCamera;
        /// the getter returns the last state that was set or received.
        /// </summary>
        public UsingCamera UsingCamera
        {
            get
            {
                return CurrentCamera;
            }
            set
            {
                CurrentCamera = value;
                SendActiveCamera();
            }
        }

        #region Activation

        /// <summary>
        /// Order matters: Settings must be assigned before ReSubscribeEvents reads its module list,
        /// and the connection must exist before it subscribes. GetActiveCamera then requests the
        /// current state, which arrives later through OnEvent.
        /// </summary>
        public void Activate(RemoteControlManagerSettings settings)
        {
            Settings = settings;
            EventSubscription = EventManager.Connect(this, "RemoteControlManagerThread");
            ReSubscribeEvents();
            GetActiveCamera();
        }

        /// <summary>
        /// Drops every existing subscription, then subscribes to "status" once per SolrovanEvt
        /// module address. Call it again after the address list changes.
        /// </summary>
        public void ReSubscribeEvents()
        {
            EventSubscription.UnSubscribe();
            foreach (var sceneManagerModuleAddress in Settings.ModuleAddressManager.ModuleList.FindAll((x) => { return x.AddressType == ModuleAddressType.SolrovanEvt; }))
            {
                var receiver = new EvtAddress(sceneManagerModuleAddress.Address);
                EventSubscription.Subscribe(StatusEventName, null, receiver.Module, receiver.Host);
            }
        }

        /// <summary>
        /// Unsubscribes, disconnects and drops the connection; Activate must run again before any
        /// events are received.
        /// </summary>
        public void Deactivate()
        {
            EventSubscription.UnSubscribe();
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        #endregion

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get { return "RemoteManagerPlugin"; }
        }

        /// <summary>
        /// Accepts every event; the filtering happens in OnEvent.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent evt)
        {
            // Events this endpoint sent itself, such as its own set_status, are skipped so they
            // are not parsed as incoming state.
            if (evt.Sender == EventEndPointName)
                return null;
            if (evt.Type == StatusEventName)
                UpdateActiveCamera(evt);
            return null;
        }
        #endregion

        /// <summary>
        /// Parses a status event into CurrentCamera and creates it on first use. Scalar fields come
        /// from named values. Each child container named "presets" or "devices" yields one item;
        /// unmatched value names are ignored, and missing fields keep their defaults.
        /// </summary>
        private void UpdateActiveCamera(IEvent evt)
        {
            if (CurrentCamera == null)
                CurrentCamera = new UsingCamera();

            CurrentCamera.AutomaticMode = Convert.ToBoolean(evt.GetValue("mode"));
            CurrentCamera.ActiveCameraId = Convert.ToString(evt.GetValue("active_camera"));
            CurrentCamera.AutoCameraId = Convert.ToString(evt.GetValue("auto_camera"));
            CurrentCamera.RealCameraId = Convert.ToString(evt.GetValue("real_camera"));
            var activeSceneId = Convert.ToString(evt.GetValue("active_scene_id"));

            // Compared before the assignment below, while the old scene id is still held.
            var sceneChanged = activeSceneId != CurrentCamera.ActiveSceneId;
            CurrentCamera.ActiveSceneId = activeSceneId;
            
            var presetItems = new List<ICustomItem>();
            var devices = new List<VideoDevice>();
            foreach (IValueContainer subEvt in evt)
            {
                if (subEvt.ContainerName == "presets")
                {
                    var presetItem = new SceneItem();
                    foreach (IValue value in subEvt.Values)
                    {
                        if (value.Name == "id")
                            presetItem.Id = value.Value.ToString();
                        if (value.Name == "name")
                            presetItem.Name = value.Value.ToString();
                    }
                    presetItems.Add(presetItem);
                }
                if (subEvt.ContainerName == "devices")
                {
                    var device = new VideoDevice();
                    foreach (IValue value in subEvt.Values)
                    {
                        if (value.Name == "id")
                            device.Id = value.Value.ToString();
                        if (value.Name == "name")
                            device.Name = value.Value.ToString();
                        if (value.Name == "type")
                            device.DeviceType = (VideoDeviceType)Convert.ToInt32(value.Value);
                    }
                    devices.Add(device);
                }
            }
            if (!sceneChanged)
                sceneChanged = VirtualDevices.Count == 0 || !(VirtualDevices.Count == devices.Count);
            if (sceneChanged)
            {
                VirtualDevices.Clear();
                VirtualDevices.AddRange(devices);
            }
            // Presets are replaced by the new list when their count, ids or names differ, so the
            // window binds the new list.
            if (presetItems.Count != PresetItems.Count || presetItems.Where((p, i) => p.Id != PresetItems[i].Id || p.Name != PresetItems[i].Name).Any())
            {
                PresetItems = presetItems;
            }
           
            if (OnUpdateUsingCameraEventHandler != null)
                OnUpdateUsingCameraEventHandler(CurrentCamera, sceneChanged);
        }
        #region Action Handlers

        /// <summary>
        /// Returns the SceneManagerPlugin address, or an empty string after logging the reason;
        /// every sender below treats an empty result as "do nothing" and returns silently.
        /// </summary>
        private string GetModuleAddress()
        {
            var sceneManagerModuleAddress = Settings.ModuleAddressManager.GetModuleByName("SceneManagerPlugin");
            if (sceneManagerModuleAddress == null)
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "Can`t find ModuleAddress", EVT_LOG_TYPE.DL_TEXT);
                return String.Empty;
            }
            if (String.IsNullOrEmpty(sceneManagerModuleAddress.Address))
            {
                DebugLog.DoDbgLog("ManCamSystem", EventEndPointName, "ModuleAddress is NULL", EVT_LOG_TYPE.DL_TEXT);
                return String.Empty;
            }
            return sceneManagerModuleAddress.Address;
        }

        private void SendActiveCamera()
        {
            var address = GetModuleAddress();
            if (String.IsNullOrEmpty(address))
                return;

            var evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = SetCameraEventName;
            evt.Receiver = address;

            // Booleans are sent as 0 or 1.
            evt.SetValue("mode", Convert.ToInt32(CurrentCamera.AutomaticMode));
            evt.SetValue("remote_mode", Convert.ToInt32(CurrentCamera.RemoteMode));
            evt.SetValue("active_camera", CurrentCamera.ActiveCameraId);
            evt.SetValue("auto_camera", CurrentCamera.ActiveCameraId);
            evt.SetValue("real_camera", CurrentCamera.ActiveCameraId);
            evt.SetValue("active_scene_id", CurrentCamera.ActiveSceneId);
            evt.SetValue("auto_camera_preset_ctrl", CurrentCamera.AutoCameraCtrl);
   
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Requests the scene manager's current state; no values are attached to the event.
        /// </summary>
        private void GetActiveCamera()
        {
            var address = GetModuleAddress();
            if (String.IsNullOrEmpty(address))
                return;

            var evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = GetCameraEventName;
            evt.Receiver = address;

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Carries no values; only the event type tells the scene manager what to play.
        /// </summary>
        public void PlayActiveCameraTitration()
        {
            var address = GetModuleAddress();
            if (String.IsNullOrEmpty(address))
                return;

            var evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = PlayTitrationEventName;
            evt.Receiver = address;

            EventManager.FireEvent(evt);
        }

        public void PlayMovieClip(MovieActionPlay actionPlay)
        {
            var address = GetModuleAddress();
            if (String.IsNullOrEmpty(address))
                return;

            var evt = EventManager.CreateFentetorEvent();
            evt.Sender = EventEndPointName;
            evt.Type = PlayMovieClipEventName;
            evt.Receiver = address;

            // Only the action's TitrationActionName travels in the event.
            evt.SetValue("action_name", actionPlay.TitrationActionName);

            EventManager.FireEvent(evt);
        }

        #endregion
    }
}
