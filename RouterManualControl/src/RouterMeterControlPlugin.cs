/*
 * Shows live meter indicators and route-state buttons for the layout chosen on the router matrix
 * that RouterMatrixManager reports as active, hosted as a window plugin. Matrix and manager
 * callbacks do almost no work themselves: they push a MatrixQueueState into StateQueue, and the 40
 * ms UI timer drains that queue through CheckQueueState, which raises the handler for each state.
 * A connect runs as a chain: Connected subscribes to the sub-managers and loads indicator
 * settings; IndicatorSettings picks the default settings and loads layouts; ItemsLoaded builds the
 * controls, subscribes meters and requests the config; ConfigLoaded refreshes button states. Meter
 * values skip the queue and go straight to the matching indicators. Per-layout splitter sizes,
 * status bar visibility, window size and user settings are stored under keys built from
 * PluginSite.UniqueId, read in SetSite and written in DestroyWindow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using D3API.Common;
using D3API.Common.Forms;
using D3API.Common.Generic;
using D3API.PropertyGrid;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Unisex;
using MatrixTypes;
using NetHelpers.Localized;
using RouterManualControl.CommonForms;
using RouterManualControl.Layout;

namespace RouterManualControl
{
    /// <summary>
    /// Router Meter Control Plugin
    /// </summary>
    [DependsFrom(typeof(RouterMatrixManager))]
    public class RouterMeterControlPlugin : UserControl, IBasePlugin, IWindowPlugin
    {
        /// <summary>
        /// Instance of PluginSite
        /// </summary>
        private IPluginSite PluginSite;
        /// <summary>
        /// View change of a matrix
        /// </summary>
        private ActiveMatrixStatusViewChanger MatrixStatusView;
        /// <summary>
        /// Current layout
        /// </summary>
        private ILayoutItem currentLayout = null;
        /// <summary>
        /// List of indicators
        /// </summary>
        private List<RouterManualControl.Layout.IndicatorlViewCtrl> LevelCtrls = new List<RouterManualControl.Layout.IndicatorlViewCtrl>();
        /// <summary>
        /// Object to block layout
        /// </summary>
        private object layoutLocker = new object();
        /// <summary>
        /// Default indicator settings
        /// </summary>
        private ICommonIndicatorSettings defaultIndicatorSettings = null;
        /// <summary>
        /// Configuration was loaded
        /// </summary>
        private bool configurationWasLoaded = false;
        /// <summary>
        /// Queue of states
        /// </summary>
        private MatrixStateQueue StateQueue = new MatrixStateQueue();
        /// <summary>
        /// Connected matrix
        /// </summary>
        private ActiveMatrixType ConnectedMatrixType = ActiveMatrixType.None;
        /// <summary>
        /// Manager of layouts settings
        /// </summary>
        private LayoutSettingsManager LayoutSetManager;
        /// <summary>
        /// User settings
        /// </summary>
        private MeterControlUserSettings UserSettings;

        #region Custom Layout Settings

        /// <summary>
        /// Second settings store, separate from LayoutSetManager: it holds only the status bar
        /// visibility entry and the window size entry, under the two ids below, while
        /// LayoutSetManager holds splitter sizes per layout.
        /// </summary>
        private LayoutSettingsManager OtherCustomLayout;
        private string StatusBarLayoutId = "StatusBar";

        /// <summary>
        /// Window size read at load time. It stays set until the control first grows to at least
        /// this size; OnSizeChanged then rebuilds the groups once and clears it.
        /// </summary>
        private LayoutSettings WndSizeSettings = null;
        private string WndSizeLayoutId = "WndSize";

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Ctor
        /// </summary>
        public RouterMeterControlPlugin()
        {
            // Runs first so the designer controls exist before MatrixStatusView and the queue
            // handlers below use them.
            InitializeComponent();

            MatrixStatusView = new ActiveMatrixStatusViewChanger(this);

            // The queue handlers are wired here, before SetSite can queue Connected, so a state
            // queued during hosting is dispatched on a later timer tick.
            StateQueue.OnMatrixStateConnectedEvent += new MatrixQueueStateEvent(OnMatrixStateConnectedEvent);
            StateQueue.OnMatrixStateDisconnectedEvent += new MatrixQueueStateEvent(OnMatrixStateDisconnectedEvent);
            StateQueue.OnMatrixStateItemsLoadedEvent += new MatrixQueueStateEvent(OnMatrixStateItemsLoadedEvent);
            StateQueue.OnMatrixStateConfigLoadedEvent += new MatrixQueueStateEvent(OnMatrixStateConfigLoadedEvent);
            StateQueue.OnMatrixPflItemsLoadedEvent += new MatrixQueueStateEvent(OnMatrixPflItemsLoadedEvent);
            StateQueue.OnMatrixIndicatorSettingsEvent += new MatrixQueueStateEvent(OnMatrixIndicatorSettingsEvent);

            // Registers the plugin resources for this namespace, so the localized display name,
            // description and category attributes on settings objects resolve their text, for
            // example in the indicator settings editor.
            LocalizedDisplayNameAttribute.SetResourceManager(this.GetType().Namespace, RouterManualControl.Properties.Resources.ResourceManager);
            LocalizedDescriptionAttribute.SetResourceManager(this.GetType().Namespace, RouterManualControl.Properties.Resources.ResourceManager);
            LocalizedCategoryAttribute.SetResourceManager(this.GetType().Namespace, RouterManualControl.Properties.Resources.ResourceManager);
       }

        /// <summary>
        /// Set Site
        /// </summary>
        /// <param name="environment">IPluginSite</param>
        public void SetSite(IPluginSite environment)
        {
            // PluginSite must be set before LoadSettings, because every settings key is built from
            // PluginSite.UniqueId.
            PluginSite = environment;

            DebugLog.Register("RouterMeterControlPlugin", "Router meter control", true);

            LoadSettings();

            // Manager-level subscriptions. Shutdown removes both of them.
            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix += new ChangeActiveMatrixEvent(OnChangeActiveMatrix);
            RouterMatrixManager.MatrixManager.OnMatrixConfigReply += new MatrixConfigReply(OnMatrixConfigReply);

            // A matrix that is already active when the plugin is hosted is handled as a fresh
            // connection: its type is recorded and Connected is queued, so the usual load chain
            // runs on the next tick.
            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix_ctrl != null)
            {
                ConnectedMatrixType = matrix_ctrl.Settings.ActiveMatrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Connected);
            }
        }

        /// <summary>
        /// Free used memory
        /// </summary>
        public void Shutdown()
        {
            // Removing a newly created delegate works because delegates compare equal when their
            // target and method match.
            RouterMatrixManager.MatrixManager.OnMatrixConfigReply -= new MatrixConfigReply(OnMatrixConfigReply);
            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix -= new ChangeActiveMatrixEvent(OnChangeActiveMatrix);

            PluginSite = null;
        }

        /// <summary>
        /// Create window
        /// </summary>
        /// <param name="parent_window">parent window handle</param>
        /// <returns>true - if all was ok</returns>
        public bool CreateChildWnd(Object parent_window)
        {
            // Any exception from setting the culture or re-parenting is logged and reported to the
            // host as false instead of being thrown.
            try
            {
                Culture.SetCulture(Configuration.GetCurrentCulture());
                Solrovan.Unisex.WindowRelator.SetParent(this, parent_window);
            }
            catch (System.Exception ex)
            {
                SendException("Component initialization error", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setting the bounds can raise SizeChanged, which lets OnSizeChanged restore the saved
        /// layout once the control is large enough.
        /// </summary>
        public void SetWindowPosSize(Int32 x, Int32 y, Int32 cx, Int32 cy)
        {
            this.SetBounds(x, y, cx, cy);
        }

        /// <summary>
        /// Closing is never refused.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }

        /// <summary>
        /// Settings are saved before Dispose because SaveSettings reads the width, the height and
        /// the splitter positions of the live controls.
        /// </summary>
        public void DestroyWindow()
        {
            SaveSettings();
            this.Dispose();
        }

        /// <summary>
        /// Process configuration
        /// </summary>
        /// <param name="strings">parameters</param>
        /// <returns></returns>
        public bool ProcessConfig(string[] strings)
        {
            // Any parameter set is accepted without being read.
            return true;
        }

        /// <summary>
        /// Config finished
        /// </summary>
        public void ConfigFinished()
        {
        }

        /// <summary>
        /// Configuration
        /// </summary>
        private bool ConfigurationWasLoaded()
        {
            // True once an ItemsLoaded pass has built the controls. The Connected handler, a
            // change notice for the current layout and an indicator settings save clear it, so the
            // next ItemsLoaded state rebuilds.
            return configurationWasLoaded;
        }

        /// <summary>
        /// Set Configuration Loaded flag
        /// </summary>
        /// <param name="loaded">Flag</param>
        private void SetConfigurationLoadedFlag(bool loaded)
        {
            this.configurationWasLoaded = loaded;
        }
        #endregion

        #region Error Handle
        /// <summary>
        /// Send to LOG Exception
        /// </summary>
        private void SendException(String message, Exception exception)
        {
            // Combines the caller's text, the exception message and the stack trace into one error
            // entry.
            DebugLog.DoDbgLog("RouterScheduleControlPlugin", "MSG", String.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Each store gets a key suffixed with the plugin site id; for example, UniqueId "7" gives
        /// "GroupScheme_7", "OtherCustomLayout_7" and "UserSettings_7", so several plugin windows
        /// keep separate settings.
        /// </summary>
        private void LoadSettings()
        {
            LayoutSetManager = new LayoutSettingsManager(String.Format("GroupScheme_{0}", PluginSite.UniqueId));
            OtherCustomLayout = new LayoutSettingsManager(String.Format("OtherCustomLayout_{0}", PluginSite.UniqueId));

            LayoutSetManager.LoadSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.LoadSettings(PluginSite as IPluginSitePersist);

            UserSettings = new MeterControlUserSettings(String.Format("UserSettings_{0}", PluginSite.UniqueId));
            UserSettings.LoadSettings(PluginSite as IPluginSitePersist);

            // Status bar visibility is applied only when the stored entry is a StatusbarSettings;
            // otherwise the designer default (visible and checked) stays. The type test already
            // rejects null.
            ILayoutSettings statusBarSettings = OtherCustomLayout.GetSettings(StatusBarLayoutId, StatusBarStrip.Name);
            if (statusBarSettings != null && statusBarSettings is StatusbarSettings)
            {
                StatusBarStrip.Visible = (statusBarSettings as StatusbarSettings).Visible;
                StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
            }

            // The stored size is only kept here; it is applied later by OnSizeChanged, not by
            // resizing the control.
            ILayoutSettings wndSizeSettings = OtherCustomLayout.GetSettings(WndSizeLayoutId, String.Format("WndSize_{0}", PluginSite.UniqueId));
            if (wndSizeSettings != null && wndSizeSettings is LayoutSettings)
            {
                WndSizeSettings = (wndSizeSettings as LayoutSettings);
            }
        }

        private void SaveSettings()
        {
            // ClearAll comes first so that only the two entries added next are written.
            OtherCustomLayout.ClearAll();

            OtherCustomLayout.AddSettings(StatusBarLayoutId, new StatusbarSettings(StatusBarStrip.Name, StatusBarStrip.Visible));
            OtherCustomLayout.AddSettings(WndSizeLayoutId, new LayoutSettings(String.Format("WndSize_{0}", PluginSite.UniqueId), this.Width, this.Height));

            // Records the current splitter positions into LayoutSetManager before that store is
            // saved.
            SaveLastVisibleLayout(ControlsPanel, currentLayout);
            LayoutSetManager.SaveSettings(PluginSite as IPluginSitePersist);
            UserSettings.SaveSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.SaveSettings(PluginSite as IPluginSitePersist);
        }
        #endregion

        #region Matrix Events

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="matrixType">router type</param>
        private void OnChangeActiveMatrix(ActiveMatrixType matrixType)
        {
            // A report of no matrix always queues Disconnected. For any other type, Connected is
            // queued only when the type differs from the recorded one. Example: with type A
            // recorded, a repeated A does nothing, and B records B and queues Connected.
            if (matrixType == ActiveMatrixType.None)
            {
                ConnectedMatrixType = matrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }
            if (ConnectedMatrixType != matrixType)
            {
                ConnectedMatrixType = matrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Connected);
            }
        }

        /// <summary>
        /// Event Subscribe
        /// </summary>
        /// <param name="matrixControl">Matrix control</param>
        private void EventSubscribe(IMatrixControl matrixControl)
        {
            // Each handler is removed before it is added, so repeated connects to the same matrix
            // control do not attach it twice; removing a delegate that is not attached has no
            // effect.
            if (matrixControl == null)
                return;

            matrixControl.SubscribeMeter.OnReplyItemsLoaded -= new CustomItemEvent(OnReplyItemsLoaded);
            matrixControl.SubscribeMeter.OnReplyItemsLoaded += new CustomItemEvent(OnReplyItemsLoaded);

            matrixControl.SubscribeMeter.OnReplyTimeout -= new ReplyEvent(OnReplyTimeout);
            matrixControl.SubscribeMeter.OnReplyTimeout += new ReplyEvent(OnReplyTimeout);

            matrixControl.SubscribeMeter.OnReplyError -= new ReplyErrorEvent(OnReplyError);
            matrixControl.SubscribeMeter.OnReplyError += new ReplyErrorEvent(OnReplyError);

            matrixControl.PflManager.OnReplyValue -= new ReplyEvent(OnPflReplyValue);
            matrixControl.PflManager.OnReplyValue += new ReplyEvent(OnPflReplyValue);

            matrixControl.PflManager.OnReplyItemsLoaded -= new CustomItemEvent(OnPflReplyItemsLoaded);
            matrixControl.PflManager.OnReplyItemsLoaded += new CustomItemEvent(OnPflReplyItemsLoaded);

            matrixControl.IndicatorLayoutManager.OnReplyItemsLoaded -= new CustomItemEvent(OnMatrixActivateReplyItemsLoaded);
            matrixControl.IndicatorLayoutManager.OnReplyItemsLoaded += new CustomItemEvent(OnMatrixActivateReplyItemsLoaded);

            matrixControl.IndicatorLayoutManager.OnReplyValue -= new ReplyEvent(OnIndicatorLayoutNotifyValue);
            matrixControl.IndicatorLayoutManager.OnReplyValue += new ReplyEvent(OnIndicatorLayoutNotifyValue);

            matrixControl.IndicatorSettingsManager.OnReplyValue -= new ReplyEvent(OnIndicatorSettingsReplyValue);
            matrixControl.IndicatorSettingsManager.OnReplyValue += new ReplyEvent(OnIndicatorSettingsReplyValue);

            matrixControl.IndicatorSettingsManager.OnReplyItemsLoaded -= new CustomItemEvent(OnMatrixReplyIndicatorSettingsItems);
            matrixControl.IndicatorSettingsManager.OnReplyItemsLoaded += new CustomItemEvent(OnMatrixReplyIndicatorSettingsItems);
            // The load is started last, after its reply handler is attached. Its reply queues
            // IndicatorSettings, which starts the rest of the load chain.
            matrixControl.IndicatorSettingsManager.LoadItems();
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="entity">Entity</param>
        private void OnMatrixActivateReplyItemsLoaded(ICustomItemEntity entity)
        {
            // Layout list replies from IndicatorLayoutManager turn into the ItemsLoaded state.
            StateQueue.AddStateToQueue(MatrixQueueState.ItemsLoaded);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="item">Custom Item</param>
        private void OnIndicatorLayoutNotifyValue(MatrixTypes.ICustomItem item)
        {
            // Only a change to the layout now on screen forces a rebuild. The flag is cleared so
            // the ItemsLoaded handler does not return early.
            if (currentLayout == null || item == null)
                return;
            if (currentLayout.Id == item.Id)
            {
                SetConfigurationLoadedFlag(false);
                StateQueue.AddStateToQueue(MatrixQueueState.ItemsLoaded);
            }
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="matrixCtrl">Matrix Control</param>
        /// <param name="matrixPinItems">List of matrix pins</param>
        private void OnMatrixConfigReply(IMatrixControl matrixCtrl, List<MatrixTypes.MatrixPin> matrixPinItems)
        {
            // The pin list is not used here; button checks read the current output pins again
            // through GetOutputPins.
            StateQueue.AddStateToQueue(MatrixQueueState.ConfigLoaded);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="item">Custom item</param>
        private void OnPflReplyValue(MatrixTypes.ICustomItem item)
        {
            // A single value reply and a full list reply from the PFL manager both lead to the
            // same full PFL refresh.
            StateQueue.AddStateToQueue(MatrixQueueState.PflItemsLoaded);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="entity">Entity</param>
        private void OnPflReplyItemsLoaded(ICustomItemEntity entity)
        {
            // Same state as OnPflReplyValue; the queue handler re-reads every indicator's PFL
            // state.
            StateQueue.AddStateToQueue(MatrixQueueState.PflItemsLoaded);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="entity">Entity</param>
        private void OnMatrixReplyIndicatorSettingsItems(ICustomItemEntity entity)
        {
            // Both the list reply and a value reply from the indicator settings manager lead to
            // the same IndicatorSettings state.
            StateQueue.AddStateToQueue(MatrixQueueState.IndicatorSettings);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="item">Custom Item</param>
        private void OnIndicatorSettingsReplyValue(ICustomItem item)
        {
            // This fires after a save from IndicatorMenuItem_ButtonClick, and it leads to a layout
            // reload and then a rebuild.
            StateQueue.AddStateToQueue(MatrixQueueState.IndicatorSettings);
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="entity">Entity</param>
        private void OnReplyItemsLoaded(ICustomItemEntity entity)
        {
            // Meter values bypass the state queue and are pushed straight to indicators. Matching
            // is by item Id, so several indicators that show the same meter item all get the
            // values; a non-meter item reaches UpdateValues as null.
            foreach (ICustomItem item in entity.Items)
            {
                List<IIndicatorData> indicators = FindIndicators(item.Id);
                foreach (IIndicatorData indicator in indicators)
                    indicator.UpdateValues(item as IMeterItem);
            }
        }

        /// <summary>
        /// Find Indicators
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>List of IIndicatorData</returns>
        private List<IIndicatorData> FindIndicators(String id)
        {
            // Returns a new list, built under layoutLocker, of the current layout's indicators
            // whose meter item Id equals id; with no current layout the list is empty.
            List<IIndicatorData> result = new List<IIndicatorData>();
            lock (layoutLocker)
            {
                if (currentLayout == null)
                    return result;
                foreach (IGroup group in currentLayout.Groups)
                    result.AddRange(group.Indicators.FindAll(item => item.MeterItem.Id == id));
            }
            return result;
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="preset">Custom Item</param>
        /// <param name="error">Message</param>
        private void OnReplyError(MatrixTypes.ICustomItem preset, IReplyError error)
        {
        }

        /// <summary>
        /// Event
        /// </summary>
        /// <param name="item">Custom Item</param>
        private void OnReplyTimeout(MatrixTypes.ICustomItem item)
        {
        }

        /// <summary>
        /// Check Active Matrix
        /// </summary>
        /// <returns>true - if active matrix selected</returns>
        private Boolean CheckActiveMatrix()
        {
            // With no active matrix, shows a warning box and returns false so menu handlers can
            // stop early.
            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl == null)
            {
                MessageBox.Show(RouterManualControl.Properties.Resources.NoActiveMatrix, RouterManualControl.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Update current layout name
        /// </summary>
        private void UpdateLayoutName()
        {
            // Puts the current layout's user name, or the "not selected" resource text, in the
            // toolbar label.
            if (currentLayout == null)
            {
                LayoutNameToolStripItem.Text = RouterManualControl.Properties.Resources.LayoutNotSelected;
                return;
            }
            LayoutNameToolStripItem.Text = currentLayout.UserName;
        }
        /// <summary>
        /// GroupEdit Menu Item Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void GroupEditMenuItem_Click(object sender, EventArgs e)
        {
            // Order matters: splitter sizes are saved before the dialogs, the layout list is
            // fetched through AsyncRequestForm (Cancel stops everything), and LayoutsList gets a
            // clone, so edits in the dialog do not change currentLayout directly.
            if (!CheckActiveMatrix())
                return;

            SaveLastVisibleLayout(ControlsPanel, currentLayout);

            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            AsyncRequestForm requestDlg = new AsyncRequestForm(matrix_ctrl.IndicatorLayoutManager);
            if (DialogResult.Cancel == requestDlg.ShowDialog(this))
                return;

            LayoutsList list = new LayoutsList(matrix_ctrl, UserSettings);
            list.SelectedLayoutItem = (currentLayout != null) ? currentLayout.Clone() as ILayoutItem : null;
            list.ShowDialog(this);
            // The old layout's meters are unsubscribed and its sizes saved again. The display is
            // rebuilt only when a different layout Id was chosen, or when there was none before.
            // Example: current "A" and chosen "B" rebuilds; choosing "A" or nothing keeps the
            // existing controls.
            RemoveItemsFromSubscribe(currentLayout);
            SaveLastVisibleLayout(ControlsPanel, currentLayout);
            if ((currentLayout != null && list.SelectedLayoutItem != null && currentLayout.Id != list.SelectedLayoutItem.Id) ||
                (currentLayout == null && list.SelectedLayoutItem != null))
            {
                UpdateCurrentLayout(list.SelectedLayoutItem);
                RebuildControls(matrix_ctrl, currentLayout, defaultIndicatorSettings);
            }
            // The subscription is re-added for whatever layout is current now, new or unchanged,
            // and the button states are refreshed against it.
            AddItemsToSubscribe(currentLayout);
            SubcribeToValues();
            UpdateButtonsState(matrix_ctrl, currentLayout);
        }

        /// <summary>
        /// Set default layout
        /// </summary>
        private void SetDefaultLayout()
        {
            // Picks the layout whose Id equals UserSettings.DefaultLayoutId among the loaded
            // layout items. If none matches, currentLayout becomes null and the label shows the
            // "not selected" text.
            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix_ctrl == null)
                return;
            ILayoutItem defaultLayout = matrix_ctrl.IndicatorLayoutManager.Items.Find(item =>
            {
                ILayoutItem layout = item as ILayoutItem;
                if (layout == null)
                    return false;
                return layout.Id == UserSettings.DefaultLayoutId;
            }) as ILayoutItem;
            lock (layoutLocker)
                currentLayout = defaultLayout;
            UpdateLayoutName();
        }

        /// <summary>
        /// Update Current Layout
        /// </summary>
        /// <param name="usedLayout">Used Layout</param>
        private void UpdateCurrentLayout(ILayoutItem usedLayout)
        {
            // Re-resolves the layout by Id from the manager's current items, so the held object is
            // replaced by the freshly loaded instance. A null argument or an Id that is no longer
            // present yields null.
            try
            {
                IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
                if (matrix == null)
                {
                    currentLayout = null;
                    return;
                }

                ILayoutItem foundLayout = matrix.IndicatorLayoutManager.Items.Find(item =>
                    {
                        ILayoutItem layout = item as ILayoutItem;
                        if (layout == null)
                            return false;
                        return ((usedLayout != null) && (layout.Id == usedLayout.Id));
                    }) as ILayoutItem;
                lock (layoutLocker)
                {
                    currentLayout = foundLayout;
                }
            }
            finally
            {
                // Runs on every path, including the early return when there is no matrix, so the
                // label always matches currentLayout.
                UpdateLayoutName();
            }
        }

        /// <summary>
        /// Get Subscribe Items
        /// </summary>
        /// <param name="layoutItem">Layout Item</param>
        /// <returns>List of Custom Items</returns>
        private List<ICustomItem> GetSubscribeItems(ILayoutItem layoutItem)
        {
            // Each meter item is cloned and stamped with this plugin's UniqueId as OwnerId, which
            // tags the subscription request with this window without changing the items held by
            // the layout. A null layout gives an empty list.
            List<ICustomItem> result = new List<ICustomItem>();
            if (layoutItem == null)
                return result;

            List<IGroup> groups = layoutItem.Groups;
            foreach (IGroup group in groups)
                foreach (IIndicatorData indicator in group.Indicators)
                {
                    IMeterItem item = indicator.MeterItem.Clone() as IMeterItem;
                    item.OwnerId = PluginSite.UniqueId;
                    result.Add(item);
                }
            return result;
        }

        /// <summary>
        /// Add Need Items To Cache
        /// </summary>
        /// <param name="layoutItem">Layout Item</param>
        private void AddItemsToSubscribe(ILayoutItem layoutItem)
        {
            IMatrixControl matrixCtrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrixCtrl == null)
                return;
            List<ICustomItem> items = GetSubscribeItems(layoutItem);
            // Adding to the subscription and Subscribe() are separate calls; callers follow this
            // with SubcribeToValues.
            matrixCtrl.SubscribeMeter.AddToSubscribe(items);
        }

        /// <summary>
        /// Remove Need Items From Cache
        /// </summary>
        /// <param name="layoutItem">Layout Item</param>
        private void RemoveItemsFromSubscribe(ILayoutItem layoutItem)
        {
            IMatrixControl matrixCtrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrixCtrl == null)
                return;
            List<ICustomItem> items = GetSubscribeItems(layoutItem);
            // Builds the same cloned, owner-stamped items as AddItemsToSubscribe, so the removal
            // matches what was added for that layout.
            matrixCtrl.SubscribeMeter.RemoveFromSubscribe(items);
        }

        private void SubcribeToValues()
        {
            IMatrixControl matrixCtrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrixCtrl == null)
                return;
            // Sends the accumulated subscription for the active matrix control.
            matrixCtrl.SubscribeMeter.Subscribe();
        }

        /// <summary>
        /// Takes the largest text font height over each group's common settings and the indicators
        /// that override them, then doubles it. Example: group fonts 13 and 12 and one overriding
        /// indicator at 16 give 32; no groups give 0.
        /// </summary>
        private int GetMaxIndicatorTitleFontHeight(List<IGroup> groups)
        {
            int result = 0;

            foreach (IGroup group in groups)
            {
                result = Math.Max(result, group.IndicatorSettings.TextFont.Height);

                foreach (IIndicatorData data in group.Indicators)
                {
                    if (data.IndicatorSettings.OverrideCmnSettings)
                        result = Math.Max(result, data.IndicatorSettings.TextFont.Height);
                }
            }
            return result * 2;
        }

        /// <summary>
        /// Rebuild Controls
        /// </summary>
        /// <param name="matrix">Matrix</param>
        /// <param name="layoutItem">Layout Item</param>
        /// <param name="settings">Common Indicator Settings</param>
        private void RebuildControls(IMatrixControl matrix, ILayoutItem layoutItem, ICommonIndicatorSettings settings)
        {
            // Builds into ControlsPanel, which is also the panel SaveLastVisibleLayout walks.
            AddControlToPanel(ControlsPanel, matrix, layoutItem, settings);
        }

        /// <summary>
        /// Clear Panel
        /// </summary>
        private void ClearPanel(Panel parent)
        {
            parent.Controls.Clear();
        }

        /// <summary>
        /// Add Control To Panel
        /// </summary>
        /// <param name="parent">Control</param>
        /// <param name="layoutItem">Layout</param>
        private void AddControlToPanel(Panel parent, IMatrixControl matrix, ILayoutItem layoutItem, ICommonIndicatorSettings settings)
        {
            // With no layout the panel is just emptied. Otherwise groups are laid out as a chain
            // of nested split containers, with each group in Panel1 of its own container.
            if (layoutItem == null)
            {
                ClearPanel(parent);
                return;
            }

            List<IGroup> groups = layoutItem.Groups;

            // Controls from a previous build are removed before the new chain is added.
            parent.Controls.Clear();

            int maxHeight = GetMaxIndicatorTitleFontHeight(groups);

            SplitContainer cont = CreateSplitContainer();
            parent.Controls.Add(cont);
            SplitterPanel panel1 = cont.Panel1;
            SplitterPanel panel2 = cont.Panel2;
            SplitterPanel currentPanel = panel1;
            Point currentPoint = new Point(0, 0);
            // Trace for 3 groups: G0 goes into C1.Panel1 and C2 into C1.Panel2; G1 goes into
            // C2.Panel1 and C3 into C2.Panel2; G2 goes into C3.Panel1, and C3.Panel2 stays empty.
            for (int i = 0; i < groups.Count; ++i)
            {
                // currentPoint is never moved, so each group is given the full size of its panel
                // at the origin.
                Rectangle rect = new Rectangle(currentPoint, currentPanel.Size);
                IndicatorGroup ctrl = new IndicatorGroup(matrix, groups[i], settings, rect, maxHeight);
                // The group Id in Tag is what WalkAndSaveSplittersDistance reads back when it
                // saves sizes.
                ctrl.Tag = groups[i].Id;

                // Saved sizes for this layout and group: Height becomes the group's inner splitter
                // distance, and Width becomes the container's splitter distance only when strictly
                // inside the allowed range. Example: container width 500 with minimums 10 and 0
                // accepts 200 but rejects 10 and 600. Exceptions from setting it are swallowed so
                // the build goes on.
                ILayoutSettings temp = LayoutSetManager.GetSettings(layoutItem.Id, groups[i].Id);
                if (temp != null && (temp is LayoutSettings))
                {
                    ctrl.SplitterDistance = (temp as LayoutSettings).Height;
                    try
                    {
                        int width = (temp as LayoutSettings).Width;
                        if ((cont.Panel1MinSize < width) && (width < cont.Width - cont.Panel2MinSize))
                            cont.SplitterDistance = width;
                    }
                    catch { }
                }
                else
                {
                    // With no saved entry, the group's own width becomes the starting splitter
                    // distance, under the same range check.
                    try
                    {
                        int width = ctrl.Size.Width;
                        if ((cont.Panel1MinSize < width) && (width < cont.Width - cont.Panel2MinSize))
                            cont.SplitterDistance = width;
                    }
                    catch { }
                }
                currentPanel.Controls.Add(ctrl);

                // Counts the groups from i onward; while two or more remain, a new container is
                // nested in Panel2 for the next group.
                int leftIndicatorCount = groups.Count - i;
                if (leftIndicatorCount >= 2)
                {
                    cont = CreateSplitContainer();
                    panel2.Controls.Add(cont);
                    panel1 = cont.Panel1;
                    panel2 = cont.Panel2;
                    currentPanel = panel1;
                }
                else
                    currentPanel = panel2;
            }
        }

        /// <summary>
        /// Create Split Container
        /// </summary>
        /// <returns>Split Container</returns>
        private SplitContainer CreateSplitContainer()
        {
            // Panel1 is fixed, so on resize each group keeps its width and the extra space goes to
            // Panel2, which holds the rest of the chain.
            return new SplitContainer()
            {
                Dock = DockStyle.Fill,
                Panel1MinSize = 10,
                Panel2MinSize = 0,
                FixedPanel = FixedPanel.Panel1,
            };
        }

        private void SaveLastVisibleLayout(Panel parentCtrl, ILayoutItem layoutItem)
        {
            if (layoutItem == null)
                return;

            // Entries for this layout are cleared before re-walking, so groups no longer shown
            // leave no old sizes. An empty panel leaves the layout with no saved entries.
            string layoutId = layoutItem.Id;
            LayoutSetManager.Clear(layoutId);
            if (parentCtrl.Controls.Count == 0)
                return;

            WalkAndSaveSplittersDistance(parentCtrl.Controls[0], layoutItem);
        }

        /// <summary>
        /// Retrieves Splitters Widths and Group Heights from the current layout's controls and saves them into the LayoutSetManager
        /// </summary>
        /// <param name="parent">Starting point for retrieving data</param>
        /// <param name="layoutItem">Current layout</param>
        private void WalkAndSaveSplittersDistance(Control parent, ILayoutItem layoutItem)
        {
            // Walks the chain built by AddControlToPanel. For a group in Panel1, the container's
            // splitter distance is saved as Width and the group's own splitter distance as Height,
            // keyed by the group Id in Tag. Anything other than a split container ends the walk.
            SplitContainer splitCont = parent as SplitContainer;

            if (splitCont == null)
                return;

            string layoutId = layoutItem.Id;

            if (splitCont.Panel1.Controls.Count != 0)
            {
                Control ctrl = splitCont.Panel1.Controls[0];
                if (ctrl is IndicatorGroup)
                {
                    LayoutSetManager.AddSettings(layoutId, new LayoutSettings()
                        {
                            Id = (ctrl as IndicatorGroup).Tag as String,
                            Width = splitCont.SplitterDistance,
                            Height = (ctrl as IndicatorGroup).SplitterDistance
                        });
                }
            }

            // Panel2 holds either a group, which is saved the same way, or the next container,
            // which is walked recursively.
            if (splitCont.Panel2.Controls.Count != 0)
            {
                Control ctrl = splitCont.Panel2.Controls[0];
                if (ctrl is IndicatorGroup)
                {
                    LayoutSetManager.AddSettings(layoutId, new LayoutSettings()
                        {
                            Id = (ctrl as IndicatorGroup).Tag as String,
                            Width = splitCont.SplitterDistance,
                            Height = (ctrl as IndicatorGroup).SplitterDistance
                        });
                }
                else if (ctrl is SplitContainer)
                {
                    WalkAndSaveSplittersDistance(ctrl, layoutItem);
                }
            }
        }

        /// <summary>
        /// Indicator Menu Item Click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void IndicatorMenuItem_ButtonClick(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
                return;

            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            // A clone of the default settings is edited, so Cancel leaves defaultIndicatorSettings
            // untouched. If there is no default yet, fresh settings get a new GUID string as Id.
            ICommonIndicatorSettings settings = (defaultIndicatorSettings != null) ? (defaultIndicatorSettings.Clone() as ICommonIndicatorSettings) : null;
            if (settings == null)
            {
                settings = new CommonIndicatorSettings();
                settings.Id = Guid.NewGuid().ToString();
            }

            // The layout part and the meter part of the settings are edited together in one
            // multi-object property editor.
            List<ISettingsObject> objects = new List<ISettingsObject>();
            objects.Add(settings.IndicatorLayoutSettings);
            objects.Add(settings.IndicatorMeterSettings);
            using (MultiplyPropertyEditor form = new MultiplyPropertyEditor())
            {
                form.Text = RouterManualControl.Properties.Resources.IndicatorSettingsEditor;
                form.Tune(objects);
                if (DialogResult.Cancel == form.ShowDialog())
                    return;

                // After OK, the current sizes are saved and the flag cleared before the save
                // request goes out, so the layout reload that follows the settings reply rebuilds
                // the groups with the new settings.
                SaveLastVisibleLayout(ControlsPanel, currentLayout);
                SetConfigurationLoadedFlag(false);
                settings.State = ItemState.Updating;
                matrix_ctrl.IndicatorSettingsManager.TrySaveItem(settings);
            }
        }

        /// <summary>
        /// Windows Forms timer ticks run on the UI thread, so every queued state handler below runs
        /// there.
        /// </summary>
        private void OnUpdateUITimer(Object sender, EventArgs e)
        {
            StateQueue.CheckQueueState();
        }

        /// <summary>
        /// Event. Handles the OnMatrixStateConnectedEvent of the StateQueue control.
        /// </summary>
        private void OnMatrixStateConnectedEvent()
        {
            // The matrix can be gone by the time the queued state is handled; in that case the
            // state becomes Disconnected.
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }
            
            // Clearing the flag lets the ItemsLoaded state reached through EventSubscribe's load
            // chain build the controls.
            SetConfigurationLoadedFlag(false);
            ConnectedMatrixType = matrix.Settings.ActiveMatrixType;
            EventSubscribe(matrix);
            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
        }

        /// <summary>
        /// Event. Handles the OnMatrixStateDisconnectedEvent of the StateQueue control.
        /// </summary>
        private void OnMatrixStateDisconnectedEvent()
        {
            // Resets the display to the no-matrix state. UpdateCurrentLayout(null) drops the
            // layout and sets the "not selected" label.
            ConnectedMatrixType = ActiveMatrixType.None;
            ClearPanel(ControlsPanel);
            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
            UpdateCurrentLayout(null);
        }

        /// <summary>
        /// Event. Handles the OnMatrixStateItemsLoadedEvent of the StateQueue control.
        /// </summary>
        private void OnMatrixStateItemsLoadedEvent()
        {
            // Skipped while the flag is set, so extra layout-list replies after a build do not
            // rebuild.
            if (ConfigurationWasLoaded())
                return;

            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix_ctrl == null)
            {
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }

            // On the first build the user's default layout is chosen; after that, the current
            // layout is re-resolved by Id against the freshly loaded items.
            if (currentLayout == null)
            {
                SetDefaultLayout();
            }
            else
            {
                UpdateCurrentLayout(currentLayout);
            }
            RebuildControls(matrix_ctrl, currentLayout, defaultIndicatorSettings);
            AddItemsToSubscribe(currentLayout);
            SubcribeToValues();
            // The config request's reply queues ConfigLoaded, which sets button states once the
            // routing is known. The flag is set last, after the build and subscription.
            matrix_ctrl.GetConfigRequest();
            SetConfigurationLoadedFlag(true);
        }

        /// <summary>
        /// Event. Handles the OnMatrixStateConfigLoadedEvent of the StateQueue control.
        /// </summary>
        private void OnMatrixStateConfigLoadedEvent()
        {
            // Button states need both a matrix and a layout; UpdateButtonsState itself ignores a
            // null layout.
            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix_ctrl == null) return;
            UpdateButtonsState(matrix_ctrl, currentLayout);
        }

        /// <summary>
        /// Event. Handles the OnMatrixPflItemsLoadedEvent of the StateQueue control.
        /// </summary>
        private void OnMatrixPflItemsLoadedEvent()
        {
            // Sets each indicator's PFL mark from PflHelper.IsActivePfl for that indicator's pin,
            // whichever PFL event triggered it.
            IMatrixControl matrixCtrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrixCtrl == null) return;
            
            if (currentLayout == null) 
                return;
            
            foreach (IGroup group in currentLayout.Groups)
            {
                foreach (IIndicatorData indicator in group.Indicators)
                {
                    indicator.SetPfl(PflHelper.IsActivePfl(matrixCtrl, indicator.Pin));
                }
            }
        }


        /// <summary>
        /// The first indicator settings item, if any, becomes the default; with no items the
        /// previous default is kept. Loading layouts next continues the chain toward ItemsLoaded.
        /// </summary>
        private void OnMatrixIndicatorSettingsEvent()
        {
            IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix_ctrl == null)
                return;
            ICustomItemManager manager = matrix_ctrl.IndicatorSettingsManager;
            if (manager != null && manager.Items.Count > 0)
                defaultIndicatorSettings = manager.Items[0] as ICommonIndicatorSettings;
            matrix_ctrl.IndicatorLayoutManager.LoadItems();
        }

        /// <summary>
        /// Update buttons state
        /// </summary>
        private void UpdateButtonsState(IMatrixControl matrix, ILayoutItem layoutItem)
        {
            // The output pins are fetched once and shared by every button check in the layout.
            if (matrix == null || layoutItem == null)
                return;

            List<IGroup> groups = layoutItem.Groups;
            List<MatrixTypes.MatrixPin> pins = matrix.GetOutputPins();
            foreach (IGroup group in groups)
            {
                foreach (IButtonData button in group.Buttons)
                    button.SendCommutationEvent(CheckButtonState(matrix, button, pins));
            }
        }

        /// <summary>
        /// Check button state
        /// </summary>
        /// <param name="matrix">Matrix</param>
        /// <param name="item">Button data</param>
        /// <param name="pins">Matrix pins</param>
        /// <returns>true - if commutation is exists</returns>
        private Boolean CheckButtonState(IMatrixControl matrix, IButtonData item, List<MatrixTypes.MatrixPin> pins)
        {
            // Chooses the check by action kind: a single route, a preset or a macro. Any other
            // action kind, or none, counts as not active.
            if (matrix == null)
                return false;

            ITaskAction action = item.Action;
            if (action == null)
                return false;
            if (action is ICommutationAction)
                return CheckCommutation(action as ICommutationAction, pins);
            if (action is IPresetAction)
                return CheckGroupCommutation(GetCommutationsFromPreset(matrix, action as IPresetAction), pins);
            if (action is IMacrosAction)
                return CheckGroupCommutation(GetCommutationsFromMacros(matrix, action as IMacrosAction), pins);
            return false;
        }

        /// <summary>
        /// Check commutation
        /// </summary>
        /// <param name="action">Commutation Action</param>
        /// <param name="pins">Matrix pins</param>
        /// <returns>true - if commutation is exists</returns>
        private Boolean CheckCommutation(ICommutationAction action, List<MatrixTypes.MatrixPin> pins)
        {
            // A route counts as active when the matrix output pin with the action's output Id is
            // mixed from the action's input Id. Example: out "O3" with input "I7" is true when pin
            // O3 has MatrixMixId "I7", and false for "I2" or when O3 is absent.
            if (action.OutputPin == null)
                return false;

            MatrixTypes.MatrixPin pin = pins.Find(item => item.Id == action.OutputPin.Id);
            if (pin == null)
                return false;

            if (action.InputPin == null)
                return false;

            return pin.MatrixMixId == action.InputPin.Id;
        }
        private Boolean CheckGroupCommutation(List<ICommutationAction> actions, List<MatrixTypes.MatrixPin> pins)
        {
            // Routes are grouped by output Id, and a later route to the same output replaces an
            // earlier one. Example: O1←I1, O1←I2, O2←I5 checks only O1←I2 and O2←I5, and is true
            // only if both are active. An empty route list or pin list gives false.
            if (pins.Count == 0 || actions.Count == 0)
                return false;

            Dictionary<String, ICommutationAction> commutations = new Dictionary<string,ICommutationAction>();
            foreach (ICommutationAction action in actions)
            {
                String key = action.OutputPin.Id;
                if (commutations.ContainsKey(key))
                    commutations[key] = action;
                else
                    commutations.Add(key, action);
            }

            foreach (KeyValuePair<String, ICommutationAction> commutation in commutations)
            {
                if (!CheckCommutation(commutation.Value, pins))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Get commutations from preset
        /// </summary>
        /// <param name="matrix">Matrix</param>
        /// <param name="action">Preset action</param>
        /// <returns>Commutation list</returns>
        private List<ICommutationAction> GetCommutationsFromPreset(IMatrixControl matrix, IPresetAction action)
        {
            // Looks the preset up by Id in PresetManager instead of using the object held by the
            // action, so the stored route list is the one checked. No matrix, no preset reference
            // or no match gives an empty list.
            List<ICommutationAction> result = new List<ICommutationAction>();
            if (matrix == null || action.Preset == null)
                return result;

            List<MatrixTypes.ICustomItem> collection = new List<MatrixTypes.ICustomItem>(matrix.PresetManager.Items.Collections());
            MatrixTypes.ICustomItem item = collection.Find(it => it.Id == action.Preset.Id);
            if (item == null)
                return result;
            PresetItem preset = item as PresetItem;
            if (preset == null)
                return result;
            foreach (Commutation commutation in preset.CommutationList)
                result.Add(commutation.GetAsCommutationAction());
            return result;
        }

        /// <summary>
        /// Gets the commutations from macros.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="action">The action.</param>
        /// <returns>Commutation list</returns>
        private List<ICommutationAction> GetCommutationsFromMacros(IMatrixControl matrix, IMacrosAction action)
        {
            // Each preset named in the macro is looked up by Id in PresetManager; missing ones and
            // non-preset items are skipped. Routes are added in macro order, so in
            // CheckGroupCommutation a later preset wins on a shared output.
            List<ICommutationAction> result = new List<ICommutationAction>();
            if (matrix == null || action.Macros == null)
                return result;

            List<MatrixTypes.ICustomItem> collection = new List<MatrixTypes.ICustomItem>(matrix.MacrosManager.Items.Collections());
            MatrixTypes.ICustomItem item = collection.Find(it => it.Id == action.Macros.Id);
            if (item == null)
                return result;
            MacrosItem macros = item as MacrosItem;
            if (macros == null)
                return result;
            List<MatrixTypes.ICustomItem> presetCollection = new List<MatrixTypes.ICustomItem>(matrix.PresetManager.Items.Collections());
            foreach (PresetItem preset in macros.Presets)
            {
                MatrixTypes.ICustomItem tempItem = presetCollection.Find(it => it.Id == preset.Id);
                if (tempItem == null)
                    continue;
                PresetItem item2 = tempItem as PresetItem;
                if (item2 == null)
                    continue;
                foreach (Commutation commutation in item2.CommutationList)
                    result.Add(commutation.GetAsCommutationAction());
            }
            return result;
        }

        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check mark follows the new visibility, and SaveSettings writes it back.
            StatusBarStrip.Visible = !StatusBarStrip.Visible;
            StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // While a saved window size is pending, nothing happens until both dimensions reach
            // it; then it is dropped and the groups are rebuilt once, so saved splitter widths
            // pass the range check against the full size. Example: saved 800×600 ignores 640×480
            // and rebuilds at 800×600 or larger.
            if (WndSizeSettings != null && WndSizeSettings.Width <= this.Width && WndSizeSettings.Height <= this.Height)
            {
                WndSizeSettings = null;
                IMatrixControl matrix_ctrl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
                if (matrix_ctrl != null)
                {
                    RebuildControls(matrix_ctrl, currentLayout, defaultIndicatorSettings);
                    UpdateButtonsState(matrix_ctrl, currentLayout);
                }
            }
        }

        /// <summary>
        /// Recursively invalidates the nested containers in both panels before the container
        /// itself; anything that is not a split container stops the walk.
        /// </summary>
        private void InvalidateSplitContainer(SplitContainer splitCont)
        {
            if (splitCont == null)
                return;

            foreach (Control ctrl in splitCont.Panel1.Controls)
                InvalidateSplitContainer(ctrl as SplitContainer);
            foreach (Control ctrl in splitCont.Panel2.Controls)
                InvalidateSplitContainer(ctrl as SplitContainer);
            splitCont.Invalidate();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds the UI timer, so disposing this container in Dispose also disposes the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private StatusStrip StatusBarStrip;
        private ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Starts red with white text; MatrixStatusView changes it when the matrix connects or
        /// disconnects.
        /// </summary>
        private ToolStripStatusLabel MatrixToolStripStatusLabel;
        private ToolStrip MainToolStrip;
        private Panel ControlsPanel;
        /// <summary>
        /// Drives the state queue; the designer code enables it with a 40 ms interval.
        /// </summary>
        private System.Windows.Forms.Timer UpdateUITimer;
        private ToolStripButton GroupEditMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Shows the current layout's name, set by UpdateLayoutName.
        /// </summary>
        private ToolStripLabel LayoutNameToolStripItem;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem ToolBarToolStripMenuItem;
        private ToolStripMenuItem StatusBarToolStripMenuItem;
        private ToolStripSeparator toolStripButton1;
        private ToolStripMenuItem IndicatorsToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components in the designer container are disposed here; the base class
            // then disposes the control tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the toolbar, status bar and panel get their localized texts and
        /// placement from the resource file, and the timer is created inside the components
        /// container so it is disposed with the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RouterMeterControlPlugin));
            this.StatusBarStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.MatrixToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.GroupEditMenuItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.IndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripSeparator();
            this.LayoutNameToolStripItem = new System.Windows.Forms.ToolStripLabel();
            this.ControlsPanel = new System.Windows.Forms.Panel();
            this.UpdateUITimer = new System.Windows.Forms.Timer(this.components);
            this.StatusBarStrip.SuspendLayout();
            this.MainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // StatusBarStrip
            // 
            this.StatusBarStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.MatrixToolStripStatusLabel});
            resources.ApplyResources(this.StatusBarStrip, "StatusBarStrip");
            this.StatusBarStrip.Name = "StatusBarStrip";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // MatrixToolStripStatusLabel
            // 
            this.MatrixToolStripStatusLabel.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.MatrixToolStripStatusLabel, "MatrixToolStripStatusLabel");
            this.MatrixToolStripStatusLabel.ForeColor = System.Drawing.Color.White;
            this.MatrixToolStripStatusLabel.Name = "MatrixToolStripStatusLabel";
            // 
            // MainToolStrip
            // 
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.GroupEditMenuItem,
            this.toolStripSeparator1,
            this.toolStripDropDownButton1,
            this.toolStripButton1,
            this.LayoutNameToolStripItem});
            resources.ApplyResources(this.MainToolStrip, "MainToolStrip");
            this.MainToolStrip.Name = "MainToolStrip";
            // 
            // GroupEditMenuItem
            // 
            this.GroupEditMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.GroupEditMenuItem, "GroupEditMenuItem");
            this.GroupEditMenuItem.Name = "GroupEditMenuItem";
            this.GroupEditMenuItem.Click += new System.EventHandler(this.GroupEditMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IndicatorsToolStripMenuItem,
            this.ToolBarToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // IndicatorsToolStripMenuItem
            // 
            this.IndicatorsToolStripMenuItem.Name = "IndicatorsToolStripMenuItem";
            resources.ApplyResources(this.IndicatorsToolStripMenuItem, "IndicatorsToolStripMenuItem");
            this.IndicatorsToolStripMenuItem.Click += new System.EventHandler(this.IndicatorMenuItem_ButtonClick);
            // 
            // ToolBarToolStripMenuItem
            // 
            this.ToolBarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBarToolStripMenuItem});
            this.ToolBarToolStripMenuItem.Name = "ToolBarToolStripMenuItem";
            resources.ApplyResources(this.ToolBarToolStripMenuItem, "ToolBarToolStripMenuItem");
            // 
            // StatusBarToolStripMenuItem
            // 
            this.StatusBarToolStripMenuItem.Checked = true;
            this.StatusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.StatusBarToolStripMenuItem.Name = "StatusBarToolStripMenuItem";
            resources.ApplyResources(this.StatusBarToolStripMenuItem, "StatusBarToolStripMenuItem");
            this.StatusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton1.Name = "toolStripButton1";
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            // 
            // LayoutNameToolStripItem
            // 
            this.LayoutNameToolStripItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.LayoutNameToolStripItem, "LayoutNameToolStripItem");
            this.LayoutNameToolStripItem.Name = "LayoutNameToolStripItem";
            // 
            // ControlsPanel
            // 
            resources.ApplyResources(this.ControlsPanel, "ControlsPanel");
            this.ControlsPanel.Name = "ControlsPanel";
            // 
            // UpdateUITimer
            // 
            this.UpdateUITimer.Enabled = true;
            this.UpdateUITimer.Interval = 40;
            this.UpdateUITimer.Tick += new System.EventHandler(this.OnUpdateUITimer);
            // 
            // RouterMeterControlPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ControlsPanel);
            this.Controls.Add(this.MainToolStrip);
            this.Controls.Add(this.StatusBarStrip);
            this.DoubleBuffered = true;
            this.Name = "RouterMeterControlPlugin";
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            this.StatusBarStrip.ResumeLayout(false);
            this.StatusBarStrip.PerformLayout();
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
