/*
 * Hosts a grid of scene items kept in SceneManagerSettings and drives a CameraManager plus a
 * device driver proxy for the camera control module. The host calls SetSite first, which loads the
 * settings and fills the grid, then ProcessConfig for each config entry, then ConfigFinished,
 * which activates the CameraManager and opens the driver proxy; Shutdown saves the settings and
 * tears both down. Grid edits and activation changes go straight into Settings.SceneManager and
 * restart the CameraManager when the active scene is touched. CameraManager events never touch
 * controls directly: they push an UpdateEvent that the timer tick applies later, while preset
 * switching and preset refreshes run on thread-pool tasks through the proxy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solrovan.Plugins;
using NetHelpers.Localized;
using D3API.Common;
using Solrovan.Helpers;
using Solrovan.Unisex;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Properties;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.CmnForms;
using System.Drawing;
using System.Threading.Tasks;
using System.Reflection;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.CameraManager
{
	[LocalizedDisplayName("Str_SceneManagerPlugin",typeof(Resources))
		,LocalizedHelpURI("Str_SceneManagerPluginUrlHelp",typeof(Resources))
		,LocalizedCategory("txt_Cameras_Management_System",typeof(D3API.Common.Properties.Resources))
		,LocalizedDescription("Str_SceneManagerPluginDescription",typeof(Resources))]
	public partial class SceneManagerPlugin : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart
	{
        /// <summary>
        /// Set in SetSite and cleared to null in Shutdown.
        /// </summary>
        private IPluginSite PluginSite;
        /// <summary>
        /// Its events are wired in the constructor, but it does nothing until ConfigFinished calls
        /// Activate with the loaded settings.
        /// </summary>
        private CameraManager CamManager = new CameraManager();

        //Settings
        private SceneManagerSettings Settings = new SceneManagerSettings();
        /// <summary>
        /// Defaults to true; it is overwritten by the "automaticmode" config entry and by
        /// OnModeChanged, and passed to every CamManager.Activate call.
        /// </summary>
        private bool AutomaticMode = true;

        /// <summary>
        /// Flags handed from CameraManager callbacks to the UI timer; None is the idle value and is
        /// ignored by OnTimerTick.
        /// </summary>
        enum UpdateEvent
        {
            None,
            ChangeMode,
            InvalidateGrid,
        }

        UIEventManager<UpdateEvent> EventManager = new UIEventManager<UpdateEvent>(UpdateEvent.None);

        /// <summary>
        /// Null until RestartDeviceDriverProxy creates one, and null again while no camera control
        /// module address is configured; background tasks read it, so it can change under them.
        /// </summary>
        DeviceDriverProxy cameraDriverProxy;

		public SceneManagerPlugin()
		{
			// Must run first: it creates the grid, the timer and the other controls the handlers
			// below rely on.
			InitializeComponent();

            this.CamManager.OnActivePresetChanged += new ActivePresetChanged(OnActivePresetChanged);
            this.CamManager.OnModeChanged += new ModeChanged(OnModeChanged);
            this.CamManager.OnSwitchCamera += new SwitchView(OnSwitchCamera);
            // Preset switch requests from the CameraManager go straight to the driver, bypassing
            // the UI event queue.
            this.CamManager.OnSwitchCameraPreset += new SwitchViewPreset(this.SwitchCameraPreset);
        }
        #region IWindowPlugin Members

        public bool Initialize(Object parentWnd,string dbConnectionString,int userId,int culture)
        {
			try
			{
                // Only re-parenting happens here; the connection string, user id and culture are
                // not used. Any failure is logged and reported as false.
                WindowRelator.SetParent(this, parentWnd);
			}
			catch(Exception exception)
			{
				SendException("Component initialization error",exception);
				return false;
			}
			return true;
		}

		public void SetSize(int width,int height)
		{
			Size = new Size(width,height);
		}

		public string GetVersion()
		{
            // Reports the version of the assembly this code is compiled into, in Version.ToString
            // form such as 1.2.0.0.
            Version vs = Assembly.GetExecutingAssembly().GetName().Version;
            return vs.ToString();
		}

		private void SendException(string message, Exception exception)
		{
			// The logged text is the message, a colon, the exception message, a newline and the
			// stack trace.
			DebugLog.DoDbgLog("CameraManagerPlugin","MSG",string.Format(message+": {0}\n{1}", exception.Message, exception.StackTrace),EVT_LOG_TYPE.DL_ERROR);
		}
		
		#endregion

		#region IPlugin Members

		public void SetSite(IPluginSite environment)
        {
            // Order matters: the site must be stored and the settings bound to its persistence
            // interface before Load, and the grid can only be filled after Load. The cast throws
            // if the environment does not implement IPluginSitePersist.
            this.PluginSite = environment;
     
            DebugLog.Register("ManCamSystem", Resources.Str_DebugLogUserName, true);

            #region "Subscribe to global events (like App shutdown begins, etc.)"

            // The property is an "as" cast, so a plugin manager without IApplicationLifetimeEvents
            // yields null and only an assertion is logged.
            if (null != AppLifeTimeEvents)
            {
                AppLifeTimeEvents.ApplicationShutdownBegins += ApplicationShutdownBegins;
            }
            else
            {
                FentetorException.AssertAndLog("SolrovanEnvironment.PluginManagerImpl can not implement interface IApplicationLifetimeEvents");
            }

            #endregion 

            this.Settings.SetSitePersist((IPluginSitePersist)environment);

            this.Settings.Load();
            this.UpdatePresetsList(this.Settings.SceneManager.SceneItems);
        }

        private void ApplicationShutdownBegins()
        {
            #region "unsubscribe from global events (like App Shutdown begins, etc..)"

            if (null != AppLifeTimeEvents)
            {
                // Only removes its own subscription; settings are saved in Shutdown, not here.
                AppLifeTimeEvents.ApplicationShutdownBegins -= ApplicationShutdownBegins;
            }

            #endregion
        }

		public void Shutdown()
		{
            // Settings are saved before the CameraManager stops; the proxy handlers are removed
            // before Close so no callback reaches this control during or after closing.
            Settings.Save();
            CamManager.Deactivate();
            if(cameraDriverProxy != null)
            {
                cameraDriverProxy.OnDeviceDriverConnected -= OnDeviceDriverConnected;
                cameraDriverProxy.OnDeviceDriverCallBackEvent -= OnCameraDriverCallBackEvent;
                cameraDriverProxy.Close();
            }
            PluginSite = null;
		}

        #endregion

		#region IWindow

        public bool CreateChildWnd(object parent_window)
        {
            // Uses the ADO.NET connection string, user id 0 and the current culture; Initialize
            // ignores all three.
            return Initialize(parent_window, MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET), 0, Configuration.GetCurrentCulture());
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            SetBounds(x, y, cx, cy);
        }

        public bool CanDestroyWindow()
        {
            return true;
        }

        public void DestroyWindow()
        {
            // Disposing the control also disposes the designer components, which include the event
            // timer.
            this.Dispose();
        }

		#endregion
        #region IConfigXXXX members.
        /// <summary>
        /// Receive configuration items from system configuration file.
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public bool ProcessConfig(string[] strings)
        {
            // strings[0] is the key, matched case-insensitively, and strings[1] its value; unknown
            // keys are ignored and the method always returns true. A one-element array with a
            // known key throws IndexOutOfRangeException.
            switch (strings[0].ToLower()) 
            {
                case "automaticmode":
                    string param = strings[1];
                    if (!String.IsNullOrEmpty(param))
                    {
                        // The value is read as an integer first: "0" gives false, "1" or "2" give
                        // true, and non-numeric text throws FormatException. An empty value keeps
                        // the default.
                        this.AutomaticMode = Convert.ToBoolean(Convert.ToInt32(param));
                    }
                    break;
                case "cameradelay":
                    string strCameraSwitchDelay = strings[1];
                    if (!String.IsNullOrEmpty(strCameraSwitchDelay))
                    {
                        // Integer value copied into the CameraManager; an empty value leaves its
                        // current delay in place.
                        this.CamManager.CameraSwitchDelay = Convert.ToInt32(strCameraSwitchDelay);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Called after complete reading of configuration.
        /// </summary>
        /// <returns></returns>
        public void ConfigFinished()
        {
            // Runs after all config entries, so Activate sees the configured AutomaticMode; the
            // proxy opens only afterwards.
            CamManager.Activate(this.Settings, this.AutomaticMode);

            this.RestartDeviceDriverProxy();
        }
        #endregion
        #region IBasePlugin

        //system-wide event.
        private IApplicationLifetimeEvents AppLifeTimeEvents
        {
            // Re-read on every access, so subscribe and unsubscribe both query the plugin manager.
            get { return SolrovanEnvironment.PluginManagerImpl as IApplicationLifetimeEvents; }
        }


        /// <summary>
        /// Intiate drivers proxy to entering to camera plugin's interface
        /// </summary>
        private void RestartDeviceDriverProxy()
        {
            // Any earlier proxy is detached and closed first, so at most one proxy is open and its
            // events are handled once.
            if (cameraDriverProxy != null)
            {
                cameraDriverProxy.OnDeviceDriverCallBackEvent -= OnCameraDriverCallBackEvent;
                cameraDriverProxy.OnDeviceDriverConnected -= OnDeviceDriverConnected;
                cameraDriverProxy.Close();
                cameraDriverProxy = null;
            }
            IModuleAddress module = Settings.ModuleAddressManager.GetModuleByName("PhysCameraControlPlugin");
            // When the lookup returns the module name itself as the address, no proxy is created
            // and cameraDriverProxy stays null, so preset switches and refreshes quietly do
            // nothing.
            if (module.Address == "PhysCameraControlPlugin")
            {
                return;
            }
            cameraDriverProxy = new DeviceDriverProxy(module.Address);
            // Handlers are attached before Open so they are in place before the proxy starts
            // connecting.
            cameraDriverProxy.OnDeviceDriverCallBackEvent += OnCameraDriverCallBackEvent;
            cameraDriverProxy.OnDeviceDriverConnected += OnDeviceDriverConnected;
            cameraDriverProxy.Open();
        }
        #endregion
        #region "GUI Logics"

        private void DetectorsMenuItem_Click(object sender, EventArgs e)
        {
            DetectorsDlg form = new DetectorsDlg(this.Settings.DetectorManager);
            if (DialogResult.Cancel == form.ShowDialog())
            {
                return;
            }

            // Any result other than Cancel keeps the dialog's changes; scene items are then synced
            // with the detector list and saved. The grid is not refreshed here.
            Settings.SceneManager.SyncWithDeviceDetectors(this.Settings.DetectorManager.Detectors);
            Settings.Save();
        }

        private void PhysDevicesMenuItem_Click(object sender, EventArgs e)
        {
            DriverDevicesDlg form = new DriverDevicesDlg(CamManager, this.Settings.PhysDeviceManager, this.Settings.CameraControlPlugin);
            if (DialogResult.Cancel == form.ShowDialog())
            {
                return;
            }
            // The dialog's chosen control plugin is stored before scenes are synced with the
            // physical device list and saved.
            this.Settings.CameraControlPlugin = form.ControlPlugin;
            Settings.SceneManager.SyncWithPhysDevices(this.Settings.PhysDeviceManager.PhysDevices);
            Settings.Save();
        }

        private void ModuleAddressMenuItem_Click(object sender, EventArgs e)
        {
            HostsSettingsForm form = new HostsSettingsForm(Settings.ModuleAddressManager);
            // Unlike the other dialogs, only OK continues; afterwards the CameraManager
            // resubscribes and the proxy reopens at the possibly new address.
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }

            CamManager.ReSubscribeEvents();
            this.RestartDeviceDriverProxy();
        }

        
        #region "Presets edit"

        private void UpdatePresetsList(List<ISceneItem> sceneItems)
        {
            // A fresh list is built on every call so the grid rebinds; an item that is not a
            // SceneItem becomes a null entry. UpdateSelection then brings the button states in
            // line with the new rows.
            List<SceneItem> presets = new List<SceneItem>();
            foreach (ISceneItem preset in sceneItems)
            {
                presets.Add(preset as SceneItem);
            }
            this.ScenesDataGridView.DataSource = presets;
            this.ScenesDataGridView.Invalidate();
            UpdateSelection();
        }

        private void AddPresetButton_Click(object sender, EventArgs e)
        {
            ISceneItem sceneItem = new SceneItem();
            // The id is assigned before the dialog opens so OnSceneNameExists can tell this new
            // item apart from saved ones.
            sceneItem.Id = Guid.NewGuid().ToString();
            SceneSettings sceneSettings =new SceneSettings(Settings, sceneItem);
            sceneSettings.OnSceneNameExists += OnSceneNameExists;
            try
            {
                if (DialogResult.Cancel == sceneSettings.ShowDialog())
                {
                    return;
                }

                Settings.SceneManager.AddScene(sceneItem);
                UpdatePresetsList(this.Settings.SceneManager.SceneItems);
            }
            finally
            {
                // Detached in finally so the handler is removed whether the dialog was cancelled,
                // accepted or threw.
                sceneSettings.OnSceneNameExists -= OnSceneNameExists;
            }
        }

        private bool OnSceneNameExists(ISceneItem sceneItem)
        {
            ISceneItem exsisting =  Settings.SceneManager.FindSceneByName(sceneItem.Name);
            if (exsisting == null)
            {
                return false;
            }
            // True only for another scene with the same name: editing "Gate" with id A finds A
            // itself and returns false, while a different scene B named "Gate" returns true.
            return ( (exsisting.Id != sceneItem.Id) && (exsisting.Name == sceneItem.Name) );
        }

        private void EditPresetButton_Click(object sender, EventArgs e)
        {
            if (ScenesDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            SceneItem sceneItem = (SceneItem)ScenesDataGridView.SelectedRows[0].DataBoundItem;
            if (sceneItem == null)
            {
                return;
            }

            SceneSettings sceneSettings = new SceneSettings(Settings,sceneItem);
            // The dialog result is ignored, because the dialog edits the bound item in place. An
            // active scene restarts the CameraManager so the edits take effect.
            sceneSettings.ShowDialog();
            if (sceneItem.Active)
            {
                CamManager.Deactivate();

                ScenesDataGridView.Invalidate();
                CamManager.Activate(this.Settings,this.AutomaticMode);
            }
            ScenesDataGridView.Invalidate();
        }

        private void DeletePresetButton_Click(object sender, EventArgs e)
        {
            if (ScenesDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            SceneItem sceneItem = (SceneItem)ScenesDataGridView.SelectedRows[0].DataBoundItem;
            if (sceneItem == null)
            {
                return;
            }

            if (DialogResult.Cancel == MessageBox.Show(Resources.Str_RemovePresetConfirm, Resources.Str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }

            // Deleting the active scene stops the CameraManager, and nothing here starts it again.
            if (sceneItem.Active)
            {
                CamManager.Deactivate();
            }

            Settings.SceneManager.DeleteScene(sceneItem);
            UpdatePresetsList(Settings.SceneManager.SceneItems);
        }

        private void ActivateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ScenesDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            SceneItem sceneItem = (SceneItem)ScenesDataGridView.SelectedRows[0].DataBoundItem;
            if (sceneItem == null)
            {
                return;
            }
            CamManager.Deactivate();
            bool oldState = sceneItem.Active;
            // All scenes are cleared before the selected one is toggled, so at most one stays
            // active: an active selection leaves none active, an inactive one becomes the only
            // active scene.
            Settings.SceneManager.ResetAllActiveState();
            sceneItem.Active = !oldState;
            ScenesDataGridView.Invalidate();

            CamManager.Activate(this.Settings, this.AutomaticMode);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            bool hasSelection = (ScenesDataGridView.SelectedRows.Count != 0);
            // Edit, delete and activate need a selected row, in both the toolbar and the context
            // menu.
            EditPresetButton.Enabled = hasSelection;
            DeletePresetButton.Enabled = hasSelection;
            this.EditPresetToolStripMenuItem.Enabled = hasSelection;
            this.DeletePresetToolStripMenuItem.Enabled = hasSelection;
            this.ActivateToolStripMenuItem.Enabled = hasSelection;
            if (!hasSelection)
            {
                return;
            }

            SceneItem sceneItem = (SceneItem)ScenesDataGridView.SelectedRows[0].DataBoundItem;
            if (sceneItem == null)
            {
                return;
            }
            // The menu caption shows the action a click would take, not the current state.
            this.ActivateToolStripMenuItem.Text = (!sceneItem.Active) ? Resources.Str_Activate : Resources.Str_Deactivate;
        }

        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            UpdateSelection();

            // Right-click selects the row under the cursor so the context menu acts on it; header
            // or empty space gives RowIndex -1 and changes nothing. UpdateSelection above runs
            // before this change.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo= ScenesDataGridView.HitTest(e.X, e.Y);
                if (hitTestInfo.RowIndex >= 0 && ScenesDataGridView.Rows.Count > hitTestInfo.RowIndex)
                {
                    DataGridViewHelper.SelectRow(ScenesDataGridView, hitTestInfo.RowIndex, true);
                }
            }
        }
        #endregion
        #region "Events"

        private void OnActivePresetChanged(ISceneItem item)
        {
            // Only queues a flag; the grid repaints on the next timer tick.
            EventManager.PushEvent(UpdateEvent.InvalidateGrid);
        }

        private void OnModeChanged(ModeType mode)
        {
            // The flag is updated at once so later Activate calls use it; the status label changes
            // on the next tick.
            AutomaticMode = (mode == ModeType.Automatic);
            EventManager.PushEvent(UpdateEvent.ChangeMode);
        }

        private void OnSwitchCamera(DeviceMap oldActiveDevice, DeviceMap freshActivedevice)
        {
            if (null == oldActiveDevice)
                return;

            if (oldActiveDevice.CameraPresets.Count == 0)
                return;

            // Sorts the previous device's presets in place: fewest switches first, and among equal
            // counts the one run least recently.
            oldActiveDevice.CameraPresets.Sort(
                    delegate(ICustomItem item1, ICustomItem item2)
                    {
                        DevicePresetProxyDynamic presritem1 = item1 as DevicePresetProxyDynamic;
                        DevicePresetProxyDynamic presritem2 = item2 as DevicePresetProxyDynamic;

                        int switchcnt = presritem1.SwitchCount.CompareTo(presritem2.SwitchCount);
                        if (0 == switchcnt)
                            return presritem1.LastExecuteTime.CompareTo(presritem2.LastExecuteTime);
                        else
                            return switchcnt;
                    }
                );

            ((DevicePresetProxyDynamic)oldActiveDevice.CameraPresets[0]).SwitchCount++;

            string presetId = oldActiveDevice.CameraPresets[0].Id;
            this.SwitchCameraPreset(presetId);
        }

        private void SwitchCameraPreset(string presetId)
        {
            // Runs off the UI thread; the proxy is copied to a local so a restart that nulls the
            // field cannot break the call midway. Driver exceptions are swallowed.
            Task.Run(() =>
            {
                var deviceDriverProxy = this.cameraDriverProxy;
                if (null == deviceDriverProxy)
                    return;
                
                var deviceDriver = deviceDriverProxy.DeviceDriver;
                if (null == deviceDriver)
                    return;

                try
                {
                    deviceDriver.SelectPresetById(presetId);
                }
                catch
                {
                }
            });
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Applies at most one queued event per tick; the timer runs at the WinForms default
            // interval of 100 ms.
            UpdateEvent flags = EventManager.PopEvent();
            switch (flags)
            {
                case UpdateEvent.ChangeMode:
                    ModeTypeLabel.Text = (AutomaticMode) ? Resources.Str_AutomaticMode : Resources.Str_ManualMode;
                    break;
                case UpdateEvent.InvalidateGrid:
                    ScenesDataGridView.Invalidate();
                    break;
            }
        
        }
        #endregion

        #endregion
        #region "Drivers interface"

        private void OnCameraDriverCallBackEvent(DeviceCommand devCmd, DeviceCommandResult cmdResult)
        {
            try
            {
                // Only completed StorePreset or RefreshPresetsList commands rebuild
                // Settings.DevicePresets; any exception is swallowed.
                if (DeviceCommandResult.CommandComplete != cmdResult)
                {
                    return;
                }

                if (null == cameraDriverProxy.DeviceDriver)
                {
                    return;
                }
                switch(devCmd)
                {
                    case DeviceCommand.StorePreset:
                    case DeviceCommand.RefreshPresetsList:
                        // The driver's presets are copied into a list before
                        // Settings.DevicePresets is cleared, so the new set is fully read first.
                        List<IDevicePreset> devicePresets = new List<IDevicePreset>(cameraDriverProxy.DeviceDriver.GetAllDevicePresets());
                        Settings.DevicePresets.Clear();
                        Settings.DevicePresets.AddRange(devicePresets);
                        break;
                }
            }
            catch
            {
            }
        }

        private void OnDeviceDriverConnected()
        {
            // Asks the driver for a preset refresh on a background task. The updated list reaches
            // Settings once the driver reports a completed RefreshPresetsList through
            // OnCameraDriverCallBackEvent.
            Task.Factory.StartNew(() =>
            {
                if (null == cameraDriverProxy)
                    return;

                if (null == cameraDriverProxy.DeviceDriver)
                    return;

                cameraDriverProxy.DeviceDriver.RefreshPresetList();
            });
        }
        #endregion

	}
}
