/*
 * Drives a Vaddio ProductionView camera controller over a 9600-baud serial line, using text
 * commands that end in a carriage return. The public control methods build a command string and
 * push it onto a queue. A dedicated worker thread, woken by an AutoResetEvent, drains the queue
 * and sends each command synchronously through the serial explorer, which collects the reply and
 * raises OnDataPrepared. The reply is parsed on the worker thread to update cached state: active
 * camera, power, focus and iris modes, and the camera list. It is then reported to the callback
 * receiver on a thread-pool task. Presets are loaded from plugin settings in the constructor and
 * saved back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using D3API.Common.Generic;
using Solrovan.Sys;
using Solrovan.Plugins;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// Several interface members do nothing or return fixed values: SetStateMode, the shutter, gain
    /// and white-balance pairs, CheckState, and the callback and state-cache hooks.
    /// </summary>
    public class ProductionViewVaddioDriver : IDeviceDriver, IDeviceDriverPreset, IDisposable
    {
        #region Received Results

        /// <summary>
        /// Marker texts that the reply parser searches for anywhere in a reply.
        /// </summary>
        private class ProductionViewReceivedResult
        {
            //Received answers from Production view controller
            public const string PowerOffState = "Power=Off";

            /// <summary>
            /// CmdComplete1 is a prefix of CmdComplete2, so any Contains check for CmdComplete1
            /// also matches the full spelling.
            /// </summary>
            public const string CmdComplete1 = "Command Complet";
            public const string CmdComplete2 = "Command Complete";

            public const string NotFound = "Not Found";

            /// <summary>
            /// The prompt that closes a reply: newline, carriage return, then '&gt;'.
            /// </summary>
            public const string EndOfCmd = "\n\r>";

            public static bool IsEndOfCmd(string data)
            {
                // A match at index 0 is not counted, so the prompt must follow some reply text.
                if (data.LastIndexOf(ProductionViewReceivedResult.EndOfCmd) > 0)
                    return true;

                if (data.Contains(ProductionViewReceivedResult.CmdComplete1))
                    return true;

                return false;
            }

            /// <summary>
            /// Compares one byte, the last one received, against the '&gt;' prompt. The explorer's
            /// wait loop uses it to stop polling once the prompt has arrived.
            /// </summary>
            public static bool IsEndOfCmd(byte finish_byte)
            {
                return finish_bytes[0] == finish_byte;
            }

            /// <summary>
            /// A one-element array holding the ASCII code of '&gt;'.
            /// </summary>
            public static byte[] finish_bytes = Encoding.ASCII.GetBytes(">");
        }

        #endregion Received Results

        #region Received Commands

        /// <summary>
        /// Command words that the parser matches against the first space-separated token of a
        /// reply, so a reply is expected to start with the name of the command it answers.
        /// </summary>
        private class ProductionViewReceivedCmd
        {
            //Recievd cmd from Production view controller
            public const string Camera = "Camera";

            public const string Power = "Power";
            public const string InCtlA = "InCtlA";
            public const string InCtlB = "InCtlB";
            public const string Preset = "Preset";
            public const string StorePreset = "Store";
            public const string AWB = "AWB";
            public const string BLC = "BLC";
            public const string Home = "Home";
            public const string PanSpeed = "PanSpeed";
            public const string TiltSpeed = "TiltSpeed";
            public const string ZoomSpeed = "ZoomSpeed";
            public const string Move = "Move";
            public const string Zoom = "Zoom";
            public const string Focus = "Focus";
            public const string Iris = "Iris";
            public const string EnumCams = "DspCams";
            public const string Config = "Config";
            public const string ClearAllPresets = "ClearAll";
        }

        /// <summary>
        /// Argument words read from replies; On and Off are also used to build the Power, AWB and
        /// BLC commands.
        /// </summary>
        private class ProductionViewReceivedCmdValue
        {
            //Recievd cmd from Production view controller
            public const string On = "On";

            public const string Off = "Off";
            public const string Auto = "Auto";
            public const string Manual = "Manual";
        }

        #endregion Received Commands

        #region Production view controller cmds

        /// <summary>
        /// Static builders for outgoing commands. Each one returns ASCII text ending in '\r', which
        /// the explorer writes to the port as it is.
        /// </summary>
        private class ProductionViewCmd
        {
            private ProductionViewCmd()
            {
            }

            /// <summary>
            /// A State other than On or Off leaves the argument empty, producing "Power \r".
            /// </summary>
            public static string Power_Cmd(State power)
            {
                string state = "";
                switch (power)
                {
                    case State.On:
                        state = ProductionViewReceivedCmdValue.On;
                        break;

                    case State.Off:
                        state = ProductionViewReceivedCmdValue.Off;
                        break;
                }

                return string.Format("Power {0}\r", state);
            }

            public static string InCtlA_Cmd(int ctrlANum)
            {
                return string.Format("InCtlA {0}\r", ctrlANum);
            }

            public static string InCtlB_Cmd(int ctrlBNum)
            {
                return string.Format("InCtlB {0}\r", ctrlBNum);
            }

            public static string SetCamera_Cmd(int cameraNum)
            {
                return string.Format("Camera {0}\r", cameraNum);
            }

            public static string SelectPreset_Cmd(int presetNum)
            {
                return string.Format("Preset {0}\r", presetNum);
            }

            public static string StorePreset_Cmd(int presetNum)
            {
                return string.Format("Store {0}\r", presetNum);
            }

            /// <summary>
            /// Uses the same On/Off mapping as Power_Cmd; for example, State.On gives "AWB On\r".
            /// </summary>
            public static string ABW_Cmd(State state)
            {
                string camState = "";
                switch (state)
                {
                    case State.On:
                        camState = ProductionViewReceivedCmdValue.On;
                        break;

                    case State.Off:
                        camState = ProductionViewReceivedCmdValue.Off;
                        break;
                }

                return string.Format("AWB {0}\r", camState);
            }

            /// <summary>
            /// Uses the same On/Off mapping; State.Off gives "BLC Off\r".
            /// </summary>
            public static string BLC_Cmd(State state)
            {
                string camState = "";
                switch (state)
                {
                    case State.On:
                        camState = ProductionViewReceivedCmdValue.On;
                        break;

                    case State.Off:
                        camState = ProductionViewReceivedCmdValue.Off;
                        break;
                }

                return string.Format("BLC {0}\r", camState);
            }

            public static string RescanCameras_Cmd()
            {
                return "Rescan\r";
            }

            public static string Home_Cmd()
            {
                return "Home\r";
            }

            /// <summary>
            /// Engine types other than Pan, Tilt and ZoomSpeed, FocusSpeed among them, give an empty
            /// command, which the worker does not send.
            /// </summary>
            public static string SetPresetSpeed_Cmd(CameraEngineType engineType, int speed)
            {
                // The speed is written without checking; Pan with 12 gives "PanSpeed 12\r".
                switch (engineType)
                {
                    case CameraEngineType.Pan:
                        return string.Format("PanSpeed {0}\r", speed);

                    case CameraEngineType.Tilt:
                        return string.Format("TiltSpeed {0}\r", speed);

                    case CameraEngineType.ZoomSpeed:
                        return string.Format("ZoomSpeed {0}\r", speed);
                }

                return string.Empty;
            }

            /// <summary>
            /// Home is sent as the separate "Home\r" command and the speed is dropped. Stop still
            /// carries the speed, so MoveDevice's Stop becomes "Move Stop,0\r". An unmapped type
            /// gives an empty direction, such as "Move ,5\r".
            /// </summary>
            public static string Move_Cmd(CameraMoveType moveType, int speed)
            {
                string dir = "";
                switch (moveType)
                {
                    case CameraMoveType.Up:
                        dir = "Up";
                        break;

                    case CameraMoveType.Down:
                        dir = "Down";
                        break;

                    case CameraMoveType.Left:
                        dir = "Left";
                        break;

                    case CameraMoveType.Right:
                        dir = "Right";
                        break;

                    case CameraMoveType.Stop:
                        dir = "Stop";
                        break;

                    case CameraMoveType.Home:
                        return ProductionViewCmd.Home_Cmd();
                }

                return string.Format("Move {0},{1}\r", dir, speed);
            }

            /// <summary>
            /// The value is always appended, even for Stop; In with 5 gives "Zoom In,5\r".
            /// </summary>
            public static string Zoom_Cmd(CameraZoomType zoomType, int value)
            {
                string zoom = "";
                switch (zoomType)
                {
                    case CameraZoomType.In:
                        zoom = "In";
                        break;

                    case CameraZoomType.Out:
                        zoom = "Out";
                        break;

                    case CameraZoomType.Stop:
                        zoom = "Stop";
                        break;
                }

                return string.Format("Zoom {0},{1}\r", zoom, value);
            }

            /// <summary>
            /// Auto and Manual still carry the value, which SetFocus sets to the current focus
            /// position.
            /// </summary>
            public static string Focus_Cmd(CameraFocusType focusType, int value)
            {
                string focus = "";
                switch (focusType)
                {
                    case CameraFocusType.Up:
                        focus = "Up";
                        break;

                    case CameraFocusType.Down:
                        focus = "Down";
                        break;

                    case CameraFocusType.Auto:
                        focus = "Auto";
                        break;

                    case CameraFocusType.Manual:
                        focus = "Manual";
                        break;
                }

                return string.Format("Focus {0},{1}\r", focus, value);
            }

            /// <summary>
            /// Built the same way as Focus_Cmd, using the iris level from SetIris.
            /// </summary>
            public static string Iris_Cmd(CameraIrisType irisType, int value)
            {
                string iris = "";
                switch (irisType)
                {
                    case CameraIrisType.Up:
                        iris = "Up";
                        break;

                    case CameraIrisType.Down:
                        iris = "Down";
                        break;

                    case CameraIrisType.Auto:
                        iris = "Auto";
                        break;

                    case CameraIrisType.Manual:
                        iris = "Manual";
                        break;
                }

                return string.Format("Iris {0},{1}\r", iris, value);
            }

            public static string ClearAllPresets_Cmd()
            {
                return "ClearAll\r";
            }

            public static string SetDefaultPreset_Cmd(int presetNum)
            {
                return string.Format("SetDefault {0}\r", presetNum);
            }

            public static string SetDefaultCam_Cmd(int camNum)
            {
                return string.Format("DefaultCam {0}\r", camNum);
            }

            public static string ConnectedCamerasList_Cmd()
            {
                return "DspCams\r";
            }

            public static string Config_Cmd()
            {
                return "Config\r";
            }
        }

        #endregion Production view controller cmds

        #region Serial port explorer

        /// <summary>
        /// Owns the serial port and performs one blocking request-and-reply exchange per
        /// SendCommand call. Only the driver's worker thread calls it, so exchanges never overlap.
        /// </summary>
        private class ProductionViewSerialPortExplorer : IDisposable
        {
            public event DataPrepared OnDataPrepared;

            private SerialPort serialPort;

            public ProductionViewSerialPortExplorer(string serialPortName)
            {
                // The line settings are fixed at 9600 baud, 8 data bits, no parity and one stop
                // bit.
                this.serialPort = new SerialPort(serialPortName, 9600, Parity.None, 8, StopBits.One);
                this.serialPort.Open();

                if (!this.serialPort.IsOpen)
                {
                    DebugLog.DoDbgLog("VaddioDriver", "ProductionView",
                                             string.Format("Can`t open serial port {0}", serialPortName), EVT_LOG_TYPE.DL_ERROR);
                }
            }

            /// <summary>
            /// Writes the command, then reads until the reply goes quiet or 2 seconds pass. It
            /// hands the collected text to OnDataPrepared even when that text is empty.
            /// </summary>
            public void SendCommand(string cmd)
            {
                if (!this.serialPort.IsOpen)
                {
                    DebugLog.DoDbgLog("VaddioDriver", "ProductionView",
                                             string.Format("Can`t open serial port {0}", this.serialPort.PortName), EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                //Send command
                byte[] cmdBytes = Encoding.ASCII.GetBytes(cmd);
                this.serialPort.Write(cmdBytes, 0, cmdBytes.Length);

                //Receive answer
                int len = 0;
                // Reply bytes accumulate in a 4096-byte buffer; len counts the bytes stored so
                // far.
                byte[] bytes = new byte[4096];

                var s_dt = DateTime.Now;
                // The 2000 ms deadline, measured from after the write, bounds the whole read
                // phase.
                while ((DateTime.Now - s_dt).TotalMilliseconds < 2000)
                {
                    //Checking read data
                    if (serialPort.BytesToRead == 0)
                    {
                        // When nothing is waiting, this polls up to 10 times at 10 ms intervals,
                        // about 100 ms in total. It stops early if the last byte held is the '>'
                        // prompt. If still nothing has arrived, the reply is treated as complete,
                        // so a device that stays silent for about 100 ms right after the write
                        // yields an empty reply.
                        int cnt = 0;

                        //waiting 100ms
                        while (cnt++ < 10)
                        {
                            if (this.serialPort.BytesToRead != 0)
                                break;

                            if (len > 0 && ProductionViewReceivedResult.IsEndOfCmd(bytes[len - 1]))
                                break;

                            Thread.Sleep(10);
                        }

                        if (serialPort.BytesToRead == 0)
                            break;
                    }

                    //received data read
                    int read_cnt = this.serialPort.Read(bytes, len, this.serialPort.BytesToRead);
                    len += read_cnt;
                }

                // The bytes are decoded as ASCII, the same encoding used for sending.
                string recv_data = Encoding.ASCII.GetString(bytes, 0, len);

                //Notify subscribers - answer received
                if (this.OnDataPrepared != null)
                    this.OnDataPrepared(recv_data);
            }

            /// <summary>
            /// The driver calls this only after it has joined the worker thread.
            /// </summary>
            public void Dispose()
            {
                if (serialPort != null)
                    serialPort.Close();
            }
        }

        #endregion Serial port explorer

        #region Create\Destroy

        /// <summary>
        /// Opens the port and starts the worker thread, which runs until Dispose cancels it.
        /// Dispose must be called to stop the thread and close the port.
        /// </summary>
        public ProductionViewVaddioDriver(IPluginSite plugSite, ICallbackReceived callback, VideoDevice device_settings)
        {
            //Store site data
            this.pluginSite = plugSite;
            this.callbackReceived = callback;
            this.deviceSettings = device_settings;

            //Create serial port explorer
            this.serialPortExplorer = new ProductionViewSerialPortExplorer(this.deviceSettings.Port);
            this.serialPortExplorer.OnDataPrepared += OnDataPrepared;
            this.eventManagerThread = new Thread(OnCheckEvents);
            this.eventManagerThread.Start();

            //Create preset manager
            presetManager = new PCCPresetManager(14);
            // The site is cast with 'as', so a site that does not implement IPluginSitePersist
            // passes null.
            presetManager.LoadPresets(this.pluginSite as IPluginSitePersist);

            //Creating default engine values
            this.engineValues.Add(CameraEngineType.Pan, new EngineValue(1, 24, 24));
            this.engineValues.Add(CameraEngineType.Tilt, new EngineValue(1, 20, 20));
            this.engineValues.Add(CameraEngineType.ZoomSpeed, new EngineValue(1, 7, 7));
            this.engineValues.Add(CameraEngineType.FocusSpeed, new EngineValue(1, 7, 1));

            // The iris and focus levels are kept outside engineValues and are stepped up or down
            // by SetIris and SetFocus.
            this.irisValue = new EngineValue(1, 30, 1);
            this.focusValue = new EngineValue(0, 0x7fff, 500);
        }

        /// <summary>
        /// The device list is filled in only when the DspCams reply is parsed. Until then,
        /// GetDevices returns the previous list.
        /// </summary>
        public void RefreshDevicesList()
        {
            //Get connected cameras list
            this.SendCommand(ProductionViewCmd.ConnectedCamerasList_Cmd());
        }

        public ICamera[] GetDevices()
        {
            return this.devices.ToArray();
        }

        /// <summary>
        /// This only queues the command. activeCamera changes when a completed Camera reply is
        /// parsed. device.Id must be numeric for Convert.ToInt32.
        /// </summary>
        public void SetActiveCamera(ICamera device)
        {
            this.SendCommand(ProductionViewCmd.SetCamera_Cmd(Convert.ToInt32(device.Id)));
        }

        public ICamera GetActiveCamera()
        {
            return this.activeCamera.Item;
        }

        /// <summary>
        /// Returns the cached value, which the reply parser updates after every reply.
        /// </summary>
        public State GetPowerState()
        {
            return this.powerState.Item;
        }

        public void SetPower(State power)
        {
            this.SendCommand(ProductionViewCmd.Power_Cmd(power));
        }

        public void SetStateMode(StateMode stateMode)
        {
        }

        public StateMode GetStateMode()
        { return StateMode.None; }

        /// <summary>
        /// Up and Down step irisValue and send the new level. Auto and Manual record the mode
        /// locally, before any reply confirms it, and send the current level unchanged.
        /// </summary>
        public void SetIris(CameraIrisType irisType)
        {
            switch (irisType)
            {
                case CameraIrisType.Up:
                    this.irisValue.ChangeValue(ValueChangeType.Increment);
                    break;

                case CameraIrisType.Down:
                    this.irisValue.ChangeValue(ValueChangeType.Decrement);
                    break;

                default:
                    this.cameraIrisType.Item = irisType;
                    break;
            }

            this.SendCommand(ProductionViewCmd.Iris_Cmd(irisType, this.irisValue.Value));
        }

        public CameraIrisType GetIris()
        {
            return this.cameraIrisType.Item;
        }

        public void SetShutter(CameraShutterType shutterType)
        {
        }

        public CameraShutterType GetShutter()
        {
            return CameraShutterType.Auto; ;
        }

        public void SetGain(CameraGainType gainType)
        {
        }

        public CameraGainType GetGain()
        {
            return CameraGainType.Auto;
        }

        /// <summary>
        /// Follows the same pattern as SetIris, applied to focusValue and cameraFocusType.
        /// </summary>
        public void SetFocus(CameraFocusType focusType)
        {
            switch (focusType)
            {
                case CameraFocusType.Up:
                    this.focusValue.ChangeValue(ValueChangeType.Increment);
                    break;

                case CameraFocusType.Down:
                    this.focusValue.ChangeValue(ValueChangeType.Decrement);
                    break;

                default:
                    this.cameraFocusType.Item = focusType;
                    break;
            }

            this.SendCommand(ProductionViewCmd.Focus_Cmd(focusType, this.focusValue.Value));
        }

        public CameraFocusType GetFocus()
        {
            return this.cameraFocusType.Item;
        }

        public void SetWhiteBalance(CameraWhiteBalanceType wbType)
        {
        }

        public CameraWhiteBalanceType GetWhiteBalance()
        {
            return CameraWhiteBalanceType.Auto;
        }

        public EngineValue GetEngineValue(CameraEngineType engineType)
        {
            return this.engineValues[engineType];
        }

        /// <summary>
        /// Unlike GetEngineValue, this returns an empty string for an engine type that has no
        /// entry.
        /// </summary>
        public string GetCustomValue(CameraEngineType engineType)
        {
            if (!this.engineValues.ContainsKey(engineType))
                return string.Empty;

            return this.engineValues[engineType].ToString();
        }

        /// <summary>
        /// The cached speed is updated first, so later Move and Zoom commands use it. This holds
        /// even for FocusSpeed, whose command text is empty and is dropped by the worker.
        /// </summary>
        public void SetSpeed(CameraEngineType engineType, int speed)
        {
            this.engineValues[engineType].Value = speed;
            this.SendCommand(ProductionViewCmd.SetPresetSpeed_Cmd(engineType, speed));
        }

        public void Zoom(CameraZoomType zoomType)
        {
            int speed = this.engineValues[CameraEngineType.ZoomSpeed].Value;
            this.SendCommand(ProductionViewCmd.Zoom_Cmd(zoomType, speed));
        }

        /// <summary>
        /// Horizontal moves use the Pan speed and vertical moves use the Tilt speed. Stop and Home
        /// keep speed 0.
        /// </summary>
        public void MoveDevice(CameraMoveType moveType)
        {
            int speed = 0;
            switch (moveType)
            {
                case CameraMoveType.Left:
                case CameraMoveType.Right:
                    speed = this.engineValues[CameraEngineType.Pan].Value;
                    break;

                case CameraMoveType.Down:
                case CameraMoveType.Up:
                    speed = this.engineValues[CameraEngineType.Tilt].Value;
                    break;
            }

            this.SendCommand(ProductionViewCmd.Move_Cmd(moveType, speed));
        }

        public int GetMaxAvailablePresets()
        {
            return this.presetManager.MaxAvailablePresets;
        }

        public IDevicePreset[] GetDevicePresets()
        {
            return this.presetManager.Presets.ToArray();
        }

        public IDevicePreset[] GetAllDevicePresets()
        {
            return this.GetDevicePresets();
        }

        /// <summary>
        /// Only presets known to the manager are sent. If no active camera is cached, or it differs
        /// from the preset's camera, a Camera command is queued before the Preset command. If the
        /// preset's camera is not in the device list, nothing is sent. InternalId must be numeric,
        /// since it is converted before the camera check.
        /// </summary>
        public void SelectPreset(IDevicePreset preset)
        {
            //Checking preset
            if (!this.presetManager.Contains(preset))
                return;

            //Set active camera
            int presetId = Convert.ToInt32(preset.InternalId);

            if (this.activeCamera.Item == null
                || this.activeCamera.Item != null && this.activeCamera.Item.Id != preset.CameraId)
            {
                //set camera of preset by default
                ICamera selectionCamera = this.devices.FirstOrDefault(x => x.Id == preset.CameraId);
                if (selectionCamera == null)
                    return;

                int camId = Convert.ToInt32(selectionCamera.Id);
                this.SendCommand(ProductionViewCmd.SetCamera_Cmd(camId));
            }

            //Select preset
            this.SendCommand(ProductionViewCmd.SelectPreset_Cmd(presetId));
        }

        public void SelectPresetById(string presetId)
        {
            //Find preset
            IDevicePreset preset = this.presetManager.Presets.Find(x => x.Id == presetId);
            if (preset == null)
                return;

            this.SelectPreset(preset);
        }

        /// <summary>
        /// Updates the manager entry, then tells the controller to store its current position under
        /// the numeric InternalId; InternalId "3" gives "Store 3\r".
        /// </summary>
        public void SavePreset(IDevicePreset preset)
        {
            int presetId = Convert.ToInt32(preset.InternalId);

            this.presetManager.UpdatePreset(preset);
            this.SendCommand(ProductionViewCmd.StorePreset_Cmd(presetId));
        }

        /// <summary>
        /// Only the local list changes and no command goes to the controller. Listeners are then
        /// told to reload presets.
        /// </summary>
        public void RemovePreset(IDevicePreset preset)
        {
            this.presetManager.RemovePreset(preset);
            this.RefreshPresetList();
        }

        /// <summary>
        /// Runs the callback on the caller's thread, unlike reply callbacks, which run on a
        /// thread-pool task.
        /// </summary>
        public void RefreshPresetList()
        {
            this.callbackReceived.CallbackReceivedData(new CmdResult(DeviceCommand.RefreshPresetsList, DeviceCommandResult.CommandComplete));
        }

        /// <summary>
        /// The local preset list is cleared only when the ClearAll reply is parsed.
        /// </summary>
        public void ClearAllPresets()
        {
            this.SendCommand(ProductionViewCmd.ClearAllPresets_Cmd());
        }

        public void CheckState()
        { }

        public void CallbackSubscribe()
        { }

        public void CallbackUnsubscribe()
        { }

        public void PrepareStateCache()
        { }

        public void ReleaseStateCache()
        { }

        /// <summary>
        /// Presets are saved first. Then the worker is released: it is cancelled and woken so
        /// WaitOne returns. The port is closed after the join. The join waits for a command still
        /// running to finish, so the port is not closed under it.
        /// </summary>
        public void Dispose()
        {
            //Try save presets
            this.presetManager.SavePresets(this.pluginSite as IPluginSitePersist);

            //Exit from serial port explore command manager thread
            this.eventManagerThreadCts.Cancel();
            this.eventManagerThreadResetEvent.Set();
            if (this.eventManagerThread != null)
                this.eventManagerThread.Join();

            //Dispose serial port explorer
            this.serialPortExplorer.OnDataPrepared -= OnDataPrepared;
            this.serialPortExplorer.Dispose();

            //Dispose event manager
            this.eventManagerThreadCts.Dispose();
            this.eventManagerThreadResetEvent.Dispose();
        }

        #endregion Create\Destroy

        #region Helpers

        /// <summary>
        /// Pushes the command onto the queue and signals the worker. Several pushes may wake the
        /// AutoResetEvent only once, but the worker drains everything queued.
        /// </summary>
        private void SendCommand(string cmd)
        {
            this.eventManager.PushEvent(cmd);
            this.eventManagerThreadResetEvent.Set();
        }

        //Check serial port receive data
        private delegate void DataPrepared(string data);

        /// <summary>
        /// Converts one raw reply into a CmdResult. The status comes from markers found anywhere in
        /// the text, and the command kind comes from the first word before the prompt. Replies that
        /// report completion also update the cached state.
        /// </summary>
        private CmdResult CheckSerialPortDataReceived(string data)
        {
            DeviceCommand deviceCmd = DeviceCommand.Undefined;
            DeviceCommandResult deviceCmdState = DeviceCommandResult.Undefined;
            string[] dataChank = null;

            // The later checks override earlier ones, so NotFound outranks completion, which
            // outranks Power=Off. A reply containing both "Power=Off" and "Not Found" is reported
            // as CommandNotFound.
            if (data.Contains(ProductionViewReceivedResult.PowerOffState))
                deviceCmdState = DeviceCommandResult.DeviceDisabled;

            if (data.Contains(ProductionViewReceivedResult.CmdComplete1) ||
                data.Contains(ProductionViewReceivedResult.CmdComplete2))
                deviceCmdState = DeviceCommandResult.CommandComplete;

            if (data.Contains(ProductionViewReceivedResult.NotFound))
                deviceCmdState = DeviceCommandResult.CommandNotFound;

            //Parse reply
            int endOfCmdIndex = data.IndexOf(ProductionViewReceivedResult.EndOfCmd);
            // If the prompt is missing, or sits at index 0, parsing is skipped and the command
            // stays Undefined.
            if (endOfCmdIndex > 0)
            {
                string cmdAnalyze = data.Substring(0, endOfCmdIndex);

                dataChank = cmdAnalyze.Split(' ');
                if (dataChank.Length == 0)
                    return new CmdResult(deviceCmd, deviceCmdState);

                switch (dataChank[0])
                {
                    case ProductionViewReceivedCmd.Camera:
                        deviceCmd = DeviceCommand.SetCamera;

                        // Cached state changes only when the reply also reports completion, and
                        // the second word is taken as the new value.
                        if (dataChank.Length > 1 && deviceCmdState == DeviceCommandResult.CommandComplete)    //Maybe has command result attach to received data
                        {
                            //Get camera imperative
                            string cameraId = dataChank[1];
                            // An id that is not in the device list sets the active camera to null.
                            ICamera cam = this.devices.FirstOrDefault(x => x.Id == cameraId);
                            this.activeCamera.Item = cam;
                        }
                        break;

                    case ProductionViewReceivedCmd.Power:
                        deviceCmd = DeviceCommand.Power;

                        if (dataChank.Length > 1 && deviceCmdState == DeviceCommandResult.CommandComplete)    //Maybe has command result attach to received data
                            this.powerState.Item = this.GetStateByString(dataChank[1]);
                        break;

                    case ProductionViewReceivedCmd.InCtlA:
                        deviceCmd = DeviceCommand.InCtlA;
                        break;

                    case ProductionViewReceivedCmd.InCtlB:
                        deviceCmd = DeviceCommand.InCtlB;
                        break;

                    case ProductionViewReceivedCmd.Preset:
                        deviceCmd = DeviceCommand.SetPreset;
                        break;

                    case ProductionViewReceivedCmd.StorePreset:
                        deviceCmd = DeviceCommand.StorePreset;
                        break;

                    case ProductionViewReceivedCmd.AWB:
                        deviceCmd = DeviceCommand.WhiteBalance;
                        break;

                    case ProductionViewReceivedCmd.BLC:
                        deviceCmd = DeviceCommand.BLC;
                        break;

                    case ProductionViewReceivedCmd.Home:
                        deviceCmd = DeviceCommand.Home;
                        break;

                    case ProductionViewReceivedCmd.PanSpeed:
                        deviceCmd = DeviceCommand.PanSpeed;
                        break;

                    case ProductionViewReceivedCmd.TiltSpeed:
                        deviceCmd = DeviceCommand.TiltSpeed;
                        break;

                    case ProductionViewReceivedCmd.ZoomSpeed:
                        deviceCmd = DeviceCommand.ZoomSpeed;
                        break;

                    case ProductionViewReceivedCmd.Move:
                        deviceCmd = DeviceCommand.Move;
                        break;

                    case ProductionViewReceivedCmd.Zoom:
                        deviceCmd = DeviceCommand.Zoom;
                        break;

                    case ProductionViewReceivedCmd.Focus:
                        deviceCmd = DeviceCommand.Focus;
                        if (dataChank.Length > 1 && deviceCmdState == DeviceCommandResult.CommandComplete)    //Maybe has command result attach to received data
                        {
                            switch (dataChank[1])
                            {
                                case ProductionViewReceivedCmdValue.Auto:
                                    this.cameraFocusType.Item = CameraFocusType.Auto;
                                    break;

                                case ProductionViewReceivedCmdValue.Manual:
                                    this.cameraFocusType.Item = CameraFocusType.Manual;
                                    break;
                            }
                        }
                        break;

                    case ProductionViewReceivedCmd.Iris:
                        deviceCmd = DeviceCommand.Iris;
                        if (dataChank.Length > 1 && deviceCmdState == DeviceCommandResult.CommandComplete)    //Maybe has command result attach to received data
                        {
                            switch (dataChank[1])
                            {
                                case ProductionViewReceivedCmdValue.Auto:
                                    this.cameraIrisType.Item = CameraIrisType.Auto;
                                    break;

                                case ProductionViewReceivedCmdValue.Manual:
                                    this.cameraIrisType.Item = CameraIrisType.Manual;
                                    break;
                            }
                        }
                        break;

                    // The camera table lies between the "Cam Model" header line and the completion
                    // text. The first word of each line is the id, and the remaining words are
                    // joined without spaces to form the name. For example, a line "2 EVI D70"
                    // gives id "2" and the display name "EVID70 (2)". Lines whose name is NoCamera
                    // are dropped.
                    case ProductionViewReceivedCmd.EnumCams:
                        deviceCmd = DeviceCommand.RefreshCameraList;
                        var cameras = new List<ICamera>();

                        const string HeaderText = "Cam Model\n\r";

                        int start_pos = data.IndexOf(HeaderText);
                        // The full completion spelling is tried first, and the truncated one is
                        // used as a fallback.
                        int end_pos = data.IndexOf("Command Complete");
                        if (end_pos < 0)
                            end_pos = data.IndexOf("Command Complet");
                        // A header at index 0, or a missing header or completion text, leaves the
                        // device list unchanged.
                        if (start_pos > 0 && end_pos > 0)
                        {
                            start_pos += HeaderText.Length;
                            int len = end_pos - start_pos;
                            var cams_str = data.Substring(start_pos, len);
                            var cams_str_lines = cams_str.Split(new string[] { "\n\r" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var cam_str_line in cams_str_lines)
                            {
                                var cam_info = cam_str_line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                if (cam_info.Length == 0)
                                    continue;

                                string cam_id = cam_info[0].Trim();
                                string cam_name = string.Empty;
                                for (int cam_index = 1; cam_index < cam_info.Length; ++cam_index)
                                    cam_name += cam_info[cam_index];

                                if (cam_name == "NoCamera")
                                    continue;

                                var cam = new Camera(cam_id, string.Format("{0} ({1})", cam_name, cam_id));
                                cam.CameraType = CameraProtocolType.Vaddio;
                                cameras.Add(cam);
                            }

                            // The whole list is replaced. An existing active camera is kept even
                            // if it is no longer listed; the first camera is chosen only when none
                            // is cached.
                            devices.Clear();
                            devices.AddRange(cameras);

                            if (this.activeCamera.Item == null)
                                this.activeCamera.Item = this.devices.FirstOrDefault();
                        }
                        break;

                    case ProductionViewReceivedCmd.Config:
                        break;

                    case ProductionViewReceivedCmd.ClearAllPresets:
                        deviceCmd = DeviceCommand.RefreshPresetsList;
                        // A completed or failed ClearAll reply both clear the local presets, and
                        // listeners are asked to refresh.
                        this.presetManager.ClearAll();
                        break;
                }
            }

            // Every reply other than Power also sets the cached power state. It becomes Off only
            // if the status stayed DeviceDisabled, meaning Power=Off with no completion or
            // NotFound marker. Otherwise it becomes On, even for Undefined results.
            if (deviceCmd != DeviceCommand.Power)
                this.powerState.Item = deviceCmdState == DeviceCommandResult.DeviceDisabled ? State.Off : State.On;

            return new CmdResult(deviceCmd, deviceCmdState);
        }

        /// <summary>
        /// Any text other than On or Off maps to State.None.
        /// </summary>
        private State GetStateByString(string stateString)
        {
            switch (stateString)
            {
                case ProductionViewReceivedCmdValue.On:
                    return State.On;

                case ProductionViewReceivedCmdValue.Off:
                    return State.Off;
            }

            return State.None;
        }

        #endregion Helpers

        #region CommandManager

        /// <summary>
        /// Worker loop. It sleeps on the event, then sends the queued commands one at a time, each
        /// blocking for up to about 2 seconds while its reply is read. Cancellation is checked
        /// between commands, so Dispose waits at most for the exchange in progress.
        /// </summary>
        private void OnCheckEvents()
        {
            CancellationToken ct = this.eventManagerThreadCts.Token;
            while (!ct.IsCancellationRequested)
            {
                // A Set that arrives while the worker is sending makes the next WaitOne return at
                // once. The inner loop also rechecks Count, so commands pushed meanwhile are not
                // left behind.
                this.eventManagerThreadResetEvent.WaitOne();

                while (this.eventManager.Count > 0 && !ct.IsCancellationRequested)
                {
                    var data = this.eventManager.PopEvent();
                    // Empty strings, such as the FocusSpeed speed command, are dropped without
                    // touching the port.
                    if (!string.IsNullOrEmpty(data))
                        this.serialPortExplorer.SendCommand(data);
                }
            }
        }

        /// <summary>
        /// Parsing runs on the worker thread, so the cached state is updated before the next
        /// command is written. Only the callback moves to a thread-pool task, so callbacks for
        /// consecutive replies may run concurrently and in any order.
        /// </summary>
        private void OnDataPrepared(string data)
        {
            var result = this.CheckSerialPortDataReceived(data);

            Task.Run(() =>
            {
                this.callbackReceived.CallbackReceivedData(result);
            });
        }

        #endregion CommandManager

        /// <summary>
        /// For each known camera, this queues a Camera switch followed by Focus Auto, Iris Auto and
        /// Home. It uses the current focus and iris levels and sets both modes to Auto locally.
        /// </summary>
        public void ResetCamerasState()
        {
            foreach(var cam in devices)
            {
                SetActiveCamera(cam);
                SetFocus(CameraFocusType.Auto);
                SetIris(CameraIrisType.Auto);
                MoveDevice(CameraMoveType.Home);
            }
        }

        #region Fields

        /// <summary>
        /// Written by the worker during reply parsing, and by SetIris and SetFocus on caller
        /// threads. Read from caller threads through the getters.
        /// </summary>
        private SafeObject<ICamera> activeCamera = new SafeObject<ICamera>();
        private SafeObject<State> powerState = new SafeObject<State>(State.None);
        private SafeObject<CameraIrisType> cameraIrisType = new SafeObject<CameraIrisType>(CameraIrisType.Auto);
        private SafeObject<CameraFocusType> cameraFocusType = new SafeObject<CameraFocusType>(CameraFocusType.Auto);

        private IPluginSite pluginSite;
        private VideoDevice deviceSettings;

        private ICallbackReceived callbackReceived;    //Driver answer event

        /// <summary>
        /// Replaced as a whole on each parsed DspCams reply.
        /// </summary>
        private ThreadSafeList<ICamera> devices = new ThreadSafeList<ICamera>();
        private Dictionary<CameraEngineType, EngineValue> engineValues = new Dictionary<CameraEngineType, EngineValue>();

        private EngineValue irisValue;
        private EngineValue focusValue;

        private PCCPresetManager presetManager;

        private ProductionViewSerialPortExplorer serialPortExplorer;

        //Events manager
        private Thread eventManagerThread;

        /// <summary>
        /// Cancelled in Dispose to end the worker loop.
        /// </summary>
        private CancellationTokenSource eventManagerThreadCts = new CancellationTokenSource();
        /// <summary>
        /// Set by SendCommand and Dispose to wake the worker.
        /// </summary>
        private AutoResetEvent eventManagerThreadResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Commands pushed by SendCommand and drained in OnCheckEvents.
        /// </summary>
        private UIEventManager<string> eventManager = new UIEventManager<string>(string.Empty);
        #endregion Fields
    }
}
