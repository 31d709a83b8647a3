/*
 * A Windows Forms console for controlling networked PTZ cameras through an IDeviceDriver that a
 * DeviceDriverProxy supplies. The host calls ProcessConfig with the driver's address and port,
 * then ConfigFinished to build and open the proxy; Shutdown closes it. Button and combo-box
 * handlers send commands to the driver directly. The driver reports back through
 * OnDeviceDriverCallBackEvent, which reads settings into the shared deviceValues cache and queues
 * the command kind in eventManager. The 500 ms EventTimer pops one command per tick and repaints
 * only the matching buttons, labels, speed boxes and preset buttons from that cache, then repaints
 * the power button.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using NetHelpers.Localized;
using D3API.Common.Properties;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.ManCamSystem.CameraControl.Presets;
using Solrovan.Helpers;
using Solrovan.Sys;
using Solrovan.Unisex;
using Solrovan.Plugins;

namespace Solrovan.ManCamSystem.CameraControl
{
    [LocalizedCategory("txt_Cameras_Management_System", typeof(Resources))]
    [LocalizedHelpURI("Str_CameraControlUrlHelp", typeof(Properties.Resources))]
    [LocalizedDisplayName("Str_CameraControlPlugin", typeof(Properties.Resources))]
    [LocalizedDescription("Str_CameraControlDescription", typeof(Properties.Resources))]
    public partial class CameraControlPlugin : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart, IPresetsRefresh
    {
        /// <summary>
        /// Port of the device driver service, set from the "device_driver_port" config entry; stays
        /// 0 if that entry never arrives or fails to parse.
        /// </summary>
        private int servicePort;
        /// <summary>
        /// Address of the device driver service, set from "device_driver_address"; both connection
        /// values are read only once, when ConfigFinished builds the proxy.
        /// </summary>
        private string serviceAddress = string.Empty;
        private IPluginSite pluginSite;
        /// <summary>
        /// Created in ConfigFinished and null before it; the DeviceDriver property checks for that
        /// null on every access.
        /// </summary>
        private DeviceDriverProxy deviceDriverProxy;
        /// <summary>
        /// Cache shared by both halves of the update path: the driver callback writes it,
        /// OnTimeTick reads it to paint controls. It is also handed to the presets editor.
        /// </summary>
        private DeviceValues deviceValues = new DeviceValues();
        /// <summary>
        /// Carries command kinds from the driver callback to OnTimeTick, so controls are painted
        /// only in the timer handler and never inside the callback itself.
        /// </summary>
        private UIEventManager<DeviceCommand> eventManager = new UIEventManager<DeviceCommand>(DeviceCommand.Undefined);
        /// <summary>
        /// Position in this list is the device index used by RefreshTags: button i shows the i-th
        /// camera, so at most seven cameras get a button.
        /// </summary>
        private List<Button> availableCamBtn = new List<Button>();
        /// <summary>
        /// Taken only inside OnDeviceDriverCallBackEvent, so overlapping callbacks cannot
        /// interleave their PrepareStateCache/ReleaseStateCache pairs or their writes to
        /// deviceValues.
        /// </summary>
        private object lockObj = new object();
              
        /// <summary>
        /// Raised from OnTimeTick when a RefreshPresetsList command is popped, so subscribers run
        /// in the timer handler.
        /// </summary>
        public event PresetsRefresh OnPresetsRefresh;

        public CameraControlPlugin()
        {
            InitializeComponent();

            // Must come after InitializeComponent, which creates these buttons; the order here is
            // the order RefreshTags assigns cameras.
            availableCamBtn.AddRange(new Button[] { Cam1Button, Cam2Button, Cam3Button, Cam4Button, Cam5Button, Cam6Button, Cam7Button });
            // An empty list hides all seven camera buttons and clears their tags until the driver
            // reports its camera list.
            RefreshTags(new List<ICamera>());
        }
        #region - region IBasePlugin Members

        /// <summary>
        /// Parents the control into the host window; if that throws, the error is logged and false
        /// is returned so the host knows the window was not attached.
        /// </summary>
        public bool Initialize(object parentWnd, string dbConnectionString, int userId, int culture)
        {
            try
            {
                WindowRelator.SetParent(this, parentWnd);
            }
            catch(Exception ex)
            {
                SendException("Component initialization error", ex);
                return false;
            }

            return true;
        }

        public void SetSize(int width, int height)
        {
            this.Size = new Size(width, height);
        }

        public string GetVersion()
        {
            // Reports the version of the assembly this code runs in, not the host's.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            return ver.ToString();
        }

        private void SendException(string message, Exception exception)
        {
            // Logs under the "PhysCameraControlPlugin" source registered in SetSite, appending the
            // exception message and stack trace after the caller's text.
            DebugLog.DoDbgLog("PhysCameraControlPlugin", "MSG",
                string.Format(message + ": {0}\n{1}",
                exception.Message,
                exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        #endregion

        #region - region IWindowPlugin Members

        /// <summary>
        /// Stores the host site and registers the log source that SendException, the DeviceDriver
        /// property and the callback write to.
        /// </summary>
        public void SetSite(IPluginSite environment)
        {
            this.pluginSite = environment;

            //Logging Registration
            DebugLog.Register("PhysCameraControlPlugin", Solrovan.ManCamSystem.Properties.Resources.Str_DebugLogUserName, true);
        }
        /// <summary>
        /// Relies on ConfigFinished having created deviceDriverProxy, since it is used here without
        /// a null check. Unsubscribing before Close means this control's handler is no longer
        /// invoked through the proxy's event.
        /// </summary>
        public void Shutdown()
        {
            deviceDriverProxy.OnDeviceDriverCallBackEvent -= OnDeviceDriverCallBackEvent;
            deviceDriverProxy.Close();
                        
            this.pluginSite = null;
        }

        public bool CreateChildWnd(object parent_window)
        {
            // Builds the ADO.NET connection string and the current culture and forwards them to
            // Initialize, which does the actual parenting.
            string connStr = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
            return Initialize(parent_window, connStr, 0, Configuration.GetCurrentCulture());
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            this.SetBounds(x, y, cx, cy);
        }

        public bool CanDestroyWindow()
        {
            return true;
        }

        public void DestroyWindow()
        {
            // Dispose runs the designer's Dispose, which also disposes components and with it the
            // EventTimer.
            this.Dispose();
        }

        #endregion

        #region - region IConfigMember Members
        /// <summary>
        /// strings[0] is the key, matched case-insensitively through ToLower, and strings[1] its
        /// value; unknown keys are ignored and true is returned in every case. For example
        /// {"DEVICE_DRIVER_PORT", "abc"} logs the parse error and leaves servicePort unchanged.
        /// Must run before ConfigFinished, which reads both fields.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0].ToLower())
            {
                case "device_driver_address":
                    serviceAddress = strings[1];                    
                    break;
                case "device_driver_port":                    
                    try
                    {
                        servicePort = Convert.ToInt32(strings[1]);
                    }
                    catch(Exception ex)
                    {
                        SendException("Can`t read vaue of Device Driver Port", ex);
                    }
                    break;
            }
            return true;
        }

        public void ConfigFinished()
        {
            // Uses whatever address and port ProcessConfig stored. Subscribing before Open lets
            // the handler see callbacks raised from the moment the connection opens.
            deviceDriverProxy = new DeviceDriverProxy(serviceAddress, servicePort);
            deviceDriverProxy.OnDeviceDriverCallBackEvent += OnDeviceDriverCallBackEvent;
            deviceDriverProxy.Open();

            //Forcing cache update
            if (DeviceDriver != null)
            {
                // The camera buttons are filled only when a RefreshCameraList callback arrives and
                // the next tick runs RefreshTags.
                DeviceDriver.RefreshDevicesList();
            }
        }

        #endregion

        #region - region Events handlers

        private void HomeBtn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            // Home is a single click command, unlike the four direction buttons, which send Stop
            // when the mouse is released.
            DeviceDriver.MoveDevice(CameraMoveType.Home);
        }

        /// <summary>
        /// Called at the end of every timer tick. Off or None greys the iris and focus mode buttons
        /// and the power button and clears the camera highlight; On only turns the power button
        /// green, since the other buttons are repainted by their own tick cases.
        /// </summary>
        private void SetPowerBtnState(State state)
        {
            switch (state)
            {
                case State.None:
                case State.Off:
                    DeactivateButton(IrisBtnAuto);
                    DeactivateButton(IrisBtnManual);

                    DeactivateButton(FocusBtnAuto);
                    DeactivateButton(FocusBtnManual);

                    DeactivateButton(PowerButton);
                    ResetCameraHighlightSelection();
                    break;
                case State.On:
                    ActivateButton(PowerButton);
                    break;
            }
        }

        private void PowerButton_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            // The toggle is decided from the cached state of the last callback, not a live query;
            // any state other than On, including None, sends On.
            State powerState = deviceValues.PowerState;
            if (powerState == State.On)
            {
                // Confirmation is asked only when switching off; Cancel returns without sending
                // anything.
                if (DialogResult.Cancel == MessageBox.Show(
                    Properties.Resources.Str_DeactivateDevice,
                    Properties.Resources.Str_Confirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
            }

            DeviceDriver.SetPower(powerState == State.On ? State.Off : State.On);
        }

        /// <summary>
        /// Press-and-hold movement: mouse down starts moving in one direction and OnBtnMouseUp
        /// sends Stop. A sender that is none of the four direction buttons sends Stop.
        /// </summary>
        private void OnBtnMouseDown(object sender, MouseEventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            // Highlighting happens only when a driver exists; ActivateButton still skips it while
            // the cached power state is Off.
            ActivateButton(sender as Button);

            CameraMoveType moveType = CameraMoveType.Stop;
            if (sender == LeftBtn) moveType = CameraMoveType.Left;
            if (sender == RightBtn) moveType = CameraMoveType.Right;
            if (sender == UpBtn) moveType = CameraMoveType.Up;
            if (sender == DownBtn) moveType = CameraMoveType.Down;

            DeviceDriver.MoveDevice(moveType);
        }

        private void OnBtnMouseUp(object sender, MouseEventArgs e)
        {
            // Deactivated before the driver check so the highlight is cleared even when no driver
            // is available.
            DeactivateButton(sender as Button);

            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.MoveDevice(CameraMoveType.Stop);
        }

        private void ResetCameraHighlightSelection()
        {
            //Reset current state
            foreach (Button btn in availableCamBtn)
            {
                DeactivateButton(btn);
            }
        }

        /// <summary>
        /// A null list leaves the buttons as they are. Example: three cameras make Cam1 to Cam3
        /// visible with their camera in Tag, while Cam4 to Cam7 are hidden with null tags; an
        /// eighth camera would get no button.
        /// </summary>
        private void RefreshTags(List<ICamera> devices)
        {
            if (devices == null)
            {
                return;
            }

            //Fill tags on cam select buttons
            for (int index = 0; index < availableCamBtn.Count; index++)
            {
                Button btn = availableCamBtn[index];
                if (index < devices.Count)
                {
                    btn.Visible = true;
                    btn.Tag = devices[index];
                }
                else
                {
                    btn.Visible = false;
                    btn.Tag = null;
                }
            }
        }

        /// <summary>
        /// Matches by reference, since ICamera is an interface and != compares references; hidden
        /// buttons have null tags and are skipped. Only the first matching button is highlighted,
        /// and callers clear the others first.
        /// </summary>
        private void SetHighlightSelection(ICamera device)
        {
            if (device == null)
            {
                return;
            }

            foreach (Button btn in availableCamBtn)
            {
                var btnDevice = btn.Tag as ICamera;
                if (btnDevice == null || btnDevice != device)
                {
                    continue;
                }

                ActivateButton(btn);
                break;
            }
        }

        /// <summary>
        /// Hidden buttons have no tag and do nothing. The highlight is not set here; it is painted
        /// when the SetCamera callback arrives and the next tick handles it.
        /// </summary>
        private void OnChangeCamera(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            var device = btn.Tag as ICamera;
            if (device == null)
            {
                return;
            }

            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetActiveCamera(device);
        }

        /// <summary>
        /// Reads the four speed settings in parallel on pool threads and waits at most 1000 ms in
        /// total. It runs inside the timer handler, so the UI waits up to that long. Only tasks
        /// that ran to completion update their box; a late or failed read leaves that box as it
        /// was.
        /// </summary>
        private void SetPTZSpeedValues()
        {
            List<Task<EngineValue>> tasks = new List<Task<EngineValue>>();

            var panTask = Task.Run(() => DeviceDriver.GetEngineValue(CameraEngineType.Pan));
            tasks.Add(panTask);

            var tiltTask = Task.Run(() => DeviceDriver.GetEngineValue(CameraEngineType.Tilt));
            tasks.Add(tiltTask);

            var zoomTask = Task.Run(() => DeviceDriver.GetEngineValue(CameraEngineType.ZoomSpeed));
            tasks.Add(zoomTask);

            var focusTask = Task.Run(() => DeviceDriver.GetEngineValue(CameraEngineType.FocusSpeed));
            tasks.Add(focusTask);

            Task.WaitAll(tasks.ToArray(), 1000);

            if (panTask.Status == TaskStatus.RanToCompletion)
            {
                UpdateComboBoxSpeedRange(PanSpeedComboBox, panTask.Result);
            }

            if (tiltTask.Status == TaskStatus.RanToCompletion)
            {
                UpdateComboBoxSpeedRange(TiltSpeedComboBox, tiltTask.Result);
            }

            if (zoomTask.Status == TaskStatus.RanToCompletion)
            {
                UpdateComboBoxSpeedRange(ZoomSpeedComboBox, zoomTask.Result);
            }

            if (focusTask.Status == TaskStatus.RanToCompletion)
            {
                UpdateComboBoxSpeedRange(FocusSpeedComboBox, focusTask.Result);
            }
        }

        /// <summary>
        /// Example: Min 1, Max 8, Value 5 fills 1 to 8 and selects 5. A negative Value leaves the
        /// box empty and disabled. A Value not among the added items leaves nothing selected.
        /// Setting SelectedItem raises SelectedIndexChanged, so OnSpeedChanged sends the value read
        /// back to the driver through SetSpeed.
        /// </summary>
        private void UpdateComboBoxSpeedRange(ComboBox box, EngineValue engine_value)
        {
            box.Items.Clear();
            box.Enabled = engine_value.Value >= 0;
            if (engine_value.Value < 0) return;

            for(int i = engine_value.Min; i <= engine_value.Max; i++)
            {
                box.Items.Add(i);
            }

            box.SelectedItem = engine_value.Value;
        }

        private void OnSpeedChanged(object sender, EventArgs e)
        {
            // Pan is the fallback when the sender is none of the four speed boxes.
            CameraEngineType enginetype = CameraEngineType.Pan;
            ComboBox box = (ComboBox)sender;
            
            if(box == PanSpeedComboBox)
            {
                enginetype = CameraEngineType.Pan;
            }
            else if(box == TiltSpeedComboBox)
            {
                enginetype = CameraEngineType.Tilt;
            }
            else if(box == ZoomSpeedComboBox)
            {
                enginetype = CameraEngineType.ZoomSpeed;
            }
            else if(box == FocusSpeedComboBox)
            {
                enginetype = CameraEngineType.FocusSpeed;
            }
            

            if (DeviceDriver == null)
            {
                return;
            }

            // SelectedItem is null after Items.Clear in UpdateComboBoxSpeedRange, so clearing a
            // box sends nothing.
            if (box.SelectedItem == null)
            {
                return;
            }

            // The items are added as int in UpdateComboBoxSpeedRange, which is what makes this
            // unboxing cast valid.
            var val = (int)box.SelectedItem;
            DeviceDriver.SetSpeed(enginetype, val);
        }

        /// <summary>
        /// Same press-and-hold pattern as movement: mouse down starts zooming in or out and
        /// OnZoomBtnMouseUp sends Stop.
        /// </summary>
        private void OnZoomBtnMouseDown(object sender, MouseEventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            Button btn = (Button)sender;
            ActivateButton(btn);

            if (btn == ZoomInBtn)
            {
                DeviceDriver.Zoom(CameraZoomType.In);
            }

            if (btn == ZoomOutBtn)
            {
                DeviceDriver.Zoom(CameraZoomType.Out);
            }
        }

        private void OnZoomBtnMouseUp(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            DeactivateButton(btn);

            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.Zoom(CameraZoomType.Stop);
        }

        /// <summary>
        /// Only Auto and Manual repaint the pair; any other focus value leaves both buttons as they
        /// are. The other Set*BtnState methods follow the same rule.
        /// </summary>
        private void SetFocusBtnState(CameraFocusType focusType)
        {
            switch (focusType)
            {
                case CameraFocusType.Auto:
                    ActivateButton(FocusBtnAuto);
                    DeactivateButton(FocusBtnManual);
                    break;
                case CameraFocusType.Manual:
                    ActivateButton(FocusBtnManual);
                    DeactivateButton(FocusBtnAuto);
                    break;
            }
        }

        private void FocusBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetFocus(CameraFocusType.Auto);
        }

        private void FocusBtnManual_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetFocus(CameraFocusType.Manual);
        }

        /// <summary>
        /// Press-and-hold focus: In sends Up and Out sends Down while held, and FocusMouseUpClick
        /// sends Stop on release.
        /// </summary>
        private void FocusMouseDownClick(object sender, MouseEventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            Button btn = (Button)sender;
            ActivateButton(btn);

            if (btn == FocusBtnIn)
            {
                DeviceDriver.SetFocus(CameraFocusType.Up);
            }

            if (btn == FocusBtnOut)
            {
                DeviceDriver.SetFocus(CameraFocusType.Down);
            }
        }

        private void FocusMouseUpClick(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            DeactivateButton(btn);

            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetFocus(CameraFocusType.Stop);
        }

        /// <summary>
        /// Scene mode has the same two-state Auto/Manual pair, fed from deviceValues.StateMode on
        /// the tick.
        /// </summary>
        private void SetSceneModeBtnState(StateMode stateType)
        {
            switch (stateType)
            {
                case StateMode.Auto:
                    ActivateButton(StateModeBtnAuto);
                    DeactivateButton(StateModeBtnManual);
                    break;
                case StateMode.Manual:
                    ActivateButton(StateModeBtnManual);
                    DeactivateButton(StateModeBtnAuto);
                    break;
            }
        }

        private void StateModeBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetStateMode(StateMode.Auto);
        }

        private void StateModeBtnManual_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetStateMode(StateMode.Manual);
        }

        private void SetIrisBtnState(CameraIrisType irisType)
        {
            switch (irisType)
            {
                case CameraIrisType.Auto:
                    ActivateButton(IrisBtnAuto);
                    DeactivateButton(IrisBtnManual);
                    break;
                case CameraIrisType.Manual:
                    ActivateButton(IrisBtnManual);
                    DeactivateButton(IrisBtnAuto);
                    break;
            }
        }

        private void IrisBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetIris(CameraIrisType.Auto);
        }

        private void IrisBtnManual_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetIris(CameraIrisType.Manual);
        }

        /// <summary>
        /// Iris In sends Up and Out sends Down; these are click handlers, so unlike focus no Stop
        /// follows them. Shutter and gain use the same mapping.
        /// </summary>
        private void IrisBtnIn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetIris(CameraIrisType.Up);
        }

        private void IrisBtnOut_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetIris(CameraIrisType.Down);
        }

        private void SetShutterBtnState(CameraShutterType shutterType)
        {
            switch (shutterType)
            {
                case CameraShutterType.Auto:
                    ActivateButton(ShutterBtnAuto);
                    DeactivateButton(ShutterBtnManual);
                    break;
                case CameraShutterType.Manual:
                    ActivateButton(ShutterBtnManual);
                    DeactivateButton(ShutterBtnAuto);
                    break;
            }
        }

        private void ShutterBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetShutter(CameraShutterType.Auto);
        }

        private void ShutterBtnManual_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetShutter(CameraShutterType.Manual);
        }

        private void ShutterBtnOut_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetShutter(CameraShutterType.Down);
        }

        private void ShutterBtnIn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetShutter(CameraShutterType.Up);
        }

        private void SetGainBtnState(CameraGainType gainType)
        {
            switch (gainType)
            {
                case CameraGainType.Auto:
                    ActivateButton(GainBtnAuto);
                    DeactivateButton(GainBtnManual);
                    break;
                case CameraGainType.Manual:
                    ActivateButton(GainBtnManual);
                    DeactivateButton(GainBtnAuto);
                    break;
            }
        }

        private void GainBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetGain(CameraGainType.Auto);
        }

        private void GainBtnManual_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetGain(CameraGainType.Manual);
        }

        private void GainBtnOut_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetGain(CameraGainType.Down);
        }

        private void GainBtnIn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetGain(CameraGainType.Up);
        }


        /// <summary>
        /// The four buttons are mutually exclusive: the matching one turns green and the other
        /// three are reset. Low, High and any other value leave all four unchanged.
        /// </summary>
        private void SeWhiteBalanceBtnState(CameraWhiteBalanceType stateMode)
        {
            switch (stateMode)
            {
                case CameraWhiteBalanceType.Auto:
                    ActivateButton(AWBBtnAuto);
                    DeactivateButton(ManualWbBtn);
                    DeactivateButton(Wb3200Btn);
                    DeactivateButton(Wb5600Btn);
                    break;
                case CameraWhiteBalanceType.Manual:
                    ActivateButton(ManualWbBtn);
                    DeactivateButton(AWBBtnAuto);
                    DeactivateButton(Wb3200Btn);
                    DeactivateButton(Wb5600Btn);
                    break;
                case CameraWhiteBalanceType.P3200K:
                    ActivateButton(Wb3200Btn);
                    DeactivateButton(AWBBtnAuto);
                    DeactivateButton(ManualWbBtn);
                    DeactivateButton(Wb5600Btn);
                    break;
                case CameraWhiteBalanceType.P5600K:
                    ActivateButton(Wb5600Btn);
                    DeactivateButton(AWBBtnAuto);
                    DeactivateButton(ManualWbBtn);
                    DeactivateButton(Wb3200Btn);
                    break;
            }
        }

        private void AWBBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.Auto);
        }

        /// <summary>
        /// This is the handler wired to the manual white balance button, ManualWbBtn.
        /// </summary>
        private void ManualBtnAuto_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }
            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.Manual);
        }

        private void Wb3200Btn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.P3200K);
        }

        private void Wb5600Btn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.P5600K);
        }

        private void WbBtnLow_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.Low);
        }

        private void WbBtnHigh_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.SetWhiteBalance(CameraWhiteBalanceType.High);
        }

        #endregion

        #region - region misc methods

        /// <summary>
        /// Reads the proxy's DeviceDriver on every access and logs an error when the proxy has not
        /// been created yet. Every handler checks the result for null, which covers both a missing
        /// proxy and a proxy without a driver.
        /// </summary>
        private IDeviceDriver DeviceDriver
        {
            get
            {
                if (deviceDriverProxy == null)
                {
                    DebugLog.DoDbgLog("PhysCameraControlPlugin", "MSG", "Device driver proxy not initialized", EVT_LOG_TYPE.DL_ERROR);
                    return null;
                }

                return deviceDriverProxy.DeviceDriver;
            }
        }

        /// <summary>
        /// Only a cached State.Off blocks the highlight; None does not, so buttons can turn green
        /// before the first power state is read.
        /// </summary>
        private void ActivateButton(Button btn)
        {
            //Can`t activate if no power is on
            if (deviceValues.PowerState == State.Off)
            {
                return;
            }

            btn.BackColor = Color.LightGreen;
        }

        /// <summary>
        /// Restores the system Control color rather than the ButtonFace color set in the designer.
        /// </summary>
        private void DeactivateButton(Button btn)
        {
            btn.BackColor = Color.FromKnownColor(KnownColor.Control);
        }

        /// <summary>
        /// This method is to be used only in on device driver callback.
        /// Do not call it after callback generated by device driver!
        /// UI received event is already blocked by device driver according to device cmd and command result.
        /// We getting settings from device driver through already blocked commands that can not finished on driver side!
        /// UI not finished it`s call and not give a chance to allow driver to proceed finish of commands.
        /// </summary>
        private void OnDeviceDriverCallBackEvent(DeviceCommand devCmd, DeviceCommandResult cmdResult)
        {
            // Without a driver nothing is cached and no event is pushed, so the UI stays as it
            // was.
            if (DeviceDriver == null)
            {
                return;
            }

            lock (lockObj)
            {
                switch (devCmd)
                {
                    // A camera change re-reads every setting, since the new camera may be in a
                    // different state from the previous one.
                    case DeviceCommand.SetCamera:
                        //Reset current active and update with a new received
                        PrepareStateCache();
                        var activeDevice = DeviceDriver.GetActiveCamera();
                        deviceValues.ActiveDevice = activeDevice;
                        UpdateSceneMode();
                        UpdateIrisState();
                        UpdateShutterState();
                        UpdateGainState();
                        UpdateFocusState();
                        UpdateWhitebalanceState();
                        break;
                    case DeviceCommand.RefreshCameraList:
                        // The driver's list is copied before the cache is cleared and refilled.
                        var devices = new List<ICamera>(DeviceDriver.GetDevices());
                        deviceValues.Devices.Clear();
                        deviceValues.Devices.AddRange(devices);
                        break;
                    case DeviceCommand.StateMode:
                        PrepareStateCache();
                        UpdateSceneMode();
                        UpdateIrisState();
                        UpdateShutterState();
                        UpdateGainState();
                        UpdateWhitebalanceState();
                        break;
                    // An iris change also re-reads the shutter, and the Iris tick case repaints
                    // both.
                    case DeviceCommand.Iris:
                        PrepareStateCache();
                        UpdateIrisState();
                        UpdateShutterState();
                        break;
                    case DeviceCommand.Focus:
                        PrepareStateCache();
                        UpdateFocusState();
                        break;
                    case DeviceCommand.Shutter:
                        PrepareStateCache();
                        UpdateShutterState();
                        break;
                    case DeviceCommand.Gain:
                        PrepareStateCache();
                        UpdateGainState();
                        break;
                    // After reading every setting this queues StateMode and Focus. OnTimeTick has
                    // no SetPreset case, so the SetPreset event pushed at the end only repaints
                    // power; the visible update comes from those two queued events, which between
                    // them repaint scene, iris, focus, shutter, gain, labels and white balance.
                    case DeviceCommand.SetPreset:
                        PrepareStateCache();
                        UpdateSceneMode();
                        UpdateIrisState();
                        UpdateShutterState();
                        UpdateGainState();
                        UpdateFocusState();
                        UpdateWhitebalanceState();

                        //events for parameters changes
                        eventManager.PushEvent(DeviceCommand.StateMode);
                        eventManager.PushEvent(DeviceCommand.Focus);

                        break;
                    case DeviceCommand.StorePreset:
                    case DeviceCommand.RefreshPresetsList:
                        var presets = new List<IDevicePreset>(DeviceDriver.GetDevicePresets());
                        
                        deviceValues.MaxPresetsCount = DeviceDriver.GetMaxAvailablePresets();

                        deviceValues.Presets.Clear();
                        deviceValues.Presets.AddRange(presets);
                        // Rewriting the command means StorePreset reaches OnTimeTick as
                        // RefreshPresetsList, the only preset case the tick handles.
                        devCmd = DeviceCommand.RefreshPresetsList;
                        break;
                    case DeviceCommand.WhiteBalance:
                        PrepareStateCache();
                        UpdateWhitebalanceState();
                        break;

                }

                // Move and Zoom updates usually comes too frequently and display requires only one update to reflect it`s appearance
                if (devCmd != DeviceCommand.Move && devCmd != DeviceCommand.Zoom)
                {
                    State powerState = DeviceDriver.GetPowerState();
                    deviceValues.PowerState = powerState;
                }

                // Called for every command, including those that took no PrepareStateCache, such
                // as RefreshCameraList and the preset-list commands.
                ReleaseStateCache();
            }

            // Pushed outside the lock, with devCmd possibly rewritten by the StorePreset case.
            eventManager.PushEvent(devCmd);
        }

        /// <summary>
        /// Both cache wrappers use DeviceDriver without a null check; they are reached only from
        /// the callback after its own check.
        /// </summary>
        private void PrepareStateCache()
        {
            DeviceDriver.PrepareStateCache();
        }

        private void ReleaseStateCache()
        {
            DeviceDriver.ReleaseStateCache();
        }

        private void UpdateSceneMode()
        {
            StateMode stateType = DeviceDriver.GetStateMode();
            deviceValues.StateMode = stateType;
        }

        private void UpdateIrisState()
        {
            CameraIrisType irisType = DeviceDriver.GetIris();
            deviceValues.IrisType = irisType;
            // Custom values are stored as text, shown as they are by UpdateExposureLabels.
            deviceValues.IrisValue = DeviceDriver.GetCustomValue(CameraEngineType.Iris);
        }

        private void UpdateFocusState()
        {
            CameraFocusType focusType = DeviceDriver.GetFocus();
            deviceValues.FocusType = focusType;
        }

        private void UpdateShutterState()
        {
            CameraShutterType shutterType = DeviceDriver.GetShutter();
            deviceValues.ShutterType = shutterType;
            deviceValues.ShutterValue = DeviceDriver.GetCustomValue(CameraEngineType.Shutter);
        }

        private void UpdateGainState()
        {
            CameraGainType gainType = DeviceDriver.GetGain();
            deviceValues.GainType = gainType;
            deviceValues.GainValue = DeviceDriver.GetCustomValue(CameraEngineType.Gain);
        }

        private void UpdateWhitebalanceState()
        {
            CameraWhiteBalanceType whiteBalanceType = DeviceDriver.GetWhiteBalance();
            deviceValues.WhiteBalanceType = whiteBalanceType;
            deviceValues.WhiteBalanceValue = DeviceDriver.GetCustomValue(CameraEngineType.WhiteBalance);
        }

        #endregion

        /// <summary>
        /// Centers the console along each axis where the control extends past the console's far
        /// edge, otherwise puts it at 0. Example: width 1000, console at X 0 with width 800 gives
        /// 200 &gt; 0, so X = (1000 - 800) / 2 = 100; if the control then shrinks to 800, 800 -
        /// (100 + 800) is negative and X returns to 0.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            int leftMoveRequested = this.Size.Width - (CameraControlConsole.Location.X + CameraControlConsole.Size.Width);
            int bottomMoveRequested = this.Size.Height - (CameraControlConsole.Location.Y + CameraControlConsole.Size.Height);
            
            Point newLocation = new Point(0, 0);
            if(leftMoveRequested > 0)
            {
                newLocation.X = (this.Size.Width - CameraControlConsole.Size.Width)/2;
            }
            if(bottomMoveRequested > 0)
            {
                newLocation.Y = (this.Size.Height - CameraControlConsole.Size.Height)/2;
            }

            CameraControlConsole.Location = newLocation;
        }

        /// <summary>
        /// Runs every 500 ms as a Windows Forms timer, so it runs on the UI thread and may touch
        /// controls. It handles the one command PopEvent returns; Move, Zoom, SetPreset and BLC
        /// fall through to the power repaint only.
        /// </summary>
        private void OnTimeTick(object sender, EventArgs e)
        {
            DeviceCommand cmd = eventManager.PopEvent();
            switch (cmd)
            {
                case DeviceCommand.SetCamera:
                    ResetCameraHighlightSelection();
                    SetHighlightSelection(deviceValues.ActiveDevice);
                    // Blocks the tick for up to one second while the speed ranges are read.
                    SetPTZSpeedValues();
                    SetSceneModeBtnState(deviceValues.StateMode);
                    SetIrisBtnState(deviceValues.IrisType);
                    SetFocusBtnState(deviceValues.FocusType);
                    SetShutterBtnState(deviceValues.ShutterType);
                    SetGainBtnState(deviceValues.GainType);
                    UpdateExposureLabels();
                    UpdateWhiteBalance();
                    ViewPresetsOnTop();
                    break;
                case DeviceCommand.RefreshCameraList:
                    // Rebuilds the camera buttons from the cached list; the active camera
                    // highlight is not repainted here.
                    RefreshTags((List<ICamera>)deviceValues.Devices.Collections());
                    break;
                case DeviceCommand.StateMode:
                    SetSceneModeBtnState(deviceValues.StateMode);
                    SetIrisBtnState(deviceValues.IrisType);
                    SetFocusBtnState(deviceValues.FocusType);
                    SetShutterBtnState(deviceValues.ShutterType);
                    SetGainBtnState(deviceValues.GainType);
                    UpdateExposureLabels();
                    UpdateWhiteBalance();
                    break;
                case DeviceCommand.Iris:
                    SetIrisBtnState(deviceValues.IrisType);
                    SetShutterBtnState(deviceValues.ShutterType);
                    UpdateExposureLabels();
                    break;
                case DeviceCommand.Focus:
                    SetFocusBtnState(deviceValues.FocusType);
                    break;
                case DeviceCommand.Shutter:
                    SetShutterBtnState(deviceValues.ShutterType);
                    UpdateExposureLabels();
                    break;
                case DeviceCommand.Gain:
                    SetGainBtnState(deviceValues.GainType);
                    UpdateExposureLabels();
                    break;
                case DeviceCommand.RefreshPresetsList:
                    if(OnPresetsRefresh != null) OnPresetsRefresh();
                    ViewPresetsOnTop();
                    break;
                case DeviceCommand.WhiteBalance:
                    UpdateWhiteBalance();
                    break;
                case DeviceCommand.BLC:
                    break;
            }

            // Runs on every tick, so the power button and the state it greys track the cached
            // power state within about 500 ms even when no command is popped.
            SetPowerBtnState(deviceValues.PowerState);
        }
        
        /// <summary>
        /// Shows the text values read in the callback for iris, shutter and gain.
        /// </summary>
        private void UpdateExposureLabels()
        {
            IrisValueLabel.Text = deviceValues.IrisValue;
            ShutterValueLabel.Text = deviceValues.ShutterValue;
            GainValueLabel.Text = deviceValues.GainValue;
        }

        private void UpdateWhiteBalance()
        {
            SeWhiteBalanceBtnState(deviceValues.WhiteBalanceType);
            WbValueLabel.Text = deviceValues.WhiteBalanceValue;
        }

        /// <summary>
        /// Like the other handlers this checks DeviceDriver for null before use.
        /// </summary>
        private void PresetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            // Refreshes the preset limit in the shared cache before the editor reads it.
            deviceValues.MaxPresetsCount = DeviceDriver.GetMaxAvailablePresets();
            // The editor gets the driver, this control as its presets refresh source, and the same
            // deviceValues cache the callback fills.
            PresetsEditor editPresetsWnd = new PresetsEditor(DeviceDriver, this, deviceValues);
            editPresetsWnd.ShowDialog(this);
            // ShowDialog is modal, so disposal happens only after the editor is closed.
            editPresetsWnd.Dispose();
        }

        private void RefreshCamerasBtn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.RefreshDevicesList();
        }

        private void ResetCamerasStateBtn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.ResetCamerasState();
        }

        private void ClearAllPresetsBtn_Click(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            DeviceDriver.ClearAllPresets();
        }

        private void ViewPresetsOnTop()
        {
            // Cleared first, so a missing driver or a timed-out read leaves the group empty.
            PresetsGroupBox.Controls.Clear();

            if (DeviceDriver == null)
            {
                return;
            }

            int top = 14;
            int left = 25;
            int width = 80;
            int height = 28;

            // The wait of up to one second blocks the caller, which is the timer handler.
            var taskGetPresets = Task.Run(() => { return DeviceDriver.GetDevicePresets(); });
            if (taskGetPresets.Wait(1000) == false)
            {
                return;
            }

            IDevicePreset[] devPresets = taskGetPresets.Result;

            foreach (IDevicePreset preset in devPresets)
            {
                // At most 19 preset buttons are shown; later presets get none.
                if (PresetsGroupBox.Controls.Count >= 19)
                {
                    return;
                }

                Button btn = new Button();
                btn.Size = new Size(width, height);
                // X stays 14 and Y starts at 25 and grows by 28 per button; with a height of 28
                // the buttons sit directly below each other, the first at Y 25, the second at 53,
                // the third at 81.
                btn.Location = new Point(top, left);
                btn.Text = preset.Name;
                btn.Tag = preset;
                btn.Click += OnPresetButtonClick;
                PresetsGroupBox.Controls.Add(btn);

                left += height;
            }
        }

        private void OnPresetButtonClick(object sender, EventArgs e)
        {
            if (DeviceDriver == null)
            {
                return;
            }

            Button btn = (Button)sender;
            // The preset was stored in Tag by ViewPresetsOnTop when the button was created.
            IDevicePreset preset = (IDevicePreset)btn.Tag;
            
            DeviceDriver.SelectPreset(preset);
        }
    }
}
