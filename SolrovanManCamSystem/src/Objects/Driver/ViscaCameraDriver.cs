/*
 * Drives one pan-tilt-zoom camera over VISCA, using a TCP or serial transport chosen from the
 * device settings at construction. Public control methods turn UI requests into packets built by
 * VISCAPacketHelper, send them through the IViscaExplorer transport, and report completion to the
 * callback on a thread-pool task. The driver keeps its own record of exposure mode, focus mode,
 * white balance type and motor speeds. The getters answer from that record without asking the
 * camera. A preset is saved from that record plus positions read back from the camera, and
 * SelectPreset replays it in a fixed order. Each transport locks around every send and clears its
 * reply collector before writing. The serial transport then polls the port for a reply, while the
 * TCP transport waits on an event that its receive handler sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.IO.Ports;
using Solrovan.ManCamSystem.Driver.Objects;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// A driver instance stands for exactly one camera, so the device-list methods return or
    /// acknowledge that single camera and ignore their arguments.
    /// </summary>
    public class ViscaCameraDriver : IDeviceDriver, IDeviceDriverPreset, IDisposable
    {
        /// <summary>
        /// The only camera exposed; its Id is also the driver id and the key the preset manager
        /// stores presets under.
        /// </summary>
        private ICamera _camera;
        private VideoDevice _deviceSettings;
        /// <summary>
        /// Transport that every packet in this class goes through; it is assigned only in the
        /// constructor.
        /// </summary>
        private IViscaExplorer _viscaExplorer;
        /// <summary>
        /// Receives a CmdResult each time a command finishes, always through SendCallbackResult.
        /// </summary>
        private ICallbackReceived _callbackReceived;

        private CameraPresetManager<ViscaPreset> _presetManager;

        private enum AnswerState
        {
            None,
            Read
        }

        /// <summary>
        /// Speeds keyed by motor; only Pan, Tilt, ZoomSpeed and FocusSpeed are added, so the
        /// indexer used by GetEngineValue and SetSpeed throws KeyNotFoundException for any other
        /// engine type.
        /// </summary>
        private Dictionary<CameraEngineType, EngineValue> _engineValues = new Dictionary<CameraEngineType, EngineValue>();

        /// <summary>
        /// Local record of exposure mode; it gates SetIris, SetShutter and SetGain. SetStateMode, a
        /// Home move and SelectPreset change it.
        /// </summary>
        private bool _autoMode = true;
        /// <summary>
        /// Starts true to match the auto-focus packet the constructor sends; while true, SetFocus
        /// drops focus steps.
        /// </summary>
        private bool _focusAuto = true;
        /// <summary>
        /// The value SavePreset stores; High and Low steps are recorded as Manual.
        /// </summary>
        private CameraWhiteBalanceType _wbType = CameraWhiteBalanceType.Auto;

        /// <summary>
        /// Builds the camera record, opens the transport, pushes auto focus and auto iris defaults,
        /// then loads stored presets.
        /// </summary>
        public ViscaCameraDriver(Solrovan.Plugins.IPluginSite plugSite, ICallbackReceived callback, VideoDevice device_settings)
        {
            _camera = new Camera();
            _camera.Id = device_settings.UniqId;
            _camera.DriverId = _camera.Id;
            _camera.Name = device_settings.Name;
            _camera.CameraType = device_settings.ProtocolType;

            _callbackReceived = callback;
            _deviceSettings = device_settings;

            // Port is parsed as a number for TCP but passed as a port name for serial. Id becomes
            // the VISCA camera address in both cases, and a non-numeric value throws
            // FormatException here.
            if (device_settings.ConnectionType == CameraConnectionType.Tcp)
            {
                _viscaExplorer = new ViscaTcpExplorer(_deviceSettings.IpAddress, Convert.ToInt32(_deviceSettings.Port), Convert.ToInt32(_deviceSettings.Id));
            }
            else if (device_settings.ConnectionType == CameraConnectionType.Com)
            {
                _viscaExplorer = new ViscaSerialPortExplorer(Convert.ToInt32(_deviceSettings.Id), _deviceSettings.Port);
            }

            
            // The Value of each entry is what MoveDevice, Zoom and SavePreset read as the current
            // speed, and SetSpeed overwrites it.
            _engineValues.Add(CameraEngineType.Pan, new EngineValue(1, 24, 24));
            _engineValues.Add(CameraEngineType.Tilt, new EngineValue(1, 20, 20));
            _engineValues.Add(CameraEngineType.ZoomSpeed, new EngineValue(1, 7, 7));
            _engineValues.Add(CameraEngineType.FocusSpeed, new EngineValue(1, 7, 1));

            //set defaults
            VISCAPacket packet = VISCAPacketHelper.PrepareFocusPacket(CameraFocusType.Auto);
            _viscaExplorer.SendAsyncCommand(packet);
            packet = VISCAPacketHelper.PrepareIrisPacket(CameraIrisType.Auto);
            _viscaExplorer.SendAsyncCommand(packet);

            // Created after _camera.Id is set because presets are stored per camera id.
            _presetManager = new CameraPresetManager<ViscaPreset>(_camera.Id);
            _presetManager.LoadPresets();
        }
        
        #region Device Managment interface methods

        /// <summary>
        /// Only acknowledges the request, since the device list is fixed at the single camera.
        /// </summary>
        public void RefreshDevicesList()
        {
            SendCallbackResult(new CmdResult(DeviceCommand.RefreshCameraList, DeviceCommandResult.CommandComplete));
        }

        public ICamera[] GetDevices()
        {
            return new ICamera[] { _camera };
        }

        /// <summary>
        /// The argument is not used; completion is reported anyway.
        /// </summary>
        public void SetActiveCamera(ICamera device)
        {
            SendCallbackResult(new CmdResult(DeviceCommand.SetCamera, DeviceCommandResult.CommandComplete));
        }

        public ICamera GetActiveCamera()
        {
            return _camera;
        }

        private void GetInfo()
        {
            
        }

        #endregion

        #region Power Managment interface methods

        /// <summary>
        /// Always reports On; SetPower below sends nothing to the camera.
        /// </summary>
        public State GetPowerState()
        {
            return State.On;
        }

        public void SetPower(State power)
        {
        }

        #endregion

        #region Mode Managment interface

        /// <summary>
        /// The flag is set before the packet goes out. Any value other than Auto or Manual returns
        /// early with no packet and no callback.
        /// </summary>
        public void SetStateMode(StateMode stateMode)
        {
            switch (stateMode)
            {
                case StateMode.Auto:
                    _autoMode = true;
                    break;
                case StateMode.Manual:
                    _autoMode = false;
                    break;
                default:
                    return;
            }

            VISCAPacket packet = VISCAPacketHelper.PrepareStateModePacket(stateMode);
            _viscaExplorer.SendAsyncCommand(packet);

            SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
        }

        public StateMode GetStateMode()
        {
            return _autoMode ? StateMode.Auto : StateMode.Manual;
        }

        #endregion

        #region Manual Mode

        /// <summary>
        /// Ignored while in auto exposure; only Up and Down send a step, and any other value
        /// returns without a callback.
        /// </summary>
        public void SetIris(CameraIrisType irisType)
        {
            if (_autoMode)
                return;

            switch (irisType)
            {
                case CameraIrisType.Up:
                case CameraIrisType.Down:
                    VISCAPacket packet = VISCAPacketHelper.PrepareIrisPacket(irisType);
                    _viscaExplorer.SendAsyncCommand(packet);
                    SendCallbackResult(new CmdResult(DeviceCommand.Iris, DeviceCommandResult.CommandComplete));
                    break;
                default:
                    return;
            }
        }

        public CameraIrisType GetIris()
        {
            return _autoMode ? CameraIrisType.Manual : CameraIrisType.Auto;
        }

        /// <summary>
        /// Same gating as SetIris: manual mode only, Up and Down only.
        /// </summary>
        public void SetShutter(CameraShutterType shutterType)
        {
            if (_autoMode)
                return;

            switch (shutterType)
            {
                case CameraShutterType.Up:
                case CameraShutterType.Down:
                    VISCAPacket packet = VISCAPacketHelper.PrepareShutterPacket(shutterType);
                    _viscaExplorer.SendAsyncCommand(packet);
                    SendCallbackResult(new CmdResult(DeviceCommand.Shutter, DeviceCommandResult.CommandComplete));
                    break;
                default:
                    return;
            }
        }

        public CameraShutterType GetShutter()
        {
            return _autoMode ? CameraShutterType.Manual : CameraShutterType.Auto;
        }

        /// <summary>
        /// Same gating as SetIris: manual mode only, Up and Down only.
        /// </summary>
        public void SetGain(CameraGainType gainType)
        {
            if (_autoMode)
                return;

            switch (gainType)
            {
                case CameraGainType.Up:
                case CameraGainType.Down:
                    VISCAPacket packet = VISCAPacketHelper.PrepareGainPacket(gainType);
                    _viscaExplorer.SendAsyncCommand(packet);
                    SendCallbackResult(new CmdResult(DeviceCommand.Shutter, DeviceCommandResult.CommandComplete));
                    break;
                default:
                    return;
            }
        }
        
        public CameraGainType GetGain()
        {
            return _autoMode ? CameraGainType.Manual : CameraGainType.Auto;
        }

        #endregion

        #region Focus Management

        /// <summary>
        /// Focus steps (Up, Down, Stop) are dropped while auto focus is on. Every other type is
        /// sent, and only Auto and Manual change the recorded mode, after the packet is queued.
        /// </summary>
        public void SetFocus(CameraFocusType focusType)
        {
            if (_focusAuto && (focusType == CameraFocusType.Up || focusType == CameraFocusType.Down || focusType == CameraFocusType.Stop))
                return;

            VISCAPacket packet = VISCAPacketHelper.PrepareFocusPacket(focusType);
            _viscaExplorer.SendAsyncCommand(packet);

            if (focusType == CameraFocusType.Auto)
            {
                _focusAuto = true;
            }
            else if (focusType == CameraFocusType.Manual)
            {
                _focusAuto = false;
            }

            SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
        }
        
        public CameraFocusType GetFocus()
        {
            return _focusAuto ? CameraFocusType.Auto : CameraFocusType.Manual;
        }

        #endregion

        #region WhiteBalance Managment

        /// <summary>
        /// Uses sync sends so the camera acknowledges the switch to manual white balance before the
        /// step or preset packet that depends on it. Unknown types return with no packet and no
        /// callback.
        /// </summary>
        public void SetWhiteBalance(CameraWhiteBalanceType wbType)
        {
            VISCAPacket packet;

            switch(wbType)
            {
                case CameraWhiteBalanceType.High:
                case CameraWhiteBalanceType.Low:
                    packet = VISCAPacketHelper.PrepareWhiteBalancePacket(CameraWhiteBalanceType.Manual);
                    _viscaExplorer.SendSyncCommand(packet);
                    packet = VISCAPacketHelper.PrepareWhiteBalancePacket(wbType);
                    _viscaExplorer.SendSyncCommand(packet);
                    // A step leaves the camera in manual white balance, so Manual is recorded and
                    // a later SavePreset reads the color temperature.
                    _wbType = CameraWhiteBalanceType.Manual;
                break;

                case CameraWhiteBalanceType.P3200K:
                case CameraWhiteBalanceType.P5600K:
                    packet = VISCAPacketHelper.PrepareWhiteBalancePacket(CameraWhiteBalanceType.Manual);
                    _viscaExplorer.SendSyncCommand(packet);
                    packet = VISCAPacketHelper.PrepareWhiteBalancePacket(wbType);
                    _viscaExplorer.SendSyncCommand(packet);
                // Preset temperatures are recorded as themselves, so SavePreset stores the preset
                // type and does not read a color temperature.
                _wbType = wbType;
                break;

                case CameraWhiteBalanceType.Auto:
                case CameraWhiteBalanceType.Manual:
                    packet = VISCAPacketHelper.PrepareWhiteBalancePacket(wbType);
                    _viscaExplorer.SendSyncCommand(packet);
                    _wbType = wbType;
                    break;

                default:
                    return;
            }

            SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance, DeviceCommandResult.CommandComplete));
        }

        public CameraWhiteBalanceType GetWhiteBalance()
        {
            return _wbType;
        }

        #endregion
        
        #region EditEngines

        /// <summary>
        /// Sends the inquiry packet for the given engine type as a sync command and decodes four
        /// reply bytes into one number. It returns 0 for no reply, a mismatched command or a short
        /// reply, so a real zero cannot be told apart from a failure.
        /// </summary>
        private int GetValue(CameraEngineType type)
        {
            VISCAPacket packet;

            if (type == CameraEngineType.ApertureValue)
                packet = VISCAPacketHelper.PrepareGetApertureValuePacket();
            else if (type == CameraEngineType.IrisValue)
                packet = VISCAPacketHelper.PrepareGetIrisValuePacket();
            else if (type == CameraEngineType.FocusValue)
                packet = VISCAPacketHelper.PrepareGetFocusValuePacket();
            else if (type == CameraEngineType.ZoomValue)
                packet = VISCAPacketHelper.PrepareGetZoomValuePacket();
            else if (type == CameraEngineType.ShutterValue)
                packet = VISCAPacketHelper.PrepareGetShutterValuePacket();
            else if (type == CameraEngineType.GainValue)
                packet = VISCAPacketHelper.PrepareGetGainValuePacket();
            else if (type == CameraEngineType.WhiteBalanceValue)
                packet = VISCAPacketHelper.PrepareGetWhiteBalanceValuePacket();
            else if (type == CameraEngineType.ColorTempValue)
                packet = VISCAPacketHelper.PrepareGetColorTempValuePacket();
            else
                throw new Exception("Undefined CameraEngineType");


            //request device
            ViscaResult result = _viscaExplorer.SendSyncCommand(packet);
            // Null comes only from the serial transport when the port is closed.
            if (result == null)
                return 0;

            // Both transports copy the command from the sent packet into the result, so a mismatch
            // is logged and yields 0.
            if (result.Command != packet.Command)
            {

                Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                string.Format("VISCAPacket Command was not equals. Send cmd:{0}, receive cmd:{1}", packet.Command, result.Command),
                Sys.EVT_LOG_TYPE.DL_ERROR);

                return 0;
            }

            // A result with no reply keeps the one-byte placeholder from ViscaResult(byte), so it
            // falls through to 0 here.
            if (result.Results.Length < 6)
                return 0;

            // Each of bytes 2 to 5 adds one hex digit, most significant first; bytes 01 02 03 04
            // give 0x1234 = 4660.
            int value = (result.Results[2] << 12) + (result.Results[3] << 8) + (result.Results[4] << 4) + result.Results[5];
            return value;
        }

        /// <summary>
        /// Returns the live object, so a caller changing its Value changes the speed used by later
        /// moves.
        /// </summary>
        public EngineValue GetEngineValue(CameraEngineType engineType)
        {
            return _engineValues[engineType];
        }

        /// <summary>
        /// Unlike GetEngineValue, a type with no entry gives an empty string instead of throwing.
        /// </summary>
        public string GetCustomValue(CameraEngineType engineType)
        {
            if (!_engineValues.ContainsKey(engineType))
                return string.Empty;

            return _engineValues[engineType].ToString();
        }

        /// <summary>
        /// Stores the new speed for the next Zoom, MoveDevice or SavePreset. Only focus speed is
        /// also sent at once, and only in manual focus, as both far and near speed packets. A type
        /// with no entry throws.
        /// </summary>
        public void SetSpeed(CameraEngineType engineType, int speed)
        {
            _engineValues[engineType].Value = speed;

            if (engineType == CameraEngineType.FocusSpeed)
            {
                if (!_focusAuto)
                {
                    VISCAPacket packet;

                    packet = VISCAPacketHelper.PrepareFocusFarSpeedPacket(speed);
                    _viscaExplorer.SendAsyncCommand(packet);

                    packet = VISCAPacketHelper.PrepareFocusNearSpeedPacket(speed);
                    _viscaExplorer.SendAsyncCommand(packet);
                }
            }
        }

        #endregion

        #region Move/Zoom controls

        /// <summary>
        /// Reads the current zoom speed on every call. Any type other than In, Out or Stop sends
        /// nothing, and no callback is raised.
        /// </summary>
        public void Zoom(CameraZoomType zoomType)
        {
            int speed = _engineValues[CameraEngineType.ZoomSpeed].Value;

            if (zoomType == CameraZoomType.In)
            {
                VISCAPacket packet = VISCAPacketHelper.PrepareZomeTeleSpeedPacket(speed);
                _viscaExplorer.SendAsyncCommand(packet);
            }
            else if (zoomType == CameraZoomType.Out)
            {
                VISCAPacket packet = VISCAPacketHelper.PrepareZomeWideSpeedPacket(speed);
                _viscaExplorer.SendAsyncCommand(packet);
            }
            else if (zoomType == CameraZoomType.Stop)
            {
                VISCAPacket packet = VISCAPacketHelper.PrepareZomeStopPacket();
                _viscaExplorer.SendAsyncCommand(packet);
            }
        }

        /// <summary>
        /// Each move carries the current pan and tilt speeds from _engineValues.
        /// </summary>
        public void MoveDevice(CameraMoveType moveType)
        {
            VISCAPacket packet = VISCAPacketHelper.PrepareMovePacket(moveType,
                _engineValues[CameraEngineType.Pan].Value, _engineValues[CameraEngineType.Tilt].Value);
            
            _viscaExplorer.SendAsyncCommand(packet);

            //When camera moving to home point then focus automatically switch to AF mode and aperture to auto also
            //So need update Ui controls
            if(moveType == CameraMoveType.Home)
            {
                _focusAuto = true;
                _autoMode = true;
                SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
                SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            }
        }

        /// <summary>
        /// Needs at least 11 reply bytes; bytes 2 to 5 hold pan and 6 to 9 hold tilt, one low
        /// nibble each. Bytes 00 01 02 03 give pan 0x0123 = 291. No reply or a short one gives (0,
        /// 0).
        /// </summary>
        public Tuple<int, int> GetPanTiltPosition()
        {
            VISCAPacket packet = VISCAPacketHelper.PrepareGetPanTiltPacket();
            ViscaResult result = _viscaExplorer.SendSyncCommand(packet);
            if (result == null || result.Results.Length < 11)
                return new Tuple<int, int>(0, 0);


            int pan = ((result.Results[2] & 0x0f) << 12) + ((result.Results[3] & 0x0f) << 8) + ((result.Results[4] & 0x0f) << 4) + ((result.Results[5] & 0x0f));
            int tilt = ((result.Results[6] & 0x0f) << 12) + ((result.Results[7] & 0x0f) << 8) + ((result.Results[8] & 0x0f) << 4) + ((result.Results[9] & 0x0f));

            return new Tuple<int, int>(pan, tilt);
        }

        /// <summary>
        /// Reads bytes 2 and 3 whole, each as one speed value, unlike the nibble-packed position
        /// reply.
        /// </summary>
        public Tuple<int, int> GetPanTiltMaxSpeed()
        {
            VISCAPacket packet = VISCAPacketHelper.PrepareGetPanTiltMaxSpeedPacket();
            ViscaResult result = _viscaExplorer.SendSyncCommand(packet);
            // Like GetPanTiltPosition, a reply too short to hold both speeds gives zeros. A reply
            // with no data holds only one byte.
            if (result == null || result.Results.Length < 4)
                return new Tuple<int, int>(0, 0);

            int maxPanSpeed = result.Results[2] & 0xff;
            int maxTiltSpeed = result.Results[3] & 0xff;


            return new Tuple<int, int>(maxPanSpeed, maxTiltSpeed);
        }

        #endregion

        #region IDeviceState Memebers

        public void CheckState()
        {
           
        }

        public void ResetCamerasState()
        {
            
        }

        #endregion

        #region IDeviceDriverPreset Members

        /// <summary>
        /// Both preset getters return what the preset manager last loaded; RefreshPresetList
        /// reloads it.
        /// </summary>
        public int GetMaxAvailablePresets()
        {
            return _presetManager.MaxAvailablePresets;
        }

        public IDevicePreset[] GetDevicePresets()
        {
            return _presetManager.Presets.ToArray();
        }

        //this method needed for gather all presets with all deviceids, but for camera device all presets have same device id
        public IDevicePreset[] GetAllDevicePresets()
        {
            return GetDevicePresets();
        }

        /// <summary>
        /// Replays a preset in order: pan/tilt, zoom, focus mode and position, exposure mode and
        /// its values, then white balance. Every send is sync, so each packet is acknowledged
        /// before the next. A preset that is not a ViscaPreset throws InvalidCastException at the
        /// cast.
        /// </summary>
        public void SelectPreset(IDevicePreset preset)
        {
            ViscaPreset viscaPreset = (ViscaPreset)preset;

            VISCAPacket packet = VISCAPacketHelper.PrepareSetPanTiltPacket(viscaPreset.PanSpeed, viscaPreset.TiltSpeed,
                viscaPreset.PanPosition, viscaPreset.TiltPosition);

            _viscaExplorer.SendSyncCommand(packet);

            packet = VISCAPacketHelper.PrepareZomePacket(viscaPreset.ZoomPosition);
            _viscaExplorer.SendSyncCommand(packet);

            CameraFocusType focusType = viscaPreset.FocusAuto ? CameraFocusType.Auto : CameraFocusType.Manual;
            packet = VISCAPacketHelper.PrepareFocusPacket(focusType);
            _viscaExplorer.SendSyncCommand(packet);
            // The flag follows the preset as soon as the mode packet is acknowledged; the focus
            // position is sent only for manual focus, where the camera keeps it.
            _focusAuto = viscaPreset.FocusAuto;

            if (!viscaPreset.FocusAuto)
            {
                packet = VISCAPacketHelper.PrepareFocusValuePacket(viscaPreset.FocusPosition);
                _viscaExplorer.SendSyncCommand(packet);
            }

            StateMode stateMode = viscaPreset.AutoMode ? StateMode.Auto : StateMode.Manual;
            packet = VISCAPacketHelper.PrepareStateModePacket(stateMode);
            _viscaExplorer.SendSyncCommand(packet);
            // Iris, shutter and gain values are sent only in manual mode, matching SavePreset,
            // which reads them only then.
            _autoMode = viscaPreset.AutoMode;

            if (!viscaPreset.AutoMode)
            {
                packet = VISCAPacketHelper.PrepareIrisValuePacket(viscaPreset.IrisPosition);
                _viscaExplorer.SendSyncCommand(packet);

                packet = VISCAPacketHelper.PrepareShutterValuePacket(viscaPreset.ShutterValue);
                _viscaExplorer.SendSyncCommand(packet);

                packet = VISCAPacketHelper.PrepareGainValuePacket(viscaPreset.GainValue);
                _viscaExplorer.SendSyncCommand(packet);
            }


            // Goes through SetWhiteBalance so the switch to manual comes first and _wbType is
            // updated. The color temperature is sent only for a stored Manual type.
            SetWhiteBalance(viscaPreset.WhiteBalanceType);

            if (viscaPreset.WhiteBalanceType == CameraWhiteBalanceType.Manual)
            {
                packet = VISCAPacketHelper.PrepareColorTempValuePacket(viscaPreset.ColorTempValue);
                _viscaExplorer.SendSyncCommand(packet);
            }
            

            // Lets the UI re-query focus, exposure mode and white balance after the replay.
            SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
            SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
            SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance, DeviceCommandResult.CommandComplete));
        }

        /// <summary>
        /// An unknown id does nothing and raises no callback.
        /// </summary>
        public void SelectPresetById(string presetId)
        {
            IDevicePreset foundedPreset = _presetManager.Presets.Find(x => x.Id == presetId);
            if (foundedPreset == null)
                return;

            SelectPreset(foundedPreset);
        }

        /// <summary>
        /// Fills the preset from the live camera and the local record, saves it, then reloads the
        /// list and notifies the UI. A value read from the camera is captured only when its mode is
        /// manual, so fields for auto modes keep what the preset already held.
        /// </summary>
        public void SavePreset(IDevicePreset preset)
        {
            ViscaPreset viscaPreset = (ViscaPreset)preset;
            viscaPreset.ScheduleId = Convert.ToInt32(_deviceSettings.ScheduleId);
            // An exception thrown part-way is swallowed, and the preset is still saved with the
            // fields filled so far.
            try
            {
                // Pan and tilt come from the camera; a failed read stores (0, 0).
                Tuple<int, int> panTilt = GetPanTiltPosition();
                viscaPreset.PanPosition = panTilt.Item1;
                viscaPreset.TiltPosition = panTilt.Item2;
                viscaPreset.PanSpeed = _engineValues[CameraEngineType.Pan].Value;
                viscaPreset.TiltSpeed = _engineValues[CameraEngineType.Tilt].Value;

                viscaPreset.ZoomPosition = GetValue(CameraEngineType.ZoomValue);
                viscaPreset.FocusAuto = _focusAuto;
                if (!_focusAuto)
                    viscaPreset.FocusPosition = GetValue(CameraEngineType.FocusValue);
                viscaPreset.ZoomSpeed = _engineValues[CameraEngineType.ZoomSpeed].Value;
                viscaPreset.FocusSpeed = _engineValues[CameraEngineType.FocusSpeed].Value;

                viscaPreset.AutoMode = _autoMode;
                // Iris auto is not tracked on its own; it follows the exposure mode.
                viscaPreset.IrisAuto = _autoMode;
                if (!_autoMode)
                {
                    viscaPreset.IrisPosition = GetValue(CameraEngineType.IrisValue);
                    viscaPreset.ShutterValue = GetValue(CameraEngineType.ShutterValue);
                    viscaPreset.GainValue = GetValue(CameraEngineType.GainValue);
                }

                viscaPreset.WhiteBalanceType = _wbType;
                // Manual here also covers High and Low steps, since SetWhiteBalance records those
                // as Manual.
                if (_wbType == CameraWhiteBalanceType.Manual)
                {
                    viscaPreset.ColorTempValue = GetValue(CameraEngineType.ColorTempValue);
                }
            }
            catch(Exception ex)
            {
                string error = ex.Message;
            }

            _presetManager.UpdatePreset(viscaPreset);

            RefreshPresetList();
        }

        public void RemovePreset(IDevicePreset preset)
        {
            _presetManager.RemovePreset(preset);
            RefreshPresetList();
        }

        /// <summary>
        /// Reloads from the preset manager before notifying, so the UI's next GetDevicePresets sees
        /// the change; SavePreset, RemovePreset and ClearAllPresets all end here.
        /// </summary>
        public void RefreshPresetList()
        {
            _presetManager.LoadPresets();
            SendCallbackResult(new CmdResult(DeviceCommand.RefreshPresetsList, DeviceCommandResult.CommandComplete));
        }

        public void ClearAllPresets()
        {
            _presetManager.ClearAll();
            RefreshPresetList();
        }
        #endregion

        /// <summary>
        /// Runs the callback on the thread pool so the caller does not block on it; with several
        /// calls in a row, as in SelectPreset, the callbacks may arrive in any order.
        /// </summary>
        private void SendCallbackResult(CmdResult cmdResult)
        {
            Task.Run (() =>_callbackReceived.CallbackReceivedData(cmdResult));
        }

        /// <summary>
        /// SendSyncCommand returns the camera's reply; SendAsyncCommand returns nothing and
        /// discards the reply.
        /// </summary>
        private interface IViscaExplorer : IDisposable
        {
            ViscaResult SendSyncCommand(VISCAPacket packet);
            void SendAsyncCommand(VISCAPacket packet);
        }

        /// <summary>
        /// Pairs the sent command byte with the reply bytes; the byte constructor sets a one-byte
        /// Results placeholder that stays when no complete reply arrives.
        /// </summary>
        public class ViscaResult
        {
            public ViscaResult()
            {
            }

            public ViscaResult(byte command)
            {
                this.Command = command;
                this.Results = new byte[1];
            }

            public byte Command { get; set; }
            public byte[] Results { get; set; }
        }

        #region VISCAExplorers
        // VISCAExplorer for a Serial Port.
        class ViscaSerialPortExplorer : IViscaExplorer
        {
            /// <summary>
            /// Opened at 9600 baud, 8 data bits, no parity, one stop bit, in the constructor and
            /// closed in Dispose.
            /// </summary>
            private SerialPort serialPort;

            /// <summary>
            /// Built with the camera's start byte for replies; it gathers raw bytes into reply
            /// packets and is cleared before each send.
            /// </summary>
            private VISCAReceivePacketAggregator _receivePacketAggregator;
            private string currentCmd = "";
            private VISCACamera _camera = new VISCACamera();

            /// <summary>
            /// Holds the command most recently sent; its command byte is used in the error log in
            /// GetLastCompletePacket.
            /// </summary>
            private ViscaResult _serialPortCommand = new ViscaResult();


            public ViscaSerialPortExplorer(int camera_address, string serialPortName)
            {
                _camera.address = camera_address;
                _receivePacketAggregator = new VISCAReceivePacketAggregator((byte)_camera.GetStartPackReceiveByte());

                serialPort = new SerialPort(serialPortName, 9600, Parity.None, 8, StopBits.One);
                serialPort.Open();

                if (!serialPort.IsOpen)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                        string.Format("Can`t open serial port {0}", serialPortName),
                        Sys.EVT_LOG_TYPE.DL_ERROR);
                }
            }

            /// <summary>
            /// Locks on the instance so only one command and reply exchange runs at a time. It
            /// returns null when the port is closed; otherwise it returns a result whose Results is
            /// the last complete reply or the one-byte placeholder.
            /// </summary>
            public ViscaResult SendSyncCommand(VISCAPacket packet)
            {
                lock (this)
                {
                    if (!serialPort.IsOpen)
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                        string.Format("Can`t open serial port {0}", serialPort.PortName),
                        Sys.EVT_LOG_TYPE.DL_ERROR);

                        return null;
                    }

                    //clear results
                    _receivePacketAggregator.Clear();

                    _serialPortCommand = new ViscaResult(packet.Command);

                    packet.Prepare(_camera);

                    serialPort.Write(packet.Bytes, 0, packet.Length);

                    VISCAReceivePacket receivePacket = GetLastCompletePacket();
                    if (receivePacket != null)
                    {
                        _serialPortCommand.Results = receivePacket.Packet.ToArray();
                    }

                    return _serialPortCommand;
                }
            }

            /// <summary>
            /// Despite the name, it still waits in GetLastCompletePacket while holding the lock.
            /// The caller blocks until the reply window ends, and the reply is used only for error
            /// logging.
            /// </summary>
            public void SendAsyncCommand(VISCAPacket packet)
            {
                lock (this)
                {
                    if (!serialPort.IsOpen)
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                        string.Format("Can`t open serial port {0}", serialPort.PortName),
                        Sys.EVT_LOG_TYPE.DL_ERROR);

                        return;
                    }

                    //clear results
                    _receivePacketAggregator.Clear();

                    _serialPortCommand = new ViscaResult(packet.Command);

                    packet.Prepare(_camera);

                    serialPort.Write(packet.Bytes, 0, packet.Length);

                    GetLastCompletePacket();
                }
            }

            /// <summary>
            /// Reads until the port stays silent for about 100 ms (10 polls, 10 ms apart) or 2000
            /// ms pass. It then feeds all bytes to the aggregator at once, logs the last error
            /// packet if there is one, and returns the last complete packet or null.
            /// </summary>
            VISCAReceivePacket GetLastCompletePacket()
            {
                DateTime start = DateTime.Now;
                int readBytes = 0;
                byte[] result = new byte[1024];

                // If a reply arrives after 30 ms, the inner poll breaks and the bytes are read.
                // The next pass finds nothing, polls for another 100 ms, and the loop ends at
                // about 130 ms.
                while ((DateTime.Now - start).TotalMilliseconds < 2000)
                {
                    if (serialPort.BytesToRead == 0)
                    {
                        int cnt = 0;
                        while (cnt++ < 10)
                        {
                            if (serialPort.BytesToRead != 0)
                                break;
                            Thread.Sleep(10);
                        }

                        if (serialPort.BytesToRead == 0)
                            break;
                    }

                    int read = serialPort.Read(result, readBytes, serialPort.BytesToRead);
                    readBytes += read;
                }

                _receivePacketAggregator.Aggregate(result.Take(readBytes).ToArray());

                VISCAReceivePacket error = _receivePacketAggregator.GetLastError();
                if (error != null)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                    string.Format("Camera receive error pack:0x {0} for cmd:{1}", BitConverter.ToString(error.Packet.ToArray()).Replace("-", " "), _serialPortCommand.Command.ToString("X2")),
                    Sys.EVT_LOG_TYPE.DL_ERROR);
                }

                return _receivePacketAggregator.GetLastCompleted();
            }

            /// <summary>
            /// Closes the port if one was created; the aggregator is left as is.
            /// </summary>
            public void Dispose()
            {
                if (serialPort == null)
                    return;

                serialPort.Close();
            }
        }

        /// <summary>
        /// Sends over a SocketClient and receives through its events, so the sync path has to wait
        /// on _autoEvent for the handler to see a reply.
        /// </summary>
        class ViscaTcpExplorer : IViscaExplorer
        {
            private string _ipAddress;
            private int _port;
            private SocketClient _socketClient;
            private VISCAReceivePacketAggregator _receivePacketAggregator;
            private VISCACamera _camera = new VISCACamera();
            /// <summary>
            /// Serializes sends so two commands never share the aggregator or _viscaResult at once.
            /// </summary>
            private object _syncObj = new object();
            /// <summary>
            /// Starts unsignaled. OnReceiveData sets it on a complete or error packet, and
            /// OnErrorMessage sets it on a socket error.
            /// </summary>
            private AutoResetEvent _autoEvent = new AutoResetEvent(false);
            
            private ViscaResult _viscaResult = new ViscaResult();


            /// <summary>
            /// Handlers are attached before connecting so no early data is missed. A failed
            /// connection here is only logged, and each later send tries again through
            /// CheckConnection.
            /// </summary>
            public ViscaTcpExplorer(string address, int port, int camera_address)
            {
                _ipAddress = address;
                _port = port;
                _camera.address = camera_address;
                _receivePacketAggregator = new VISCAReceivePacketAggregator((byte)_camera.GetStartPackReceiveByte()); 
                
                _socketClient = new SocketClient(address, port);
                _socketClient.OnReceiveData += OnReceiveData;
                _socketClient.OnErrorMessage += OnErrorMessage;

                CheckConnection();
            }

            /// <summary>
            /// Connects lazily: returns true at once when already connected, otherwise tries once
            /// and logs a failure.
            /// </summary>
            private bool CheckConnection()
            {
                if (_socketClient.IsConnected == true)
                    return true;
                
                bool isConnect = _socketClient.Connect();
                if (!isConnect)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                        string.Format("Can`t connect to camera with address:{0}, port:{1}", _ipAddress, _port),
                        Sys.EVT_LOG_TYPE.DL_ERROR);
                }
                return isConnect;
            }

            /// <summary>
            /// Returns the placeholder result when not connected or the send fails. After a
            /// successful send it waits, with no time limit, until a handler sets _autoEvent, then
            /// takes the last complete packet.
            /// </summary>
            public ViscaResult SendSyncCommand(VISCAPacket packet)
            {
                lock(_syncObj)
                {
                    //clear results
                    _receivePacketAggregator.Clear();

                    _viscaResult = new ViscaResult(packet.Command);

                    if (!CheckConnection())
                        return _viscaResult;

                    packet.Prepare(_camera);
                    // Reset before sending so a signal left over from an earlier async command's
                    // reply cannot release the wait before this command's reply.
                    _autoEvent.Reset();
                    if (!_socketClient.SendData(packet.Bytes, packet.Length))
                        return _viscaResult;
                  
                    _autoEvent.WaitOne();

                    VISCAReceivePacket receivePacket = _receivePacketAggregator.GetLastCompleted();
                    if(receivePacket != null)
                    {
                        _viscaResult.Results = receivePacket.Packet.ToArray();
                    }
                    return _viscaResult;
                }
            }

            /// <summary>
            /// Sends and returns without waiting. A reply that arrives later is aggregated by
            /// OnReceiveData and may set _autoEvent, which the next sync send resets and whose
            /// bytes the next send clears.
            /// </summary>
            public void SendAsyncCommand(VISCAPacket packet)
            {
                lock (_syncObj)
                {
                    //clear results
                    _receivePacketAggregator.Clear();

                    _viscaResult = new ViscaResult(packet.Command);

                    if (!CheckConnection())
                        return;

                    packet.Prepare(_camera);
                    if (!_socketClient.SendData(packet.Bytes, packet.Length))
                        return;
                } 
            }

            /// <summary>
            /// Chunks are aggregated, so a reply split over several calls signals only once
            /// complete. An error packet is logged and also releases a waiting sync send, which
            /// then returns whatever complete packet, if any, the aggregator holds.
            /// </summary>
            private void OnReceiveData(byte[] data)
            {
                _receivePacketAggregator.Aggregate(data);

                VISCAReceivePacket error = _receivePacketAggregator.GetLastError();
                if (error != null)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                    string.Format("Camera receive error pack:0x {0} for cmd:{1}", BitConverter.ToString(error.Packet.ToArray()).Replace("-", " "), _viscaResult.Command.ToString("X2")),
                     Sys.EVT_LOG_TYPE.DL_ERROR);

                    _autoEvent.Set();
                    return;
                }

                VISCAReceivePacket complete = _receivePacketAggregator.GetLastCompleted();
                if (complete != null)
                {
                    _autoEvent.Set();
                }
            }

            /// <summary>
            /// Releases a waiting sync send so a socket error does not leave it blocked.
            /// </summary>
            private void OnErrorMessage(string msg)
            {
                Solrovan.Sys.DebugLog.DoDbgLog("ViscaCameraDriver", "ViscaCameraDriver",
                   string.Format("Camera tcp error:{0}", msg),
                   Sys.EVT_LOG_TYPE.DL_ERROR);

                _autoEvent.Set();
            }

            /// <summary>
            /// Handlers are detached first so none can set _autoEvent after it is disposed.
            /// </summary>
            public void Dispose()
            {
                _socketClient.OnErrorMessage -= OnErrorMessage;
                _socketClient.OnReceiveData -= OnReceiveData;

                _socketClient.Disconnect();

                _autoEvent.Dispose();
            }
        }
        #endregion

        public void CallbackSubscribe()
        {
            
        }

        public void CallbackUnsubscribe()
        {
            
        }
        #region IDeviceState Members

        public void PrepareStateCache()
        {

        }

        public void ReleaseStateCache()
        {

        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the transport, then releases the preset manager.
        /// </summary>
        public void Dispose()
        {
            _viscaExplorer.Dispose();
            _presetManager.Dispose();
        }

        #endregion

    }
}
