/*
 * Hosts the device emulator in a Windows Forms control that shows seven fixed test cameras as
 * buttons and the latest titration parameters as read-only text boxes. The emulator's callbacks
 * run on the event thread. They only store the new active id or titration action and push a marker
 * into a UIEventManager queue. A Windows Forms timer on the UI thread pops one marker per tick and
 * redraws the button colours or the titration panel. The host sets module addresses through
 * ProcessConfig, then ConfigFinished activates the emulator, and Shutdown deactivates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Solrovan.Events;
using Solrovan.Helpers;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Properties;
using Solrovan.Sys;
using Solrovan.Plugins;
using Solrovan.Unisex;
using NetHelpers.Localized;
using System.Reflection;

namespace Solrovan.ManCamSystem.Detector
{
	[Solrovan.Helpers.LocalizedCategory("txt_Cameras_Management_System", typeof(D3API.Common.Properties.Resources))]
	[Solrovan.Helpers.LocalizedHelpURI("Str_DeviceEmulatorUrlHelp", typeof(Resources))]
	[NetHelpers.Localized.LocalizedDisplayName("Str_DeviceEmulatorPlugin", typeof(Resources))]
	[Solrovan.Helpers.LocalizedDescription("Str_DeviceEmulatorDescription", typeof(Resources))]
	public class DeviceEmulatorPlugin : UserControl,
												IBasePlugin,
												IWindowPlugin,
												IConfigMember,
												IConfigPart
	{
		#region
		private DeviceEmulator Emulator = new DeviceEmulator();
        #endregion

        #region
        IPluginSite PluginSite;
		#endregion

		#region Devices
		List<PhysDevice> Devices = new List<PhysDevice>();
		#endregion

		#region Active device
		/// <summary>
		/// Id of the highlighted camera, returned to the emulator when asked; FillDevicesView sets
		/// it to the first device.
		/// </summary>
		string ActiveDeviceId = string.Empty;
		#endregion
        #region Titration Action
		/// <summary>
		/// Latest titration action, written by the event callback and read on the next tick that
		/// pops UpdateTitration.
		/// </summary>
		TitrationAction TitrationAct;
        #endregion

        #region UI Event manager

        enum UpdateEvent
        {
            None,
            UpdateActiveDevice,
            UpdateTitration
        }
        /// <summary>
        /// Queue of pending UI updates shared between the event thread, which pushes, and the
        /// timer, which pops.
        /// </summary>
        UIEventManager<UpdateEvent> eventManager = new UIEventManager<UpdateEvent>( UpdateEvent.None );
		#endregion

        #region Invoke callbacks
        private delegate void ChangeActiveButtonCallback(Button btn, Color backColor);
        private delegate void ClearTitrationPanelCallback();
        private delegate void TitrationPanelAddControlCallback(TextBox tb);
        #endregion

	    public DeviceEmulatorPlugin()
		{
			InitializeComponent();

			Devices.Add(new PhysDevice("1", "Camera 1"));
			Devices.Add(new PhysDevice("2", "Camera 2"));
			Devices.Add(new PhysDevice("3", "Camera 3"));
			Devices.Add(new PhysDevice("4", "Camera 4"));
			Devices.Add(new PhysDevice("5", "Camera 5"));
			Devices.Add(new PhysDevice("6", "Camera 6"));
			Devices.Add(new PhysDevice("7", "Camera 7"));

			// Must follow the Add calls, since both the button layout and the initial active id
			// come from Devices.
			FillDevicesView();

			// The emulator gets this same list instance, so devices_list replies carry exactly
			// these seven cameras.
			Emulator.Devices = Devices;
			Emulator.OnChangeActiveDevice += OnChangeActiveDevice;
			Emulator.OnGetActiveDevice += OnGetActiveDevice;
			Emulator.OnUpdateTitrationData += OnUpdateTitrationData;
		}
		private void FillDevicesView()
		{
			int padding = 20;

			Size buttonSize = new Size(150, 100);
			Point location = new Point(padding, padding);

			CamerasPanel.Controls.Clear();
			
			foreach (PhysDevice d in Devices)
			{
				Button btn = new Button();
				btn.Text = d.Name;
				btn.Size = buttonSize;
				btn.Location = location;
				btn.Tag = d;
				// Buttons are disabled and only display state; the active camera changes only
				// through set_status events.
				btn.Enabled = false;

				// X steps by 170 per button: 20, 190, 360, 530, then 700, which reaches the 680
				// limit. The fifth button therefore starts a new row at X 20, Y 140, and seven
				// devices give rows of four and three.
				location.X += padding + buttonSize.Width;
				if ( location.X >= buttonSize.Width*4 + padding*4)
				{
					location.X = padding;
					location.Y += padding + buttonSize.Height;
				}
				CamerasPanel.Controls.Add(btn);
			}

			// Relies on Devices holding at least one entry, which the constructor guarantees.
			ActiveDeviceId = Devices[0].Id;
        }

        private string OnGetActiveDevice()
        {
            return ActiveDeviceId;
        }
        private void OnChangeActiveDevice(string deviceId)
        {
            ActiveDeviceId = deviceId;
            // Only records the id and queues a redraw; ChangeActiveDevice recolours the buttons
            // later on the UI thread.
            this.eventManager.PushEvent(UpdateEvent.UpdateActiveDevice);
        }
        #region Change active device
        private void ChangeActiveDevice()
        {
			// Every button is reset before the match is painted green, so an id matching no button
			// leaves none highlighted.
			ResetButtonColors();

			foreach (var control in CamerasPanel.Controls)
			{
				if ( control is Button )
				{
					Button b = (Button)control;
					if (b != null)
					{
						// The Tag of each button built by FillDevicesView is its PhysDevice, so
						// the cast holds for those buttons.
						PhysDevice d = (PhysDevice)b.Tag;
						if (d.Id == ActiveDeviceId)
						{
							this.OnChangeActiveButton(b, Color.LightGreen);
							break;
						}
					}
				}
			}
		}
	    #endregion

        #region Update Titration data
		private void TitrationPanelAddControl(TextBox tb)
		{
			TitrationPanel.Controls.Add(tb);
		}
        /// <summary>
        /// When called off the panel's thread, marshals through Invoke, which blocks until the add
        /// is done; otherwise adds directly.
        /// </summary>
        private void OnTitrationPanelAddControl(TextBox tb)
        {
            if (TitrationPanel.InvokeRequired == true)
            {
                TitrationPanelAddControlCallback fd = new TitrationPanelAddControlCallback(TitrationPanelAddControl);
                TitrationPanel.Invoke(fd, new Object[] {tb});
                return;
            }
            TitrationPanelAddControl(tb);
        }
		private void ClearTitrationPanel()
		{
			TitrationPanel.Controls.Clear();
		}
        private void OnClearTitrationPanel()
        {
            if (TitrationPanel.InvokeRequired == true)
            {
                ClearTitrationPanelCallback fd = new ClearTitrationPanelCallback(ClearTitrationPanel);
                TitrationPanel.Invoke(fd);
                return;
            }
            ClearTitrationPanel();
        }
        private void OnUpdateTitrationData(TitrationAction action)
		{
            TitrationAct = action;
            // The action is stored before the marker is queued, so the tick that handles it reads
            // this action or a later one.
            this.eventManager.PushEvent(UpdateEvent.UpdateTitration);
        }
        private void UpdateTitrationData(TitrationAction action)
		{
			// The panel is cleared first, so a null or empty action leaves it blank.
			ClearTitrationPanel();

			if (action == null)
				return;

			if (action.SimpleActions.Count == 0)
				return;

			int padding = 20;
			
			Size textboxSize = new Size(300, 25);
			Point location = new Point(padding, padding);
			
			foreach (var a in action.SimpleActions)
			{
				foreach (var p in a.Params)
				{
					TextBox tb = new TextBox();
					tb.Size = textboxSize;
					tb.Location = location;

					// Each parameter gets its own box, 45 pixels below the previous one (Y 20, 65,
					// 110 …), running through all simple actions in order.
					location.Y += padding + textboxSize.Height;
					tb.ReadOnly = true;
					tb.Text = string.Format( "id:{0}, value:{1}", p.Key, p.Value );

                    OnTitrationPanelAddControl(tb);
				}                
			}

			
		}
		#endregion

		#region Change active button color
		private void ChangeActiveButton(Button btn, Color backColor)
		{
			btn.BackColor = backColor;
		}
        /// <summary>
        /// Same marshalling pattern as the panel helpers, keyed on the button's own thread.
        /// </summary>
        private void OnChangeActiveButton(Button btn, Color backColor)
        {
            if (btn.InvokeRequired == true)
            {
                ChangeActiveButtonCallback d = new ChangeActiveButtonCallback(ChangeActiveButton);
                btn.Invoke(d, new Object[] {btn, backColor});
                return;
            }
            ChangeActiveButton(btn, backColor);
        }
		private void ResetButtonColors()
        {
			foreach (var control in CamerasPanel.Controls)
			{
				if ( control is Button )
				{
					Button b = (Button)control;
					if (b != null)
					{
						this.OnChangeActiveButton(b, SystemColors.Control);
					}
				}
			}
        }
        #endregion
        #region IWindowPlugin
        /// <summary>
        /// Only parentWnd is used; the connection string, user id and culture are accepted but not
        /// read. A reparenting failure is logged and reported as false.
        /// </summary>
        public bool Initialize( object parentWnd, string dbConnectionString, int userId, int culture )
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
			Size = new Size(width, height);
		}
        
		public string GetVersion()
		{
			Version version =  System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			return version.ToString();
		}
		#endregion

        #region Exception handling
		private void SendException(string message, Exception exception)
		{
			// The message becomes part of the format string and is followed by the exception's
			// message and, on a new line, its stack trace.
			DebugLog.DoDbgLog("CameraManagerPlugin", "MSG",
				string.Format( message + ": {0}\n{1}", exception.Message, exception.StackTrace),
				EVT_LOG_TYPE.DL_ERROR);
		}
        #endregion

        #region Implementation of IBasePlugin interface
		public void SetSite( Solrovan.Plugins.IPluginSite environment )
		{
            PluginSite = environment;
		}

		public void Shutdown()
		{
			// Deactivate dereferences the emulator's subscription, so this expects ConfigFinished
			// to have run.
			Emulator.Deactivate();
			PluginSite = null;
		}
        #endregion

        #region IWindowPlugin creation members
		/// <summary>
		/// This method creates the window
		/// </summary>
		/// <param name="parent_window">Window handle for the parent   window</param>
		/// <returns>True it the window was successfully created else false</returns>
		public bool CreateChildWnd(object parent_window) // creates the window
		{
			return Initialize(parent_window,
							MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET),
							0,
							Configuration.GetCurrentCulture());
		}

		/// <summary>
		/// This method sets the position and size of the window
		/// </summary>
		/// <param name="x">Left position of the window</param>
		/// <param name="y">Top position of the window</param>
		/// <param name="cx">Width of the window</param>
		/// <param name="cy">Height of the window</param>
		public void  SetWindowPosSize(int x, int y, int cx, int cy)
		{
            SetBounds(x, y, cx, cy);
		}

		/// <summary>
		/// This method returns true if the window can be destroyed
		/// </summary>
		/// <returns>True if the window can be destroyed</returns>
		public bool  CanDestroyWindow()
		{
			return true;
		}

		/// <summary>
		/// This method destroys the window
		/// </summary>
		public void  DestroyWindow()
		{
			Dispose();
        }
        #endregion
        #region Implementation of IConfigPart interface
		/// <summary>
		/// This method processes the plugin's configuration line
		/// </summary>
		public bool ProcessConfig(string[] strings)
		{
			// Keys match case-insensitively, and each known key needs a value in strings[1].
			// Unknown keys are ignored, and every line reports success.
			switch(strings[0].ToLower())
			{
				case "titrationmoduleaddr":
					Emulator.TitrationModuleAddr = new EvtAddress(strings[1]);
					break;
				case "cameracontrolmoduleaddr":
					Emulator.CameraControlModuleAddr = new EvtAddress(strings[1]);
					break;
				default:
					break;
			}

			return true;
		}

	    /// <summary>
	    /// Infrom to the plugin that configuration have finished
	    /// </summary>
	    public void ConfigFinished()
	    {
	        // Requires SetSite to have supplied a site implementing IPluginSitePersist, and both
	        // addresses to be configured, since Activate subscribes with them.
	        Emulator.Activate((IPluginSitePersist)PluginSite);
	    }
		#endregion

        #region Event timer behavior
		private void OnTimeTick(object sender, EventArgs e)
		{
            // One marker is handled per tick; any value other than the two update kinds does
            // nothing.
            UpdateEvent ev = eventManager.PopEvent();

            switch (ev)
            {
                case UpdateEvent.UpdateActiveDevice:
					ChangeActiveDevice();
                    break;

                case UpdateEvent.UpdateTitration:
					// Timer ticks run on the UI thread, so UpdateTitrationData clears the panel
					// directly.
					UpdateTitrationData(TitrationAct);
                    break;
                default:
                    break;
            }
		}
        #endregion

        #region Component Designer generated code
		private IContainer components = null;
		private Panel CamerasPanel;
		private Label label1;
		private Label label2;
		private Panel TitrationPanel;
		private System.Windows.Forms.Timer EventTimer;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceEmulatorPlugin));
			this.CamerasPanel = new Panel();
			this.label1 = new Label();
			this.label2 = new Label();
			this.TitrationPanel = new Panel();
			this.EventTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// CamerasPanel
			// 
			resources.ApplyResources(this.CamerasPanel, "CamerasPanel");
			this.CamerasPanel.Name = "CamerasPanel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// TitrationPanel
			// 
			resources.ApplyResources(this.TitrationPanel, "TitrationPanel");
			this.TitrationPanel.Name = "TitrationPanel";
			// 
			// EventTimer
			// 
			this.EventTimer.Enabled = true;
			this.EventTimer.Tick += new EventHandler(this.OnTimeTick);
			// 
			// DeviceEmulatorPlugin
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.TitrationPanel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CamerasPanel);
			this.Name = "DeviceEmulatorPlugin";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion
	}
}
