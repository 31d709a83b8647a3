/*
 * A Windows Forms panel lets an operator switch between automatic and manual camera selection,
 * toggle remote mode and automatic camera control, pick a preset or a camera, and start movie
 * clips, all through a RemoteControlManager. SetSite creates Settings and builds the buttons, so
 * it must run before ConfigFinished, Shutdown and the layout and menu handlers that dereference
 * Settings. Each user action builds a new UsingCamera from the manager's current one, overwrites
 * it with the panel's AutomaticMode, RemoteMode and AutoCameraCtrl flags and assigns it back to
 * the manager. Updates reported by the manager are queued in EventManager and applied on
 * UpdateTimer ticks, which redraw the camera buttons, lay them out and recolour the mode buttons.
 * A nested extender exposes the shortcuts kept in the static ShortcutsList, and CallShortcutEvent
 * maps a shortcut to the same mode and camera changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using Solrovan.Plugins;
using Solrovan.Sys;

using Solrovan.Unisex;
using Solrovan.Helpers;
using NetHelpers.Localized;
using Solrovan.ManCamSystem.Properties;

using Solrovan.Actions;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.RemoteControl
{
    /// <summary>
    /// The mode flags and the button colours are kept in step by hand: every handler that changes a
    /// flag also recolours the matching buttons and enables or disables the preset controls.
    /// </summary>
    [LocalizedDisplayName("Str_RemoteControlPlugin", typeof(Resources))]
    [LocalizedDescription("Str_RemoteControlDescription", typeof(Resources))]
    [LocalizedCategory("txt_Cameras_Management_System", typeof(D3API.Common.Properties.Resources))]
    [LocalizedHelpURI("Str_RemoteControlUrlHelp", typeof(Resources))]
    public class RemoteControlPlugin : UserControl, IBasePlugin, IWindowPlugin, IRemoteControl, IConfigMember, IConfigPart
    {
        /// <summary>
        /// Kinds of deferred UI work; OnUpdateUsingCameraEventHandler pushes them and OnTimerTick
        /// pops one per tick, with None meaning there is nothing to do.
        /// </summary>
        public enum UpdateEvent
        {
            None,
            RedrawControlButtons,
            CmnViewResize,
            ChangeCmnViewState,
        };

        IPluginSite PluginSite;
        RemoteControlManager RemoteControlMan;
        RemoteControlManagerSettings Settings;
        /// <summary>
        /// Panel-side copies of the modes; every handler that builds a UsingCamera writes all three
        /// into it, and AutomaticMode also gates camera clicks and the preset controls.
        /// </summary>
        bool AutomaticMode, RemoteMode, AutoCameraCtrl;
        List<PhysDevice> PhysDeviceList;
        /// <summary>
        /// Static, so it is shared by every instance and read by HotKeysExtender; it stays null
        /// until a SetSite call assigns it.
        /// </summary>
        public static List<MCSShortcut> ShortcutsList;

        /// <summary>
        /// Holds UpdateEvent values pushed from the manager callback until UpdateTimer's tick pops
        /// them; it is created with None, which OnTimerTick treats as no work.
        /// </summary>
        UIEventManager<UpdateEvent> EventManager;

        /// <summary>
        /// Starts with all three modes on, which SetSite then shows by lighting the automatic,
        /// remote-on and camera-control buttons and disabling the preset list and titration button.
        /// </summary>
        public RemoteControlPlugin()
        {
            InitializeComponent();

            AutomaticMode = true;
            RemoteMode = true;
            AutoCameraCtrl = true;
            RemoteControlMan = new RemoteControlManager();
            PhysDeviceList = new List<PhysDevice>();
            EventManager = new UIEventManager<UpdateEvent>(UpdateEvent.None);
        }

        public bool Initialize(
            Object parentWnd,		        // entry window of embedding environment
            string dbConnectionString,      // Connection string to plugin's database
            int userId,                     // Current logged user
            int culture)                    // Culture to use for localization
        {
            //We want to set the parent.
            try
            {
                // The control is reparented under the host window; a failure is logged and
                // reported as false rather than thrown.
                WindowRelator.SetParent(this, parentWnd);
            }
            catch (System.Exception e)
            {
                SendException("Component initialization error", e);
                return false;
            }
            return true;
        }        
        public void SetSize(int width, int height)
        {
            // Changing Size raises SizeChanged, which InitializeComponent wires to
            // OnControlSizeChanged, so the buttons are laid out again for the new width.
            this.Size = new System.Drawing.Size(width, height);
        }        
        public string GetVersion() 
        {
            // Reports the version of the assembly that contains this class, formatted by
            // Version.ToString.
            Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return (v.ToString());
        }
        void SendException(string message, Exception exception)
        {
            // Writes the message, the exception message and the stack trace to DebugLog as an
            // error under the "CameraManagerPlugin" source; nothing is rethrown.
            DebugLog.DoDbgLog("CameraManagerPlugin", "MSG", string.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }


        /// <summary>
        /// Shutdown, ConfigFinished and the layout and menu handlers all use the Settings created
        /// here, so calling any of them first ends in a null reference.
        /// </summary>
        public void SetSite(IPluginSite environment)
        {
            PluginSite = environment;
            DebugLog.Register("ManCamSystem", Resources.Str_DebugLogUserName, true);

            // When the plugin manager does not implement IApplicationLifetimeEvents, the shutdown
            // hook is skipped and an assertion is logged instead; setup continues either way.
            if (AppLifeTimeEvents != null)
            {
                AppLifeTimeEvents.ApplicationShutdownBegins += new System.Action(ApplicationShutdownBegins);
            }
            else
            {
                FentetorException.AssertAndLog("SolrovanEnvironment.PluginManagerImpl can not implement interface IApplicationLifetimeEvents");
            }

            // The explicit cast throws InvalidCastException if the site does not also implement
            // IPluginSitePersist.
            Settings = new RemoteControlManagerSettings((IPluginSitePersist)environment);
            Settings.Load(this);

            // Subscribed here and removed in Shutdown; the handler touches no controls and only
            // queues work for the timer.
            RemoteControlMan.OnUpdateUsingCameraEventHandler += OnUpdateUsingCameraEventHandler;

            // Camera buttons are created hidden and become visible only when OnControlSizeChanged
            // positions them, at the next size change or CmnViewResize event.
            CreateControlButtons();
            
            // The colours match the constructor's initial flags, all three on, so the preset list
            // and titration button start disabled.
            OnChangeActiveButton(AutomaticModeBtn, Color.LightGreen);
            OnChangeActiveButton(RemoteCtrlOnBtn, Color.LightGreen);
            OnChangeActiveButton(VaddioCamControlButton, Color.LightGreen);
            OnChangeControlState(PresetsComboBox, !AutomaticMode);
            OnChangeControlState(PlayTitrationBtn, !AutomaticMode);

            ShortcutsList = Settings.ShutcutsManager.Shortcuts;
            // Clip buttons come from Settings.MovieActionManager, so they can only be built after
            // Settings.Load has run.
            CreateClipControlButtons();
        }

        void ApplicationShutdownBegins()
        {			
            // This handler only detaches itself from the lifetime event; removal with a new
            // delegate works because delegates to the same method on the same target compare
            // equal.
            if (AppLifeTimeEvents != null)
            {
                AppLifeTimeEvents.ApplicationShutdownBegins -= new System.Action(ApplicationShutdownBegins);
            }
        }

        public void Shutdown()
        {
            // The manager is deactivated before settings are saved and the update handler is
            // detached; Settings must exist, so SetSite has to have run.
            RemoteControlMan.Deactivate();
            Settings.Save();
            RemoteControlMan.OnUpdateUsingCameraEventHandler -= OnUpdateUsingCameraEventHandler;
            PluginSite = null;
        }
        
        /// <summary>
        /// Create window and assign it to plugin site
        /// </summary>
        /// <param name="parent_window"> Parent window</param>
        /// <returns></returns>
        public bool CreateChildWnd(object parent_window)
        {            
            // The other arguments of Initialize are filled from the ADO.NET connection string,
            // user id 0 and the current culture; the result is false only when reparenting failed.
            return Initialize(
                    parent_window, // entry window of embedding environment
                    MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET),    // Connection string to plugin's database
                    0,								// userID 			
                    Solrovan.Sys.Configuration.GetCurrentCulture());         // Culture to use for localization
        }


        /// <summary>
        /// Set size of the plugin component window
        /// </summary>
        /// <param name="x">Left position of the plugin component window relative to parent</param>
        /// <param name="y">Top position of the plugin component window relative to parent</param>
        /// <param name="cx">Width of the plugin component window</param>
        /// <param name="cy">Height of the plugin component window</param>
        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            // SetBounds also raises SizeChanged when width or height change, which reruns the
            // button layout.
            this.SetBounds(x, y, cx, cy);
        }


        /// <summary>
        /// Return true if plugin is ready to destroy window. Window may be destroyed at any time.
        /// </summary>
        public bool CanDestroyWindow()
        {
            // Nothing in the panel holds the window open, so the host may destroy it at any time.
            return true;
        }


        /// <summary>
        /// Destroy window of the plugin component. Plugin must be ready to destroy any time.
        /// </summary>
        public void DestroyWindow()
        {
            // Disposes the control and, through the Dispose override, the components container
            // that owns UpdateTimer.
            Dispose();
        }
        
        
        /// <summary>
        /// Implements IConfigPart
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
           // Configuration lines are accepted without being read; the manager receives its
           // settings in ConfigFinished instead.
           return true;
        }


        /// <summary>
        /// Implements IConfigPart
        /// </summary>
        public void ConfigFinished()
        {
            // Starts the manager with the settings that SetSite loaded.
            RemoteControlMan.Activate( Settings );
        }

        /// <summary>
        /// Looked up on each access, and null when the plugin manager does not implement
        /// IApplicationLifetimeEvents, which is why both users check it first.
        /// </summary>
        IApplicationLifetimeEvents AppLifeTimeEvents
        {
            get { return SolrovanEnvironment.PluginManagerImpl as IApplicationLifetimeEvents; }
        }

        void CreateControlButtons()
        {
            // Goes through the thread-marshalling wrapper, so it also works when called from a
            // thread other than the UI thread.
            OnRedrawControlButtons(ControlButtonsPanel);
        }

        void CreateClipControlButtons()
        {
            // Without a MovieActionManager the clip panel is left as it was.
            if( Settings.MovieActionManager == null )
            {
                return;
            }

            // Old buttons lose their Click handler before Clear, because Clear removes them from
            // the panel without disposing them.
            foreach (Control ctrl in this.ClipControlButtonsPanel.Controls)
            {
                if (ctrl is Button)
                {
                    Button btn = ctrl as Button;
                    if (btn != null)
                    {
                        btn.Click -= new EventHandler(OnPlayMovieClip);
                    }
                }
            }
            ClipControlButtonsPanel.Controls.Clear();

            Button clipActionBtn;
            // One button is added per MovieActionPlay whose UseAction is true, labelled with its
            // UserName and tagged with the action; size and position stay at their defaults until
            // OnControlSizeChanged lays the panel out.
            foreach (MovieActionPlay movieActionPlay in Settings.MovieActionManager.MovieActionPlayList)
            {
                if (movieActionPlay.UseAction)
                {
                    clipActionBtn = new Button();
                    clipActionBtn.Text = movieActionPlay.UserName;
                    clipActionBtn.Click += new EventHandler(OnPlayMovieClip);
                    clipActionBtn.Tag = movieActionPlay;
                    ClipControlButtonsPanel.Controls.Add(clipActionBtn);
                }                                
            }
        }

        /// <summary>
        /// Rebuilds the camera buttons with the same pattern, one per entry in
        /// RemoteControlMan.VirtualDevices, each tagged with the VideoDevice that OnChangeCamera
        /// and OnChangeCmnViewState read back.
        /// </summary>
        void RedrawControlButtons(GroupBox controlsBox)
        {
            foreach (Control ctrl in controlsBox.Controls)
            {
                if (ctrl is Button)
                {
                    Button btn = ctrl as Button;
                    if (btn != null)
                    {
                        btn.Click -= new EventHandler(OnChangeCamera);
                    }
                }
            }
            controlsBox.Controls.Clear();

            Button camBtn;
            foreach (VideoDevice videoDevice in RemoteControlMan.VirtualDevices)
            {
                camBtn = new Button();
                camBtn.Text = videoDevice.Name;
                camBtn.Click += new EventHandler(OnChangeCamera);
                camBtn.Tag = videoDevice;
                // Hidden so a new button does not show at its default size before the layout
                // places it.
                camBtn.Visible = false;
                controlsBox.Controls.Add(camBtn);
            }
        }

        /// <summary>
        /// Each On... wrapper follows one pattern: when the control belongs to another thread,
        /// Invoke runs the plain method on the UI thread and waits for it; otherwise the method is
        /// called directly.
        /// </summary>
        delegate void RedrawControlButtonsCallback(GroupBox controlsBox);
        void OnRedrawControlButtons(GroupBox controlsBox)
        {
            if (controlsBox.InvokeRequired)
            {
                RedrawControlButtonsCallback d = new RedrawControlButtonsCallback(RedrawControlButtons);
                controlsBox.Invoke(d, new object[] { controlsBox });
            }
            else
            {
                RedrawControlButtons(controlsBox);
            }
        }

        delegate void ChangeActiveButtonCallback(Button btn, Color backColor);

        void ChangeActiveButton(Button btn, Color backColor)
        {            
            btn.BackColor = backColor;
        }

        void OnChangeActiveButton(Button btn, Color backColor)
        {
            if (btn.InvokeRequired)
            {
                ChangeActiveButtonCallback d = new ChangeActiveButtonCallback(ChangeActiveButton);
                btn.Invoke(d, new object[] { btn, backColor });
            }
            else
            {
                ChangeActiveButton(btn, backColor);
            }
        }

        delegate void ChangeRuleItemsCallback(List<ICustomItem> items, string activeItem );

        void ChangePresetItems(List<ICustomItem> items, string activeItem)
        {
            // The current binding is compared by reference; the cast needs the DataSource to be
            // null or a List<ICustomItem> that this method bound earlier.
            List<ICustomItem> currItems = (List<ICustomItem>)PresetsComboBox.DataSource;
            // Skips rebinding when the list is the one bound and the selected id matches; the
            // manager hands over a new list whenever the presets change.
            if (currItems == items && (string)PresetsComboBox.SelectedValue == activeItem)
            {
                return;
            }

            // The selection handler is detached while rebinding because setting DataSource and
            // SelectedValue raise SelectedIndexChanged, and OnPresetChanged would then send a
            // UsingCamera back to the manager for a change that came from the manager.
            PresetsComboBox.SelectedIndexChanged -= new EventHandler(OnPresetChanged);
            PresetsComboBox.DataSource = items;
            PresetsComboBox.DisplayMember = "Name";
            PresetsComboBox.ValueMember = "Id";
            // With an empty list the box is bound but SelectedValue is not set, so no preset is
            // selected.
            if (items.Count > 0)
            {
                PresetsComboBox.SelectedValue = activeItem;
            }            
            PresetsComboBox.SelectedIndexChanged += new EventHandler(OnPresetChanged);
        }

        delegate void ChangeControlStateCallback(Control ctrl, bool enable);

        void ChangeControlState(Control ctrl, bool enable)
        {
            ctrl.Enabled = enable;
        }

        void OnChangeControlState(Control ctrl, bool enable)
        {
            if (ctrl.InvokeRequired)
            {
                ChangeControlStateCallback d = new ChangeControlStateCallback(ChangeControlState);
                ctrl.Invoke(d, new object[] { ctrl, enable });
            }
            else
            {
                ChangeControlState(ctrl, enable);
            }
        }

        delegate void ChangeTextValueCallback(TextBox ctrl, string text);

        void ChangeTextValue(TextBox ctrl, string text)
        {
            ctrl.Text = text;
        }

        void OnChangeTextValue(TextBox ctrl, string text)
        {
            if (ctrl.InvokeRequired)
            {
                ChangeTextValueCallback d = new ChangeTextValueCallback(ChangeTextValue);
                ctrl.Invoke(d, new object[] { ctrl, text });
            }
            else
            {
                ChangeTextValue(ctrl, text);
            }
        }

        /// <summary>
        /// Returns every camera button to the default Control colour, the step before one button is
        /// lit again.
        /// </summary>
        void ResetButtonColors()
        {
            foreach (Control ctrl in ControlButtonsPanel.Controls)
            {
                if (ctrl is Button)
                {
                    Button btn = ctrl as Button;
                    if (btn != null)
                    {
                        OnChangeActiveButton(btn, Color.FromKnownColor(KnownColor.Control));
                    }
                }
            }
        }

        /// <summary>
        /// Ignored in automatic mode. The colours are cleared, but the clicked button is not lit
        /// here; OnChangeCmnViewState lights the button whose device id equals the manager's
        /// ActiveCameraId when the update comes back through the timer.
        /// </summary>
        void OnChangeCamera(object sender, EventArgs e)
        {
            if (AutomaticMode)
            {
                return;
            }

            ResetButtonColors();

            // The casts require sender to be a Button whose Tag was set by RedrawControlButtons.
            Button btn = (Button)sender;
            VideoDevice videoDevice = (VideoDevice)btn.Tag;
            if (videoDevice == null)
            {
                return;
            }
            ChangeCamera(videoDevice);
        }

        void OnPlayMovieClip(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // The Tag is the MovieActionPlay attached by CreateClipControlButtons; the manager
            // plays it.
            MovieActionPlay actionPlay = (MovieActionPlay)btn.Tag;
            if (actionPlay == null)
            {
                return;
            }
            PlayMovieClip(actionPlay);
        }

        /// <summary>
        /// Runs for each manager update. A preset change queues a button redraw and then a resize,
        /// so the buttons the redraw creates hidden get laid out and shown; every update also
        /// queues a state refresh.
        /// </summary>
        void OnUpdateUsingCameraEventHandler( UsingCamera usingCamera, bool presetChanged)
        {
            if (presetChanged)
            {
                EventManager.PushEvent(UpdateEvent.RedrawControlButtons);
                EventManager.PushEvent(UpdateEvent.CmnViewResize);
            }
            // AutomaticMode is stored at once, so click handlers follow the manager's mode even
            // before the timer recolours the buttons.
            AutomaticMode = usingCamera.AutomaticMode;
            EventManager.PushEvent(UpdateEvent.ChangeCmnViewState);
        }        

        /// <summary>
        /// Brings the panel in line with usingCamera: clears camera colours, lights the first
        /// button whose tag id matches ActiveCameraId, rebinds the presets with ActiveSceneId
        /// selected and recolours the mode and camera-control buttons; the remote on and off
        /// buttons are not recoloured here.
        /// </summary>
        void OnChangeCmnViewState(UsingCamera usingCamera)
        {
            ResetButtonColors();

            foreach (Control ctrl in ControlButtonsPanel.Controls)
            {
                if (ctrl is Button)                
                {
                    Button btn = ctrl as Button;
                    if (btn != null)
                    {
                        // This cast requires each VideoDevice tag to be an ICustomItem.
                        ICustomItem item = (ICustomItem)btn.Tag;
                        if (item.Id == usingCamera.ActiveCameraId)
                        {
                            OnChangeActiveButton(btn, Color.LightGreen);
                            break;
                        }
                    }
                }
            }

            // Passes the manager's current PresetItems list; when it is the list already bound and
            // the active scene matches, ChangePresetItems leaves the combo box untouched.
            ChangePresetItems(RemoteControlMan.PresetItems, usingCamera.ActiveSceneId);

            OnChangeActiveButton(AutomaticModeBtn, usingCamera.AutomaticMode ? Color.FromKnownColor(KnownColor.LightGreen) : Color.FromKnownColor(KnownColor.Control));
            OnChangeActiveButton(ManualModeBtn, usingCamera.AutomaticMode ? Color.FromKnownColor(KnownColor.Control) : Color.FromKnownColor(KnownColor.LightGreen));
            OnChangeActiveButton(VaddioCamControlButton, usingCamera.AutoCameraCtrl ? Color.FromKnownColor(KnownColor.LightGreen) : Color.FromKnownColor(KnownColor.Control));
            // Uses the AutomaticMode field, which OnUpdateUsingCameraEventHandler last set from a
            // manager update.
            OnChangeControlState(PresetsComboBox, !AutomaticMode);
            OnChangeControlState(PlayTitrationBtn, !AutomaticMode);           
        }

        /// <summary>
        /// Shared by both mode buttons and by ChangeMode, which passes a button as sender:
        /// AutomaticModeBtn means automatic and any other sender means manual. Assigning the new
        /// UsingCamera to RemoteControlMan.UsingCamera is what hands the change to the manager.
        /// </summary>
        void OnModeChanged(object sender, EventArgs e)
        {
            OnChangeActiveButton(AutomaticModeBtn, Color.FromKnownColor(KnownColor.Control));
            OnChangeActiveButton(ManualModeBtn, Color.FromKnownColor(KnownColor.Control));

            Button btn = (Button)sender;
            AutomaticMode = (btn == this.AutomaticModeBtn);

            UsingCamera usingCamera = new UsingCamera(RemoteControlMan.UsingCamera);
            usingCamera.AutomaticMode = AutomaticMode;
            usingCamera.AutoCameraCtrl = AutoCameraCtrl;
            // ActiveSceneId is overwritten only when a preset is selected; the cast requires the
            // combo box items to be ISceneItem.
            if (PresetsComboBox.SelectedItem != null)
            {
                ISceneItem sceneItem = (ISceneItem)PresetsComboBox.SelectedItem;
                usingCamera.ActiveSceneId = sceneItem != null ? sceneItem.Id : string.Empty;
            }
            usingCamera.RemoteMode = RemoteMode;
            RemoteControlMan.UsingCamera = usingCamera;

            // Manual mode enables the preset list and titration button, and automatic mode
            // disables them.
            OnChangeControlState(PresetsComboBox, !AutomaticMode);
            OnChangeControlState(PlayTitrationBtn, !AutomaticMode);            
            OnChangeActiveButton(btn, Color.LightGreen);
        }

        /// <summary>
        /// Same pattern for remote mode: RemoteCtrlOnBtn turns it on and any other sender turns it
        /// off. Unlike OnModeChanged, an empty selection sets ActiveSceneId to an empty string.
        /// </summary>
        void OnRemoteModeChange(object sender, EventArgs e)
        {
            OnChangeActiveButton(RemoteCtrlOnBtn, Color.FromKnownColor(KnownColor.Control));
            OnChangeActiveButton(RemoteCtrlOffBtn, Color.FromKnownColor(KnownColor.Control));

            Button btn = (Button)sender;
            RemoteMode = (btn == this.RemoteCtrlOnBtn);

            UsingCamera usingCamera = new UsingCamera(RemoteControlMan.UsingCamera);
            usingCamera.AutomaticMode = AutomaticMode;
            usingCamera.AutoCameraCtrl = AutoCameraCtrl;
            ISceneItem sceneItem = (ISceneItem)PresetsComboBox.SelectedItem;
            usingCamera.ActiveSceneId = sceneItem != null ? sceneItem.Id : string.Empty;
            usingCamera.RemoteMode = RemoteMode;
            RemoteControlMan.UsingCamera = usingCamera;

            OnChangeActiveButton(btn, Color.LightGreen);
        }

        /// <summary>
        /// The update is built from the newly selected preset, but when its value differs from the
        /// manager's ActiveSceneId the box is put back to that id, and after the assignment the old
        /// id is written back through RemoteControlMan.UsingCamera.ActiveSceneId. Example: the
        /// active preset is "A" and the user picks "B": the assigned UsingCamera carries "B", the
        /// box shows "A" again, and then "A" is set on the manager's UsingCamera.
        /// </summary>
        void OnPresetChanged(object sender, EventArgs e)
        {            
            string activePresetId = RemoteControlMan.UsingCamera.ActiveSceneId;
            UsingCamera usingCamera = new UsingCamera(RemoteControlMan.UsingCamera);
            usingCamera.AutomaticMode = AutomaticMode;
            usingCamera.AutoCameraCtrl = AutoCameraCtrl;
            ISceneItem sceneItem = (ISceneItem)PresetsComboBox.SelectedItem;
            usingCamera.ActiveSceneId = sceneItem != null ? sceneItem.Id : string.Empty;
            // True only when something is selected and its value differs from the active id; a
            // null selection or the same id leaves the box alone.
            bool bNeedDisactivatedCameras = (PresetsComboBox.SelectedValue != null && PresetsComboBox.SelectedValue.ToString() != activePresetId);
            if (bNeedDisactivatedCameras) 
            {
                // Detached so the revert does not call this method again.
                PresetsComboBox.SelectedIndexChanged -= new EventHandler(OnPresetChanged);
                PresetsComboBox.SelectedValue = activePresetId;
                PresetsComboBox.SelectedIndexChanged += new EventHandler(OnPresetChanged);
            }
            usingCamera.RemoteMode = RemoteMode;
            RemoteControlMan.UsingCamera = usingCamera;

            if (bNeedDisactivatedCameras)
            {
                RemoteControlMan.UsingCamera.ActiveSceneId = activePresetId;
            }
        }


        /// <summary>
        /// Lays out the camera buttons in a grid of MaxButtonsCount columns, then stacks the
        /// automatic and clip panels beneath it.
        /// </summary>
        void OnControlSizeChanged(object sender, EventArgs e)
        {
            try
            {
                Control parentControl = (Control)sender;
                int MaxButtonsCount = Settings.MaxButtonsCount;
                int cMargin = 10;
                int topMargin = cMargin + 20;
                int cSpace = 15;
                int cMinButtonSize = 40;
                int cMaxButtonSize = cMinButtonSize * 5;
                // Zero columns would divide by zero below, so nothing is laid out.
                if (MaxButtonsCount == 0)
                {
                    return;
                }
                // The content width is the control width less three margins; each column also
                // gives up one spacing. Example: width 400 with four columns gives 370, then (370
                // - 60) / 4 = 77.
                int contentWidth = parentControl.Width - 3 * cMargin;
                int currBtnSize = (contentWidth - MaxButtonsCount * cSpace) / MaxButtonsCount;
                // Values inside the range are kept, smaller ones become 40 and larger ones 200; a
                // control 100 wide gives (70 - 60) / 4 = 2, which is raised to 40.
                currBtnSize = currBtnSize > cMinButtonSize && currBtnSize < cMaxButtonSize ? currBtnSize : currBtnSize < cMinButtonSize ? cMinButtonSize : cMaxButtonSize;
                // The height is three quarters of the width, rounded by Convert.ToInt32: 77 * 0.75
                // = 57.75 becomes 58.
                Size btnSize = new Size(currBtnSize, Convert.ToInt32(currBtnSize * 0.75));
                Point btnLocation = new Point(cMargin, topMargin);
                Button btn;
                foreach (Control ctrl in ControlButtonsPanel.Controls)
                {
                    if(ctrl is Button)
                    {
                        btn = ctrl as Button;
                        if (btn != null)
                        {
                            btn.Size = btnSize;
                            btn.Location = btnLocation;
                            // Buttons that RedrawControlButtons created hidden are shown here.
                            btn.Visible = true;
                            // The row wraps once X reaches the width of MaxButtonsCount buttons
                            // with their spacing plus one margin. With 77-wide buttons and four
                            // columns the limit is 77*4 + 4*15 + 10 = 378, which is reached after
                            // the fourth button (10 + 4*92 = 378), so the fifth button starts at X
                            // 10 and Y 30 + 15 + 58 = 103.
                            btnLocation.X += cSpace + btnSize.Width;
                            int btnMaxWidth = btnSize.Width * MaxButtonsCount + MaxButtonsCount * cSpace + cMargin;
                            if (btnLocation.X >= btnMaxWidth)
                            {
                                btnLocation.X = cMargin;
                                btnLocation.Y += cSpace + btnSize.Height;
                            }
                        }                        
                    }
                }
                // A single partial row leaves Y at topMargin, so Y is moved on by one row to give
                // the panel room for that row.
                if (btnLocation.Y == topMargin && ControlButtonsPanel.Controls.Count > 0)
                {
                    btnLocation.Y += cSpace + btnSize.Height;
                }
                // An empty panel returns here, before the division by the control count below,
                // leaving all panel sizes and positions as they were.
                if (ControlButtonsPanel.Controls.Count == 0)
                {
                    return;
                }

                //new panel size
                int panelSecondRowHeight = MaxButtonsCount / ControlButtonsPanel.Controls.Count == 1 ? btnLocation.Y : btnLocation.Y + cSpace + btnSize.Height;
                // The height above uses integer division: four columns with exactly four buttons
                // give 4/4 = 1 and a height of Y, 103 in the example; two buttons give 4/2 = 2, so
                // one more row is added, 103 + 73 = 176; more buttons than columns give 0 and also
                // get the extra row.
                ControlButtonsPanel.Size = new Size(ControlButtonsPanel.Size.Width, panelSecondRowHeight);

                //Automatic panels
                int top = ControlButtonsPanel.Location.Y + ControlButtonsPanel.Size.Height + cMargin;
                // The panels below are placed by a running top, each one margin under the previous
                // panel; a hidden automatic panel takes no space.
                AutomaticButtonsPanel.Visible = Settings.UseAutomaticView;
                if (Settings.UseAutomaticView)
                {
                    AutomaticButtonsPanel.Location = new Point(AutomaticButtonsPanel.Location.X, top);
                    top = AutomaticButtonsPanel.Location.Y + AutomaticButtonsPanel.Size.Height + cMargin;
                }

                ClipControlButtonsPanel.Visible = Settings.ClipControlView;
                //Clip control
                if (Settings.ClipControlView)
                {
                    // Clip buttons reuse the camera button size and column count and start again
                    // from the panel's own top-left offset; they are never hidden, so no Visible
                    // change is needed.
                    btnLocation = new Point(cMargin, topMargin);
                    ClipControlButtonsPanel.Location = new Point(ClipControlButtonsPanel.Location.X, top);
                    foreach (Control ctrl in ClipControlButtonsPanel.Controls)
                    {
                        if (ctrl is Button)
                        {
                            btn = ctrl as Button;
                            if (btn != null)
                            {
                                btn.Size = btnSize;
                                btn.Location = btnLocation;
                                btnLocation.X += cSpace + btnSize.Width;
                                int btnMaxWidth = btnSize.Width * MaxButtonsCount + MaxButtonsCount * cSpace + cMargin;
                                if (btnLocation.X >= btnMaxWidth)
                                {
                                    btnLocation.X = cMargin;
                                    btnLocation.Y += cSpace + btnSize.Height;
                                }
                            }
                        }
                    }
                    if (btnLocation.Y == topMargin && ClipControlButtonsPanel.Controls.Count > 0)
                    {
                        btnLocation.Y += cSpace + btnSize.Height;
                    }

                    // An empty clip panel gets height 0; otherwise the same integer-division rule
                    // as for the camera panel applies.
                    panelSecondRowHeight = ClipControlButtonsPanel.Controls.Count > 0 ?
                        (MaxButtonsCount / ClipControlButtonsPanel.Controls.Count == 1 ? btnLocation.Y : btnLocation.Y + cSpace + btnSize.Height) : 0;
                    // The width is taken from the camera panel, so both panels line up.
                    ClipControlButtonsPanel.Size = new Size(ControlButtonsPanel.Size.Width, panelSecondRowHeight);
                }
            }
            catch (Exception ex)
            {
                // Any layout exception is logged with its message and swallowed, so the controls
                // stay where the layout had left them when the exception was thrown.
                DebugLog.DoDbgLog("ManCamSystem", "OnControlSizeChanged Error", ex.Message,
                                   EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Settings change only when the dialog returns OK; the layout is then redone at once with
        /// the new column count and panel visibility, without rebuilding any buttons.
        /// </summary>
        void layoutMenuItem_Click(object sender, EventArgs e)
        {
            LayoutForm form = new LayoutForm();
            form.MaxButtonsCount = Settings.MaxButtonsCount;
            form.UseAutomaticView = Settings.UseAutomaticView;
            form.UseClipControlView = Settings.ClipControlView;
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }
            Settings.MaxButtonsCount = form.MaxButtonsCount;
            Settings.UseAutomaticView = form.UseAutomaticView;
            Settings.ClipControlView = form.UseClipControlView;

            OnControlSizeChanged(this, EventArgs.Empty);
        }

        void ModuleAddressMenuItem_Click(object sender, EventArgs e)
        {
            // The form edits Settings.ModuleAddressManager; after OK the manager's
            // ReSubscribeEvents is called, and on Cancel nothing else happens.
            CmnForms.HostsSettingsForm hostsSettingsForm =
                new CmnForms.HostsSettingsForm(Settings.ModuleAddressManager);
            if (DialogResult.OK != hostsSettingsForm.ShowDialog())
            {
                return;
            }
            
            RemoteControlMan.ReSubscribeEvents();
        }

        delegate void OnUpdateGridCallback(DataGridView grid, Dictionary<string, string> textMap);

        /// <summary>
        /// Marshals the grid update onto the UI thread like the other wrappers, but catches and
        /// drops every exception from either path, so the caller never sees a failure.
        /// </summary>
        void OnUpdateGrid(DataGridView grid, Dictionary<string, string> textMap)
        {
            try
            {
                if (grid.InvokeRequired)
                {
                    OnUpdateGridCallback d = new OnUpdateGridCallback(UpdateGrid);
                    grid.Invoke(d, new object[] { grid, textMap });
                }
                else
                {
                    UpdateGrid(grid, textMap);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each row whose tag is a VideoDevice with an entry in textMap, the entry is split on
        /// ';' and the parts fill the cells from column 1 onward, so "x;y" writes x to cell 1 and y
        /// to cell 2; rows without a device or an entry keep their values.
        /// </summary>
        void UpdateGrid(DataGridView grid, Dictionary<string, string> textMap)
        {
            for (int indRow = 0; indRow < grid.Rows.Count; indRow++)
            {
                DataGridViewRow row = grid.Rows[indRow];
                if (row != null)
                {
                    VideoDevice device = (VideoDevice)row.Tag;
                    if (device != null && textMap.ContainsKey(device.Id))
                    {
                        string[] texts = textMap[device.Id].Split(';');
                        for (int indText = 0; indText < texts.Length; indText++)
                        {
                            row.Cells[1 + indText].Value = texts[indText];
                        }
                    }
                }
            }
        }

        DataGridViewTextBoxCell CreateTextCell(object value)
        {
            // The value must be non-null, because ToString is called on it for the tooltip.
            DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell { Value = value, ToolTipText = value.ToString() };
            return textCell;
        }

        void PlayTitrationBtn_Click(object sender, EventArgs e)
        {
            // Does nothing while the manager has no UsingCamera; the button is also disabled in
            // automatic mode by the state code.
            if (RemoteControlMan.UsingCamera == null)
            {
                return;
            }
            RemoteControlMan.PlayActiveCameraTitration();
        }

        /// <summary>
        /// Flips AutoCameraCtrl and sends it in a new UsingCamera together with the other flags and
        /// the selected preset; the button is green when the setting is on and the default colour
        /// when it is off.
        /// </summary>
        void VaddioCamControlButton_Click(object sender, EventArgs e)
        {
            if (RemoteControlMan.UsingCamera == null)
            {
                return;
            }
            AutoCameraCtrl = !AutoCameraCtrl;
            UsingCamera usingCamera = new UsingCamera(RemoteControlMan.UsingCamera);
            usingCamera.AutomaticMode = AutomaticMode;
            usingCamera.AutoCameraCtrl = AutoCameraCtrl;
            ISceneItem sceneItem = (ISceneItem)PresetsComboBox.SelectedItem;
            usingCamera.ActiveSceneId = sceneItem != null ? sceneItem.Id : string.Empty;
            usingCamera.RemoteMode = RemoteMode;
            RemoteControlMan.UsingCamera = usingCamera;

            OnChangeActiveButton(VaddioCamControlButton, AutoCameraCtrl ? Color.LightGreen : Color.FromKnownColor(KnownColor.Control));
        }

        /// <summary>
        /// Produces the format that UpdateGrid reads: cells 1 and 2 are joined as "cell1;cell2"
        /// under the device id, and Convert.ToString turns null cells into empty strings.
        /// Dictionary.Add throws if two rows carry devices with the same Id.
        /// </summary>
        Dictionary<string, string> GetTitrationMap(DataGridView grid)
        {
            Dictionary<string, string> textMap = new Dictionary<string, string>();

            for (int indRow = 0; indRow < grid.Rows.Count; indRow++)
            {
                DataGridViewRow row = grid.Rows[indRow];
                if (row != null)
                {
                    VideoDevice device = (VideoDevice)row.Tag;
                    if (device != null)
                    {
                        textMap.Add(device.Id, (string.Format("{0};{1}", Convert.ToString(row.Cells[1].Value), Convert.ToString(row.Cells[2].Value))));
                    }
                }
            }

            return textMap;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; the first match wins, and null means no
        /// device has that name.
        /// </summary>
        VideoDevice GetVideoDevice(string devName)
        {
            foreach (VideoDevice device in RemoteControlMan.VirtualDevices)
            {
                if (device.Name == devName)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing in automatic mode. Otherwise it sends a UsingCamera with this device as the
        /// active camera; when no preset is selected, ActiveSceneId keeps whatever the UsingCamera
        /// built from the manager's one holds.
        /// </summary>
        void ChangeCamera(VideoDevice device)
        {
            if (AutomaticMode)
            {
                return;
            }

            UsingCamera usingCamera = new UsingCamera(RemoteControlMan.UsingCamera);
            usingCamera.AutomaticMode = AutomaticMode;
            usingCamera.AutoCameraCtrl = AutoCameraCtrl;
            usingCamera.RemoteMode = RemoteMode;
            usingCamera.ActiveCameraId = device.Id;
            ISceneItem sceneItem = (ISceneItem)PresetsComboBox.SelectedItem;
            if (sceneItem != null)
            {
                usingCamera.ActiveSceneId = sceneItem.Id;
            }
            RemoteControlMan.UsingCamera = usingCamera;
        }

        void PlayMovieClip( MovieActionPlay actionPlay )
        {
            RemoteControlMan.PlayMovieClip( actionPlay );
        }

        #region IRemoteControl impl

        /// <summary>
        /// Reuses the button handlers by passing the matching button as sender, so programmatic
        /// calls update colours and control states the same way a click does.
        /// </summary>
        public void ChangeMode(bool automaticMode)
        {
            OnModeChanged(automaticMode ? AutomaticModeBtn : ManualModeBtn, System.EventArgs.Empty);
        }

        public void ChangeRemoteMode(bool remoteMode)
        {
            OnRemoteModeChange(remoteMode ? RemoteCtrlOnBtn : RemoteCtrlOffBtn, System.EventArgs.Empty);
        }

        public void TitrateCurrentCamera()
        {
            PlayTitrationBtn_Click(this.PlayTitrationBtn, System.EventArgs.Empty);
        }

        /// <summary>
        /// Unknown names are ignored, and ChangeCamera still refuses a known device while the panel
        /// is in automatic mode.
        /// </summary>
        public void SetActiveDevice(string deviceName)
        {
            VideoDevice device = GetVideoDevice(deviceName);
            if (device == null)
            {
                return;
            }
            ChangeCamera(device);           
        }

        #endregion

        /// <summary>
        /// Default shortcuts are matched by their fixed ShortCutName strings, and unknown names or
        /// shortcut types do nothing; Device shortcuts select the camera whose Name equals
        /// ObjectName.
        /// </summary>
        public void CallShortcutEvent( MCSShortcut shortcut )
        {
            switch(shortcut.ShortcutType)
            {                
                case MCSShortcutType.Default:
                    switch (shortcut.ShortCutName)
                    {
                        case "AutomaticMode":
                            ChangeMode( true );
                            break;
                        case "ManualMode":
                            ChangeMode(false);
                            break;
                        case "RemoteOn":
                            ChangeRemoteMode( true );
                            break;
                        case "RemoteOff":
                            ChangeRemoteMode(false);
                            break;
                        case "PlayActiveCameraTitration":
                            TitrateCurrentCamera();
                            break;
                        default:
                            break;
                    }
                    break;
                case MCSShortcutType.Device:
                    SetActiveDevice( shortcut.ObjectName );
                    break;                
                default:
                    break;
            }
        }

        void ClipControlMenuItem_Click(object sender, EventArgs e)
        {
            // After OK the clip buttons are rebuilt from MovieActionManager and laid out, because
            // new buttons start with default size and position.
            MovieClipControlForm movieClipForm = new MovieClipControlForm(Settings.MovieActionManager);
            if (DialogResult.OK != movieClipForm.ShowDialog())
            {
                return;
            }
            
            CreateClipControlButtons();
            OnControlSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs on the UI thread as a Windows Forms timer tick and handles at most one popped event
        /// per tick.
        /// </summary>
        void OnTimerTick(object sender, EventArgs e)
        {
            UpdateEvent updateEvent = EventManager.PopEvent();
            switch (updateEvent)
            {
                case UpdateEvent.None:
                default:
                    break;
                case UpdateEvent.RedrawControlButtons:
                    OnRedrawControlButtons(ControlButtonsPanel);
                    break;
                case UpdateEvent.CmnViewResize:
                    OnControlSizeChanged(this, EventArgs.Empty);
                    break;
                case UpdateEvent.ChangeCmnViewState:
                    // Reads the manager's UsingCamera at tick time rather than the value passed to
                    // the callback that queued the event.
                    OnChangeCmnViewState(RemoteControlMan.UsingCamera);
                    break;                    
            }

        }        

        #region Component Designer generated code

        /// <summary>
        /// Owns UpdateTimer, so disposing this container in Dispose also disposes the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox ControlButtonsPanel;
        private System.Windows.Forms.GroupBox AutomaticButtonsPanel;
        private System.Windows.Forms.Button ManualModeBtn;
        private System.Windows.Forms.Button AutomaticModeBtn;
        private System.Windows.Forms.Button RemoteCtrlOffBtn;
        private System.Windows.Forms.Button RemoteCtrlOnBtn;
        private System.Windows.Forms.Button PlayTitrationBtn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox PresetsComboBox;
        private System.Windows.Forms.GroupBox ClipControlButtonsPanel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem layoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clipControlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moduleAddressToolStripMenuItem;
        /// <summary>
        /// Enabled in InitializeComponent with the default 100 ms interval, so ticks start as soon
        /// as the control exists and drive OnTimerTick.
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer;
        private System.Windows.Forms.Button VaddioCamControlButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: the camera and clip panels start empty and are filled in code,
        /// while the automatic panel holds the mode, remote, camera-control and titration buttons
        /// with the preset list. It also wires the click, selection, SizeChanged and timer handlers
        /// that the rest of the class depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteControlPlugin));
            this.ControlButtonsPanel = new System.Windows.Forms.GroupBox();
            this.AutomaticButtonsPanel = new System.Windows.Forms.GroupBox();
            this.VaddioCamControlButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.PresetsComboBox = new System.Windows.Forms.ComboBox();
            this.PlayTitrationBtn = new System.Windows.Forms.Button();
            this.RemoteCtrlOffBtn = new System.Windows.Forms.Button();
            this.RemoteCtrlOnBtn = new System.Windows.Forms.Button();
            this.ManualModeBtn = new System.Windows.Forms.Button();
            this.AutomaticModeBtn = new System.Windows.Forms.Button();
            this.ClipControlButtonsPanel = new System.Windows.Forms.GroupBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.layoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clipControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moduleAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.AutomaticButtonsPanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ControlButtonsPanel
            // 
            resources.ApplyResources(this.ControlButtonsPanel, "ControlButtonsPanel");
            this.ControlButtonsPanel.Name = "ControlButtonsPanel";
            this.ControlButtonsPanel.TabStop = false;
            // 
            // AutomaticButtonsPanel
            // 
            resources.ApplyResources(this.AutomaticButtonsPanel, "AutomaticButtonsPanel");
            this.AutomaticButtonsPanel.Controls.Add(this.VaddioCamControlButton);
            this.AutomaticButtonsPanel.Controls.Add(this.label2);
            this.AutomaticButtonsPanel.Controls.Add(this.PresetsComboBox);
            this.AutomaticButtonsPanel.Controls.Add(this.PlayTitrationBtn);
            this.AutomaticButtonsPanel.Controls.Add(this.RemoteCtrlOffBtn);
            this.AutomaticButtonsPanel.Controls.Add(this.RemoteCtrlOnBtn);
            this.AutomaticButtonsPanel.Controls.Add(this.ManualModeBtn);
            this.AutomaticButtonsPanel.Controls.Add(this.AutomaticModeBtn);
            this.AutomaticButtonsPanel.Name = "AutomaticButtonsPanel";
            this.AutomaticButtonsPanel.TabStop = false;
            // 
            // VaddioCamControlButton
            // 
            resources.ApplyResources(this.VaddioCamControlButton, "VaddioCamControlButton");
            this.VaddioCamControlButton.Name = "VaddioCamControlButton";
            this.VaddioCamControlButton.UseVisualStyleBackColor = true;
            this.VaddioCamControlButton.Click += new System.EventHandler(this.VaddioCamControlButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // PresetsComboBox
            // 
            resources.ApplyResources(this.PresetsComboBox, "PresetsComboBox");
            this.PresetsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PresetsComboBox.FormattingEnabled = true;
            this.PresetsComboBox.Name = "PresetsComboBox";
            this.PresetsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPresetChanged);
            // 
            // PlayTitrationBtn
            // 
            resources.ApplyResources(this.PlayTitrationBtn, "PlayTitrationBtn");
            this.PlayTitrationBtn.Name = "PlayTitrationBtn";
            this.PlayTitrationBtn.UseVisualStyleBackColor = true;
            this.PlayTitrationBtn.Click += new System.EventHandler(this.PlayTitrationBtn_Click);
            // 
            // RemoteCtrlOffBtn
            // 
            resources.ApplyResources(this.RemoteCtrlOffBtn, "RemoteCtrlOffBtn");
            this.RemoteCtrlOffBtn.BackColor = System.Drawing.SystemColors.Control;
            this.RemoteCtrlOffBtn.Name = "RemoteCtrlOffBtn";
            this.RemoteCtrlOffBtn.UseVisualStyleBackColor = true;
            this.RemoteCtrlOffBtn.Click += new System.EventHandler(this.OnRemoteModeChange);
            // 
            // RemoteCtrlOnBtn
            // 
            resources.ApplyResources(this.RemoteCtrlOnBtn, "RemoteCtrlOnBtn");
            this.RemoteCtrlOnBtn.Name = "RemoteCtrlOnBtn";
            this.RemoteCtrlOnBtn.UseVisualStyleBackColor = true;
            this.RemoteCtrlOnBtn.Click += new System.EventHandler(this.OnRemoteModeChange);
            // 
            // ManualModeBtn
            // 
            resources.ApplyResources(this.ManualModeBtn, "ManualModeBtn");
            this.ManualModeBtn.BackColor = System.Drawing.SystemColors.Control;
            this.ManualModeBtn.Name = "ManualModeBtn";
            this.ManualModeBtn.UseVisualStyleBackColor = true;
            this.ManualModeBtn.Click += new System.EventHandler(this.OnModeChanged);
            // 
            // AutomaticModeBtn
            // 
            resources.ApplyResources(this.AutomaticModeBtn, "AutomaticModeBtn");
            this.AutomaticModeBtn.Name = "AutomaticModeBtn";
            this.AutomaticModeBtn.UseVisualStyleBackColor = true;
            this.AutomaticModeBtn.Click += new System.EventHandler(this.OnModeChanged);
            // 
            // ClipControlButtonsPanel
            // 
            resources.ApplyResources(this.ClipControlButtonsPanel, "ClipControlButtonsPanel");
            this.ClipControlButtonsPanel.Name = "ClipControlButtonsPanel";
            this.ClipControlButtonsPanel.TabStop = false;
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripDropDownButton1
            // 
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutToolStripMenuItem,
            this.clipControlToolStripMenuItem,
            this.moduleAddressToolStripMenuItem});
            this.toolStripDropDownButton1.Image = Resources.report_mp;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // layoutToolStripMenuItem
            // 
            resources.ApplyResources(this.layoutToolStripMenuItem, "layoutToolStripMenuItem");
            this.layoutToolStripMenuItem.Name = "layoutToolStripMenuItem";
            this.layoutToolStripMenuItem.Click += new System.EventHandler(this.layoutMenuItem_Click);
            // 
            // clipControlToolStripMenuItem
            // 
            resources.ApplyResources(this.clipControlToolStripMenuItem, "clipControlToolStripMenuItem");
            this.clipControlToolStripMenuItem.Name = "clipControlToolStripMenuItem";
            this.clipControlToolStripMenuItem.Click += new System.EventHandler(this.ClipControlMenuItem_Click);
            // 
            // moduleAddressToolStripMenuItem
            // 
            resources.ApplyResources(this.moduleAddressToolStripMenuItem, "moduleAddressToolStripMenuItem");
            this.moduleAddressToolStripMenuItem.Name = "moduleAddressToolStripMenuItem";
            this.moduleAddressToolStripMenuItem.Click += new System.EventHandler(this.ModuleAddressMenuItem_Click);
            // 
            // UpdateTimer
            // 
            this.UpdateTimer.Enabled = true;
            this.UpdateTimer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // RemoteControlPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.ClipControlButtonsPanel);
            this.Controls.Add(this.AutomaticButtonsPanel);
            this.Controls.Add(this.ControlButtonsPanel);
            this.Name = "RemoteControlPlugin";
            this.SizeChanged += new System.EventHandler(this.OnControlSizeChanged);
            this.AutomaticButtonsPanel.ResumeLayout(false);
            this.AutomaticButtonsPanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Offers the panel's shortcuts as actions by reading the static ShortcutsList, so it sees
        /// whatever the last SetSite call on a RemoteControlPlugin assigned.
        /// </summary>
        [DependsFrom(typeof(RemoteControlPlugin))]
        [Extender("MainHotKeys")]
        public class HotKeysExtender: IBasePlugin, IActionExtender
        {
            private IPluginSite PluginSite;

            public void SetSite(IPluginSite site)
            {
                this.PluginSite = site;
            }

            public void Shutdown()
            {
                this.PluginSite = null;
            }

            /// <summary>
            /// Implement IActionExtender correctly
            /// </summary>
            /// <returns>enumerator of viewable actions</returns>
            public IEnumerable<IAction> GetActionsFor(object any_object)
            {
                // Ignores any_object and returns a new list on each call, empty while
                // ShortcutsList is null; MCSShortcut items are added to it as IAction.
                List<IAction> shortcuts = new List<IAction>();
                if (ShortcutsList != null)
                {
                    shortcuts.AddRange( ShortcutsList );
                }
                return shortcuts;
            }
        }
    }
}
