/*
 * Adapts one network camera to the plugin's device-driver and preset interfaces. Each control call
 * maps a generic enum value to a command kind and button, or to a direction and speed. It sends
 * that to ViscaJvcCameraManager as a blocking request and, on success, posts a CmdResult to the
 * callback receiver on a thread-pool task. Speeds live in one ViscaJvcCameraConfig: SetSpeed
 * changes it, SavePreset copies it into a preset, and SelectPreset copies it back. Status getters
 * either query the camera afresh or, between PrepareStateCache and ReleaseStateCache, read the
 * ViscaJvcCameraState that UpdateState filled from a single status reply.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    #region NameSpaces

    using System.Threading.Tasks;
    using Solrovan.ManCamSystem.Properties;
    using D3;
    using Newtonsoft.Json.Linq;
    using Plugins;

    #endregion NameSpaces

    public class ViscaJvcCameraDriver : IDeviceDriver, IDeviceDriverPreset, System.IDisposable
    {
        #region public methods

        /// <summary>
        /// Builds the single Camera this driver exposes, so GetDevices and GetActiveCamera always
        /// hand out this same object. LoadPresets is called here so the preset list is filled
        /// before the first RefreshPresetList.
        /// </summary>
        public ViscaJvcCameraDriver(IPluginSite plug_site, ICallbackReceived callback, VideoDevice device_settings)
        {
            _callbackReceived = callback;
            _deviceSettings = device_settings;

            _camera = new Camera();
            _camera.Id = device_settings.UniqId;
            // DriverId repeats the device id because this driver controls exactly one camera.
            _camera.DriverId = _camera.Id;
            _camera.Name = device_settings.Name;
            _camera.CameraType = device_settings.ProtocolType;

            // The login and password come from device_settings; a device that names none keeps
            // the camera's built-in account.
            _manager = new ViscaJvcCameraManager(device_settings.IpAddress, device_settings.Port, device_settings.Login ?? "jvc", device_settings.Password ?? "0000");
            // The preset store is given the camera id. Its Presets list is what GetDevicePresets
            // returns and what SelectPresetById searches.
            _presetManager = new CameraPresetManager<ViscaJvcPreset>(_camera.Id);
            _presetManager.LoadPresets();
        }

        /// <summary>
        /// Возвращает кол-во доступных виртуальных пресетов у устройства
        /// </summary>
        /// <returns></returns>
        public int GetMaxAvailablePresets()
        {
            return _presetManager.MaxAvailablePresets;
        }

        /// <summary>
        /// Возвращает список созданых пресетов для SP  GUI для плагина
        /// </summary>
        /// <returns></returns>
        public IDevicePreset[] GetDevicePresets()
        {
            // ToArray gives a new array on each call, so callers reordering it do not touch the
            // store's list, though the preset objects are the same ones.
            return _presetManager.Presets.ToArray();
        }

        /// <summary>
        /// Возвращает список созданых пресетов
        /// </summary>
        /// <returns></returns>
        public IDevicePreset[] GetAllDevicePresets()
        {
            // The GUI list and the full list are the same set for this camera.
            return GetDevicePresets();
        }

        /// <summary>
        /// Выбор по ссылке на объект пресета
        /// </summary>
        /// <param name="dev_preset"></param>
        public void SelectPreset(IDevicePreset dev_preset)
        {
            // This cast sits before the try block, so a preset of another type throws
            // InvalidCastException to the caller rather than being caught below.
            var preset = (ViscaJvcPreset)dev_preset;

            try
            {
                // The speeds saved with the preset are written into the shared config first. Later
                // move, zoom and focus commands use them even if the camera fails to reach the
                // preset.
                _cameraConfig.PanSpeed = preset.PanSpeed;
                _cameraConfig.TiltSpeed = preset.TiltSpeed;
                _cameraConfig.ZoomSpeed = preset.ZoomSpeed;
                _cameraConfig.FocusSpeed = preset.FocusSpeed;

                // Move sends the camera to its own stored slot CameraPresetId. The speeds are not
                // part of this request; they only act through the config.
                _manager.SetPtzPreset(ViscaJvcCameraManager.SetPtzPresetOperation.Move, preset.CameraPresetId);
            }
            catch (System.Exception e)
            { var strEx = e.Message; }

            // Both completions are posted after the try block, so they go out on the success path
            // and also after a caught exception.
            SendCallbackResult(new CmdResult(DeviceCommand.SetPreset, DeviceCommandResult.CommandComplete));
            SendCallbackResult(new CmdResult(DeviceCommand.SetCamera, DeviceCommandResult.CommandComplete));
        }

        /// <summary>
        /// Выбор пресета по ID
        /// </summary>
        /// <param name="preset_id"></param>
        public void SelectPresetById(string preset_id)
        {
            // Matches on the preset's own Id string, not on CameraPresetId. An unknown id returns
            // without any request or callback.
            var preset = _presetManager.Presets.Find(x => x.Id == preset_id);

            if (preset == null) return;

            SelectPreset(preset);
        }

        /// <summary>
        /// Создает или обновляет пресет на устройстве
        /// </summary>
        public void SavePreset(IDevicePreset dev_preset)
        {
            var preset = (ViscaJvcPreset)dev_preset;
            // This conversion runs outside the try block, so a ScheduleId that cannot be converted
            // throws to the caller before anything is sent to the camera.
            preset.ScheduleId = System.Convert.ToInt32(_deviceSettings.ScheduleId);

            // Refreshes the cached state from a fresh status read. If that request fails, the
            // cache keeps its earlier values and saving goes on.
            UpdateState();

            try
            {
                // The preset records the speeds in use now, and SelectPreset later copies them
                // back into the config.
                preset.PanSpeed = _cameraConfig.PanSpeed;
                preset.TiltSpeed = _cameraConfig.TiltSpeed;
                preset.ZoomSpeed = _cameraConfig.ZoomSpeed;
                preset.FocusSpeed = _cameraConfig.FocusSpeed;

                // Set stores the camera's current position in slot CameraPresetId on the camera. A
                // false reply or an exception ends the method with no local save and no callback.
                if (!_manager.SetPtzPreset(ViscaJvcCameraManager.SetPtzPresetOperation.Set, preset.CameraPresetId))
                    return;
            }
            catch (System.Exception e)
            { var strEx = e.Message; return; }

            // The preset is stored locally only when the camera-side save succeeded.
            _presetManager.UpdatePreset(preset);
            // Reloading and posting RefreshPresetsList lets the host re-read the list that now
            // holds the saved preset.
            RefreshPresetList();
        }

        /// <summary>
        /// Удаляет пресет на устройстве
        /// </summary>
        /// <param name="preset"></param>
        public void RemovePreset(IDevicePreset preset)
        {
            // Only the local store changes here. No SetPtzPreset request is sent, so the camera
            // keeps whatever its slot holds.
            _presetManager.RemovePreset(preset);
            RefreshPresetList();
        }

        /// <summary>
        /// Reloads the store and tells the host the list changed. SavePreset, RemovePreset and
        /// ClearAllPresets each end here so the GUI sees their result.
        /// </summary>
        public void RefreshPresetList()
        {
            _presetManager.LoadPresets();
            SendCallbackResult(new CmdResult(DeviceCommand.RefreshPresetsList, DeviceCommandResult.CommandComplete));
        }

        public void ClearAllPresets()
        {
            // Like RemovePreset, this clears only the local store and sends nothing to the camera.
            _presetManager.ClearAll();
            RefreshPresetList();
        }

        public void Dispose()
        {
            // Disposing releases the preset manager.
            _presetManager.Dispose();
        }

        public ICamera[] GetDevices()
        {
            // A new one-element array is built on each call, always holding the same camera
            // object.
            return new ICamera[] { _camera };
        }

        public void RefreshDevicesList()
        {
            // There is nothing to discover for a single fixed camera, so this only reports
            // completion.
            SendCallbackResult(new CmdResult(DeviceCommand.RefreshCameraList, DeviceCommandResult.CommandComplete));
        }

        public ICamera GetActiveCamera()
        {
            return _camera;
        }

        /// <summary>
        /// Получить состояние питание
        /// </summary>
        /// <returns></returns>
        public State GetPowerState()
        {
            string cameraStatus;

            // Between PrepareStateCache and ReleaseStateCache the status comes from the last
            // UpdateState, with no network request.
            if (_useCameraStateCache)
            {
                cameraStatus = _cameraState.CameraStatus;
            }
            else
            {
                JObject data;
                // A failed status request gives None rather than On or Off.
                if (!_manager.GetCameraStatus(out data)) return State.None;
                cameraStatus = (string) data["Camera"]["Status"];
            }

            switch (cameraStatus)
            {
                // Recording, paused recording and no-card states count as powered on; Standby and
                // Stop count as off. Any other text, including a cache that was never filled,
                // gives None.
                case "NoCard":
                case "RecPause":
                case "Rec":
                    return State.On;
                case "Standby":
                case "Stop":
                    return State.Off;
                default:
                    return State.None;
            }
        }

        public void SetPower(State power)
        {
            //данная функция не реализована в API камеры JVC HM170EC
        }

        /// <summary>
        /// Зыбирает активную камеру
        /// </summary>
        /// <param name="device"></param>
        public void SetActiveCamera(ICamera device)
        {
            //камера всегда одна, всегда активна
            SendCallbackResult(new CmdResult(DeviceCommand.SetCamera, DeviceCommandResult.CommandComplete));
        }

        /// <summary>
        /// Устанавливает скорость для движка (Зум\Фокус\Пан\Тилт)
        /// </summary>
        /// <param name="engine_type"></param>
        /// <param name="speed"></param>
        public void SetSpeed(CameraEngineType engine_type, int speed)
        {
            // Zoom and ZoomSpeed both set the zoom speed, and Focus and FocusSpeed both set the
            // focus speed; other engine types are ignored. Nothing is clamped, so SetSpeed(Pan,
            // 45) sends PanSpeed 45 with the next move.
            switch (engine_type)
            {
                case CameraEngineType.Pan: _cameraConfig.PanSpeed = speed; break;
                case CameraEngineType.Tilt: _cameraConfig.TiltSpeed = speed; break;
                case CameraEngineType.Zoom:
                case CameraEngineType.ZoomSpeed: _cameraConfig.ZoomSpeed = speed; break;
                case CameraEngineType.Focus:
                case CameraEngineType.FocusSpeed: _cameraConfig.FocusSpeed = speed; break;
            }
        }

        /// <summary>
        /// Получает скорость для определенного движка
        /// </summary>
        /// <param name="engine_type"></param>
        /// <returns></returns>
        public EngineValue GetEngineValue(CameraEngineType engine_type)
        {
            switch (engine_type)
            {
                // The bounds here are the ones ViscaJvcCameraConfig documents: 1–30 for pan and
                // tilt, 1–8 for zoom and 1–3 for focus. Each is paired with the current speed.
                case CameraEngineType.Pan: return new EngineValue(1, 30, _cameraConfig.PanSpeed);
                case CameraEngineType.Tilt: return new EngineValue(1, 30, _cameraConfig.TiltSpeed);
                case CameraEngineType.Zoom:
                case CameraEngineType.ZoomSpeed: return new EngineValue(1, 8, _cameraConfig.ZoomSpeed);
                case CameraEngineType.Focus:
                case CameraEngineType.FocusSpeed: return new EngineValue(1, 3, _cameraConfig.FocusSpeed);
            }

            // Engine types with no speed on this camera get an all-zero value.
            return new EngineValue(0, 0, 0);
        }

        /// <summary>
        /// Получает значения для отображения в окне выдержки, диафрагмы, баланс белого и усиления
        /// последнее измененное значение
        /// </summary>
        /// <param name="engine_type"></param>
        /// <returns></returns>
        public string GetCustomValue(CameraEngineType engine_type)
        {
            // These values always come from _cameraState, whatever the cache flag says. They are
            // as fresh as the last UpdateState, run by PrepareStateCache or SavePreset, and null
            // before the first one.
            switch (engine_type)
            {
                case CameraEngineType.Shutter: return _cameraState.ShutterValue;
                case CameraEngineType.Iris:
                case CameraEngineType.IrisValue: return _cameraState.IrisValue;
                // White balance shows the WhPRValue field read from the status reply.
                case CameraEngineType.WhiteBalance: return _cameraState.WhiteBalancePaintRLetter;
                case CameraEngineType.Gain: return _cameraState.GainValue;
            }

            // "-" is shown for engine types with no text value.
            return "-";
        }

        /// <summary>
        /// Приближения и удаления камеры виртуальным зумом
        /// </summary>
        /// <param name="zoom_type"></param>
        public void Zoom(CameraZoomType zoom_type)
        {
            // Any zoom type other than In or Out sends Stop, which ends a running zoom. The speed
            // comes from the config, and the callback follows only a successful reply.
            var zoomDirection = ViscaJvcCameraManager.ZoomDirection.Stop;

            switch (zoom_type)
            {
                case CameraZoomType.In: zoomDirection = ViscaJvcCameraManager.ZoomDirection.Tele; break;
                case CameraZoomType.Out: zoomDirection = ViscaJvcCameraManager.ZoomDirection.Wide; break;
            }

            if (_manager.ZoomSwitchOperation(zoomDirection, _cameraConfig.ZoomSpeed))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Zoom, DeviceCommandResult.CommandComplete));
            }
        }

        public void MoveDevice(CameraMoveType move_type)
        {
            // Both axes go in one request, and the axis not named stays Stop. For example, Up
            // tilts upward and sends pan Stop. Home sets both axes, and any other move type sends
            // Stop on both.
            var panDirection = ViscaJvcCameraManager.PanDirection.Stop;
            var tiltDirection = ViscaJvcCameraManager.TiltDirection.Stop;

            switch (move_type)
            {
                case CameraMoveType.Up: tiltDirection = ViscaJvcCameraManager.TiltDirection.Up; break;
                case CameraMoveType.Down: tiltDirection = ViscaJvcCameraManager.TiltDirection.Down; break;
                case CameraMoveType.Left: panDirection = ViscaJvcCameraManager.PanDirection.Left; break;
                case CameraMoveType.Right: panDirection = ViscaJvcCameraManager.PanDirection.Right; break;
                case CameraMoveType.Home:
                    tiltDirection = ViscaJvcCameraManager.TiltDirection.Home;
                    panDirection = ViscaJvcCameraManager.PanDirection.Home;
                    break;
            }

            // Both position arguments are 0; none of the directions chosen above is Position.
            if (_manager.SetPanTiltControl(panDirection, 0, _cameraConfig.PanSpeed, tiltDirection, 0,
                _cameraConfig.TiltSpeed))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Move, DeviceCommandResult.CommandComplete));
            }
        }

        /// <summary>
        /// Устанавливает режим камеры
        /// </summary>
        /// <param name="state_mode"></param>
        public void SetStateMode(StateMode state_mode)
        {
            string kind;

            // Auto and Manual select the exposure mode through a web button event. Other modes
            // return with no request and no callback.
            switch (state_mode)
            {
                case StateMode.Auto: kind = "Auto"; break;
                case StateMode.Manual: kind = "Manual"; break;
                default: return;
            }

            if (_manager.SetWebButtonEvent("Exposure", kind))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            }
        }

        public StateMode GetStateMode()
        {
            string exposureStatus;

            if (_useCameraStateCache)
            {
                exposureStatus = _cameraState.ExposureStatus;
            }
            else
            {
                JObject data;
                if (!_manager.GetCameraStatus(out data)) return StateMode.None;
                exposureStatus = (string) data["Exposure"]["Status"];
            }

            // Only "Auto" maps to Auto. IrisPriority, ShutterPriority, Manual, unknown text and a
            // null cache value all give Manual, while a failed live request gives None.
            switch (exposureStatus)
            {
                case "Auto": return StateMode.Auto;
            }

            return StateMode.Manual;
        }

        public void SetIris(CameraIrisType iris_type)
        {
            string kind, button;

            // Up and Down step the iris one notch with Open1 and Close1. Auto and Manual change
            // the exposure mode instead, with Manual choosing iris priority.
            switch (iris_type)
            {
                case CameraIrisType.Up:
                    kind = "Iris";
                    button = "Open1";
                    break;
                case CameraIrisType.Down:
                    kind = "Iris";
                    button = "Close1";
                    break;
                case CameraIrisType.Auto:
                    kind = "Exposure";
                    button = "Auto";
                    break;
                case CameraIrisType.Manual:
                    kind = "Exposure";
                    button = "IrisPriority";
                    break;
                default:
                    return;
            }

            // A success posts both Iris and StateMode because the Auto and Manual cases change the
            // exposure mode.
            if (_manager.SetWebButtonEvent(kind, button))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Iris, DeviceCommandResult.CommandComplete));
                SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            }
        }

        public CameraIrisType GetIris()
        {
            string exposureStatus;

            if (_useCameraStateCache)
            {
                exposureStatus = _cameraState.ExposureStatus;
            }
            else
            {
                JObject data;
                // A failed status request is reported as Manual.
                if (!_manager.GetCameraStatus(out data)) return CameraIrisType.Manual;
                exposureStatus = (string) data["Exposure"]["Status"];
            }

            // IrisPriority and Manual count as manual iris. Any other status, ShutterPriority
            // included, counts as Auto.
            switch (exposureStatus)
            {
                case "IrisPriority":
                case "Manual":
                    return CameraIrisType.Manual;
            }

            return CameraIrisType.Auto;
        }

        public void SetShutter(CameraShutterType shutter_type)
        {
            string kind, button;

            // Up and Down step the shutter with Faster and Slower; Manual switches exposure to
            // shutter priority.
            switch (shutter_type)
            {
                case CameraShutterType.Up:
                    kind = "Shutter";
                    button = "Faster";
                    break;
                case CameraShutterType.Down:
                    kind = "Shutter";
                    button = "Slower";
                    break;
                case CameraShutterType.Auto:
                    kind = "Exposure";
                    button = "Auto";
                    break;
                case CameraShutterType.Manual:
                    kind = "Exposure";
                    button = "ShutterPriority";
                    break;
                default:
                    return;
            }

            if (_manager.SetWebButtonEvent(kind, button))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Shutter, DeviceCommandResult.CommandComplete));
                SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            }
        }

        public CameraShutterType GetShutter()
        {
            string exposureStatus;

            if (_useCameraStateCache)
            {
                exposureStatus = _cameraState.ExposureStatus;
            }
            else
            {
                JObject data;
                // A failed status request is reported as Manual.
                if (!_manager.GetCameraStatus(out data)) return CameraShutterType.Manual;
                exposureStatus = (string) data["Exposure"]["Status"];
            }

            // ShutterPriority and Manual count as manual shutter; IrisPriority counts as Auto
            // here.
            switch (exposureStatus)
            {
                case "ShutterPriority":
                case "Manual":
                    return CameraShutterType.Manual;
            }

            return CameraShutterType.Auto;
        }

        public void SetGain(CameraGainType gain_type)
        {
            string kind, button;

            // Up and Down step the gain with Up1 and Down1. Manual puts the whole exposure into
            // Manual mode, since no gain-priority mode is used.
            switch (gain_type)
            {
                case CameraGainType.Up:
                    kind = "Gain";
                    button = "Up1";
                    break;
                case CameraGainType.Down:
                    kind = "Gain";
                    button = "Down1";
                    break;
                case CameraGainType.Auto:
                    kind = "Exposure";
                    button = "Auto";
                    break;
                case CameraGainType.Manual:
                    kind = "Exposure";
                    button = "Manual";
                    break;
                default:
                    return;
            }

            if (_manager.SetWebButtonEvent(kind, button))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Gain, DeviceCommandResult.CommandComplete));
                SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            }
        }

        public CameraGainType GetGain()
        {
            string exposureStatus;

            if (_useCameraStateCache)
            {
                exposureStatus = _cameraState.ExposureStatus;
            }
            else
            {
                JObject data;
                // A failed status request is reported as Manual.
                if (!_manager.GetCameraStatus(out data)) return CameraGainType.Manual;
                exposureStatus = (string) data["Exposure"]["Status"];
            }

            // Only full Manual exposure counts as manual gain; both priority modes give Auto.
            switch (exposureStatus)
            {
                case "Manual":
                    return CameraGainType.Manual;
            }

            return CameraGainType.Auto;
        }

        public void SetFocus(CameraFocusType focus_type)
        {
            string button;

            // Up and Down append the focus speed to the button name, so a FocusSpeed of 2 sends
            // "Far2" or "Near2". Unlisted focus types post CommandNotFound, the only command here
            // that reports unknown input.
            switch (focus_type)
            {
                case CameraFocusType.Auto: button = "Auto"; break;
                case CameraFocusType.Manual: button = "Manual"; break;
                case CameraFocusType.Stop: button = "Stop"; break;
                case CameraFocusType.Up: button = "Far" + _cameraConfig.FocusSpeed; break;
                case CameraFocusType.Down: button = "Near" + _cameraConfig.FocusSpeed; break;
                default:
                    SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandNotFound));
                    return;
            }

            var isSuccess = _manager.SetWebButtonEvent("Focus", button);

            if (isSuccess)
            {
                SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
                SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
            }
        }

        public CameraFocusType GetFocus()
        {
            string focusStatus;

            if (_useCameraStateCache)
            {
                focusStatus = _cameraState.FocusStatus;
            }
            else
            {
                JObject data;
                // A failed status request is reported as Manual.
                if (!_manager.GetCameraStatus(out data)) return CameraFocusType.Manual;
                focusStatus = (string) data["Focus"]["Status"];
            }

            // Only "Auto" maps to Auto. Manual, MFOnePush, unknown text and a null cache value all
            // give Manual.
            switch (focusStatus)
            {
                case "Auto":
                    return CameraFocusType.Auto;
                case "Manual":
                case "MFOnePush":
                    return CameraFocusType.Manual;
            }

            return CameraFocusType.Manual;
        }

        public void SetWhiteBalance(CameraWhiteBalanceType wb_type)
        {
            string kind;

            // The fixed 3200K and 5600K settings and Manual share the single request after the
            // switch. Auto, High and Low send their own buttons and return early.
            switch (wb_type)
            {
                case CameraWhiteBalanceType.P3200K: kind = "3200K"; break;
                case CameraWhiteBalanceType.P5600K: kind = "5600K"; break;
                case CameraWhiteBalanceType.Manual: kind = "Manual"; break;
                case CameraWhiteBalanceType.Auto:
                    // Auto sends Awb and then Adjust. Adjust is sent whatever Awb returned, and
                    // the callback depends only on Awb.
                    if (_manager.SetWebButtonEvent("Whb", "Awb"))
                    {
                        SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance,
                            DeviceCommandResult.CommandComplete));
                    }
                    _manager.SetWebButtonEvent("Whb", "Adjust");
                    return;
                case CameraWhiteBalanceType.High:
                    // High and Low send WhPaintRP and WhPaintRM; the resulting WhPRValue is what
                    // GetCustomValue shows for white balance.
                    if (_manager.SetWebButtonEvent("Whb", "WhPaintRP"))
                    {
                        SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance,
                            DeviceCommandResult.CommandComplete));
                    }
                    return;
                case CameraWhiteBalanceType.Low:
                    if (_manager.SetWebButtonEvent("Whb", "WhPaintRM"))
                    {
                        SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance,
                            DeviceCommandResult.CommandComplete));
                    }
                    return;
                default:
                    return;
            }

            if (_manager.SetWebButtonEvent("Whb", kind))
            {
                SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance, DeviceCommandResult.CommandComplete));
            }
        }

        public CameraWhiteBalanceType GetWhiteBalance()
        {
            string whiteBalanceStatus;

            if (_useCameraStateCache)
            {
                whiteBalanceStatus = _cameraState.WhiteBalanceStatus;
            }
            else
            {
                JObject data;
                if (!_manager.GetCameraStatus(out data)) return CameraWhiteBalanceType.Manual;
                whiteBalanceStatus = (string) data["Whb"]["Status"];
            }

            // Awb maps to Auto and the two fixed temperatures map to their presets. Faw, OnePush,
            // Manual, unknown text and a failed request all give Manual.
            switch (whiteBalanceStatus)
            {
                case "Awb":
                    return CameraWhiteBalanceType.Auto;
                case "Manual":
                    return CameraWhiteBalanceType.Manual;
                case "3200K":
                    return CameraWhiteBalanceType.P3200K;
                case "5600K":
                    return CameraWhiteBalanceType.P5600K;
                case "Faw":
                case "OnePush":
                    return CameraWhiteBalanceType.Manual;
            }

            return CameraWhiteBalanceType.Manual;
        }

        /// <summary>
        /// These interface members do nothing for this camera. State is read on demand by the
        /// getters or through PrepareStateCache.
        /// </summary>
        public void CheckState()
        {
        }

        public void ResetCamerasState()
        {
        }

        public void CallbackSubscribe()
        {
        }

        public void CallbackUnsubscribe()
        {
        }

        /// <summary>
        /// Запрашивает все возмжные данные с камеры и сохраняет в кэши
        /// </summary>
        public void PrepareStateCache()
        {
            // The flag is set even when UpdateState's request failed. In that case the getters
            // read the older values, or nulls, so a null ExposureStatus makes GetStateMode return
            // Manual.
            UpdateState();
            _useCameraStateCache = true;
        }

        /// <summary>
        /// Очищает кэш значений с камеры
        /// </summary>
        public void ReleaseStateCache()
        {
            // Only the flag is cleared; the cached values remain, and GetCustomValue keeps reading
            // them.
            _useCameraStateCache = false;
        }

        #endregion public methods

        #region private methods

        private void SendCallbackResult(CmdResult cmd_result)
        {
            // The callback runs on the thread pool, so the caller does not wait for it. Two
            // results posted in a row, such as Iris then StateMode, can reach the receiver in
            // either order.
            Task.Run(() => _callbackReceived.CallbackReceivedData(cmd_result));
        }

        private void UpdateState()
        {
            JObject data;

            // A failed request returns at once and leaves every cached value as it was.
            if (!_manager.GetCameraStatus(out data)) return;

            _cameraState.CameraStatus = (string) data["Camera"]["Status"];
            // Zoom position and focus value are parsed with int.Parse, so a missing or non-numeric
            // field throws out of UpdateState. Fields set before the throw keep their new values.
            _cameraState.ZoomPosition = int.Parse((string) data["Zoom"]["Position"]);
            _cameraState.FocusValue = int.Parse((string) data["Focus"]["Value"]);
            _cameraState.IrisValue = (string) data["Iris"]["Value"];
            _cameraState.ShutterValue = (string) data["Shutter"]["Value"];
            _cameraState.GainValue = (string) data["Gain"]["Value"];
            // WhiteBalanceValue and WhiteBalanceStatus are both filled from the same Whb Status
            // field.
            _cameraState.WhiteBalanceValue = (string) data["Whb"]["Status"];
            _cameraState.FocusStatus = (string) data["Focus"]["Status"];
            _cameraState.ExposureStatus = (string) data["Exposure"]["Status"];
            _cameraState.WhiteBalanceStatus = (string) data["Whb"]["Status"];
            _cameraState.WhiteBalancePaintRLetter = (string) data["Whb"]["WhPRValue"];
            _cameraState.WhiteBalancePaintBLetter = (string) data["Whb"]["WhPBValue"];
        }

        #endregion private methods

        #region private fields

        private readonly Camera _camera; //устройство создается при инициализации
        private readonly VideoDevice _deviceSettings; //параметры устройства для управления для виртуальных пресетов
        private readonly ICallbackReceived _callbackReceived;
        private readonly CameraPresetManager<ViscaJvcPreset> _presetManager;
        private readonly ViscaJvcCameraManager _manager;

        /// <summary>
        /// Chosen by PrepareStateCache and ReleaseStateCache, this makes each Get* status method
        /// read _cameraState instead of sending a request.
        /// </summary>
        private bool _useCameraStateCache;
        private readonly ViscaJvcCameraState _cameraState = new ViscaJvcCameraState();
        /// <summary>
        /// Shared speeds for move, zoom and focus commands and for presets. They start at the
        /// config defaults of 30, 30, 8 and 2.
        /// </summary>
        private readonly ViscaJvcCameraConfig _cameraConfig = new ViscaJvcCameraConfig();

        #endregion private fields
    }
}
