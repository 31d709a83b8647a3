/*
 * Combines several protocol-specific camera drivers behind one IDeviceDriver and serves it as a
 * WCF service. The constructor builds one sub-driver per VideoDevice according to its protocol
 * type, passes itself to each as the ICallbackReceived, and makes the first one active. Most
 * control, query and preset calls go through CheckActiveCamera and are forwarded to the active
 * sub-driver, or return a fixed fallback when none is active. Listing, refresh, reset, clearing
 * presets, preset selection by id and disposal reach every sub-driver. Clients register their
 * callback channels with CallbackSubscribe, and CallbackReceivedData relays each result to every
 * subscriber whose channel is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Plugins;
using Solrovan.Sys;

#region WCF includes
using System.ServiceModel;
#endregion

namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// InstanceContextMode.Single makes one instance serve every client session, so the active
    /// camera and the subscriber list are shared by all clients; this is why the subscriber list is
    /// locked.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CameraControlDriver : IDeviceDriver, IDeviceDriverPreset, IDisposable, ICallbackReceived
    {
        #region Constructor
        /// <summary>
        /// Devices with a protocol type not listed in the switch are skipped without a log entry.
        /// Any exception is logged as a warning and swallowed, and the drivers built up to that
        /// point stay in the list. Example: if the third device's driver throws, the first two
        /// remain, but the assignment below is skipped, so no driver is active and every forwarding
        /// call logs a warning and returns its fallback.
        /// </summary>
        public CameraControlDriver(IPluginSite plugSite, List<VideoDevice> device_settings)
        {
            try
            {
                foreach (VideoDevice devSet in device_settings)
                {                    
                    switch (devSet.ProtocolType)
                    {
                        case CameraProtocolType.Vaddio:                        
                            _devices.Add(new ProductionViewVaddioDriver(plugSite, this, devSet));
                            break;
                        case CameraProtocolType.Visca:                        
                            _devices.Add(new ViscaCameraDriver(plugSite, this, devSet));
                            break;
                        case CameraProtocolType.Panasonic:                        
                            _devices.Add(new ManCamSystem.Objects.Driver.Panasonic.PanasonicCameraDriver(plugSite, this, devSet));
                            break;
                        case CameraProtocolType.ViscaJvc:                        
                            _devices.Add(new ViscaJvc.ViscaJvcCameraDriver(plugSite, this, devSet));
                            break;                        
                        default:
                            break;
                    }
                }

                // FirstOrDefault gives null when no settings produced a driver, which makes
                // CheckActiveCamera fail from then on.
                _activeCamera.Item = _devices.FirstOrDefault();

                CheckActiveCamera();
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("CameraControlDriver", "CameraControlDriver", ex.Message, EVT_LOG_TYPE.DL_WARN);
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Each get or set of Item takes a lock; the forwarding methods read it once in
        /// CheckActiveCamera and again to make the call.
        /// </summary>
        SafeObject<IDeviceDriver> _activeCamera = new SafeObject<IDeviceDriver>();
        /// <summary>
        /// Loops take a ToArray snapshot first, so they iterate a copy rather than the live list.
        /// </summary>
        readonly D3API.Common.Generic.ThreadSafeList<IDeviceDriver> _devices = new D3API.Common.Generic.ThreadSafeList<IDeviceDriver>();
        /// <summary>
        /// Guarded by locking the list itself, in subscribe, unsubscribe and relay.
        /// </summary>
        List<IDeviceDriverCallback> callbackSubscribers = new List<IDeviceDriverCallback>();
        #endregion

        #region Private Methods
        /// <summary>
        /// Every forwarding method uses this guard. It logs a warning on each call made while no
        /// driver is active.
        /// </summary>
        private bool CheckActiveCamera()
        {
            if (_activeCamera.Item == null)
            {
                DebugLog.DoDbgLog("CameraControlDriver", "CameraControlDriver", "Active driver for camera not selected", EVT_LOG_TYPE.DL_WARN);
                return false;
            }

            return true;
        }
        #endregion

        #region Implementation of IDeviceDriver
        public void RefreshDevicesList()
        {
            // Works on a snapshot of the drivers, so the live list is not walked during the calls.
            List<IDeviceDriver> deviceDrivers = new List<IDeviceDriver>(_devices.ToArray());
            deviceDrivers.ForEach(x =>
            {
                x.RefreshDevicesList();
            });
        }

        /// <summary>
        /// Concatenates the cameras of every sub-driver in list order, whether or not that driver
        /// is active.
        /// </summary>
        public ICamera[] GetDevices()
        {
            List<IDeviceDriver> deviceDrivers = new List<IDeviceDriver>(_devices.ToArray());
            List<ICamera> cameras = new List<ICamera>();
            deviceDrivers.ForEach(x =>
            {
                cameras.AddRange(x.GetDevices());
            });

            return cameras.ToArray();
        }

        /// <summary>
        /// Makes the first sub-driver that lists a camera with the same Id the active driver, then
        /// lets it select that camera internally. If no driver lists the Id, the active driver
        /// becomes null and later calls return fallbacks until a listed camera is chosen. device.Id
        /// is read inside the predicate, so device must not be null when any driver has cameras.
        /// </summary>
        public void SetActiveCamera(ICamera device)
        {
            _activeCamera.Item = _devices.FirstOrDefault(driver =>
                {
                    List<ICamera> cameras = driver.GetDevices().ToList();
                    return cameras.Exists(x => x.Id == device.Id);
                }
            );

            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetActiveCamera(device);
        }

        /// <summary>
        /// With no active driver this returns null. The getters below return State.None,
        /// StateMode.None, Auto for iris, shutter, gain, focus and white balance, an all-zero
        /// EngineValue, or an empty string, so a real Auto reading looks the same as a missing
        /// driver.
        /// </summary>
        public ICamera GetActiveCamera()
        {
            if (!CheckActiveCamera())
                return null;

            return _activeCamera.Item.GetActiveCamera();
        }

        public State GetPowerState()
        {
            if (!CheckActiveCamera())
                return State.None;

            return _activeCamera.Item.GetPowerState();
        }

        /// <summary>
        /// This setter and the commands that follow do nothing beyond the logged warning when no
        /// driver is active.
        /// </summary>
        public void SetPower(State power)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetPower(power);
        }

        public void SetStateMode(StateMode stateMode)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetStateMode(stateMode);
        }

        public StateMode GetStateMode()
        {
            if (!CheckActiveCamera())
                return StateMode.None;

            return _activeCamera.Item.GetStateMode();
        }

        public void SetIris(CameraIrisType irisType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetIris(irisType);
        }

        public CameraIrisType GetIris()
        {
            if (!CheckActiveCamera())
                return CameraIrisType.Auto;

            return _activeCamera.Item.GetIris();
        }

        public void SetShutter(CameraShutterType shutterType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetShutter(shutterType);
        }

        public CameraShutterType GetShutter()
        {
            if (!CheckActiveCamera())
                return CameraShutterType.Auto;

            return _activeCamera.Item.GetShutter();
        }

        public void SetGain(CameraGainType gainType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetGain(gainType);
        }

        public CameraGainType GetGain()
        {
            if (!CheckActiveCamera())
                return CameraGainType.Auto;

            return _activeCamera.Item.GetGain();
        }

        public void SetFocus(CameraFocusType focusType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetFocus(focusType);
        }

        public CameraFocusType GetFocus()
        {
            if (!CheckActiveCamera())
                return CameraFocusType.Auto;

            return _activeCamera.Item.GetFocus();
        }

        public void SetWhiteBalance(CameraWhiteBalanceType wbType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetWhiteBalance(wbType);
        }

        public CameraWhiteBalanceType GetWhiteBalance()
        {
            if (!CheckActiveCamera())
                return CameraWhiteBalanceType.Auto;

            return _activeCamera.Item.GetWhiteBalance();
        }

        public EngineValue GetEngineValue(CameraEngineType engineType)
        {
            if (!CheckActiveCamera())
                return new EngineValue(0, 0, 0);

            return _activeCamera.Item.GetEngineValue(engineType);
        }

        public string GetCustomValue(CameraEngineType engineType)
        {
            if (!CheckActiveCamera())
                return "";

            return _activeCamera.Item.GetCustomValue(engineType);
        }

        public void SetSpeed(CameraEngineType engineType, int speed)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SetSpeed(engineType, speed);
        }

        public void Zoom(CameraZoomType zoomType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.Zoom(zoomType);
        }

        public void MoveDevice(CameraMoveType moveType)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.MoveDevice(moveType);
        }

        public void CheckState()
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.CheckState();
        }

        /// <summary>
        /// An active driver is only a gate here; the reset goes to every sub-driver, including the
        /// inactive ones.
        /// </summary>
        public void ResetCamerasState()
        {
            if (!CheckActiveCamera())
                return;

            List<IDeviceDriver> deviceDrivers = new List<IDeviceDriver>(_devices.ToArray());
            deviceDrivers.ForEach(x =>
            {
                x.ResetCamerasState();
            });
        }
        #endregion

        #region Implementation of IDeviceDriverPreset
        /// <summary>
        /// Preset calls act on the active driver, except GetAllDevicePresets, SelectPresetById and
        /// ClearAllPresets, which reach every driver and skip the active-driver check.
        /// </summary>
        public int GetMaxAvailablePresets()
        {
            if (!CheckActiveCamera())
                return 0;

            return _activeCamera.Item.GetMaxAvailablePresets();
        }

        public IDevicePreset[] GetDevicePresets()
        {
            if (!CheckActiveCamera())
                return null;

            return _activeCamera.Item.GetDevicePresets();
        }

        /// <summary>
        /// Concatenates the presets of every sub-driver in list order, with no active-driver check.
        /// </summary>
        public IDevicePreset[] GetAllDevicePresets()
        {
            var drivers = _devices.ToArray();

            List<IDevicePreset> presets = new List<IDevicePreset>();
            foreach (var driver in _devices)
            {
                presets.AddRange(driver.GetDevicePresets());
            }

            return presets.ToArray();
        }

        public void SelectPreset(IDevicePreset preset)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SelectPreset(preset);
        }

        /// <summary>
        /// Sends the id to every sub-driver in turn, active or not.
        /// </summary>
        public void SelectPresetById(string presetId)
        {
            var drivers = _devices.ToArray();
            foreach (var driver in drivers)
                driver.SelectPresetById(presetId);
        }

        public void SavePreset(IDevicePreset preset)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.SavePreset(preset);
        }

        public void RemovePreset(IDevicePreset preset)
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.RemovePreset(preset);
        }

        public void RefreshPresetList()
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.RefreshPresetList();
        }

        public void ClearAllPresets()
        {
            List<IDeviceDriver> deviceDrivers = new List<IDeviceDriver>(_devices.ToArray());
            deviceDrivers.ForEach(x =>
            {
                x.ClearAllPresets();
            });
        }
        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Disposes every sub-driver. It does not empty the driver list or the subscriber list.
        /// </summary>
        public void Dispose()
        {
            List<IDeviceDriver> deviceDrivers = new List<IDeviceDriver>(_devices.ToArray());
            deviceDrivers.ForEach(x =>
            {
                x.Dispose();
            });
        }
        #endregion

        #region Implementation of ICallbackReceived
        /// <summary>
        /// OperationContext.Current exists only inside a WCF operation, so this works only when a
        /// client calls it over the service. The Contains check keeps a session's channel from
        /// being registered twice.
        /// </summary>
        public void CallbackSubscribe()
        {
            var clientChannel = OperationContext.Current.GetCallbackChannel<IDeviceDriverCallback>();

            lock (callbackSubscribers)
            if (!callbackSubscribers.Contains(clientChannel))
            {
                callbackSubscribers.Add(clientChannel);

            }
        }

        /// <summary>
        /// Removes the calling session's channel. Calling it for a channel that was never
        /// registered does nothing.
        /// </summary>
        public void CallbackUnsubscribe()
        {
            var clientChannel = OperationContext.Current.GetCallbackChannel<IDeviceDriverCallback>();

            lock (callbackSubscribers)
            if (callbackSubscribers.Contains(clientChannel))
            {
                callbackSubscribers.Remove(clientChannel);
            }
        }

        public void PrepareStateCache()
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.PrepareStateCache();
        }

        public void ReleaseStateCache()
        {
            if (!CheckActiveCamera())
                return;

            _activeCamera.Item.ReleaseStateCache();
        }

        /// <summary>
        /// The subscriber list is copied under the lock, so slow or failing client calls run
        /// outside it and subscribe or unsubscribe calls are not blocked.
        /// </summary>
        public void CallbackReceivedData(CmdResult cmdResult)
        {
            List<IDeviceDriverCallback> subscribers;
            lock (callbackSubscribers)
                subscribers = new List<IDeviceDriverCallback>(callbackSubscribers);

            subscribers.ForEach(callback =>
            {                
                // Channels that are closing, closed or faulted get nothing and are swept out
                // below.
                if (((ICommunicationObject)callback).State != CommunicationState.Opened)
                    return;

                try
                {
                    callback.Receive(cmdResult.DeviceCommand, cmdResult.DeviceCommandResult);
                }
                catch (Exception ex)
                {
                    // A failing callback is logged and then aborted. That moves it out of Opened,
                    // so the sweep below drops it.
                    DebugLog.DoDbgLog("CameraControlDriver", "CallbackReceivedData", ex.Message, EVT_LOG_TYPE.DL_WARN);
                    ((ICommunicationObject)callback).Abort();
                }
            });

            // Removes every subscriber that is no longer Opened, including channels that closed
            // between the copy and now.
            lock (callbackSubscribers)
            callbackSubscribers.RemoveAll(callback =>
            {
                return (((ICommunicationObject)callback).State != CommunicationState.Opened);
            });
        }
        #endregion
    }
}
