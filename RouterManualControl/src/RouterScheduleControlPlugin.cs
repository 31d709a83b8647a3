/*
 * Shows the active router matrix's schedule for a span of days in a virtual-mode grid, and lets
 * the operator add, edit, remove, disable or re-enable actions through the matrix's schedule
 * manager. Reply callbacks fill or merge ScheduleItemsTemp under UpdateLocker and queue a state in
 * StateQueue. A one-second UI timer checks that queue, and the state handlers copy the list into
 * ScheduleItems, rebuild the grid and re-enable navigation. SelectedDateTime and the two day
 * offsets set the requested period and also filter incoming items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Unisex;
using Solrovan.Sys;
using Solrovan.Plugins;
using RouterManualControl.CmnSettings;
using RouterManualControl.Templates;
using RouterManualControl.CommonForms;

namespace RouterManualControl
{
    /// <summary>
    /// A WinForms UserControl hosted as a plugin window. It reads the active matrix through the
    /// static RouterMatrixManager.MatrixManager throughout, and it does nothing useful until
    /// SetSite has given it a site.
    /// </summary>
    [DependsFrom(typeof(RouterMatrixManager))]
    public class RouterScheduleControlPlugin : UserControl, IBasePlugin, IWindowPlugin
    {
        /// <summary>
        /// These Windows message numbers are checked in WndProc to record the time of the
        /// operator's last mouse click.
        /// </summary>
        const int WM_PARENTNOTIFY = 0x210;  // WM_PARENTNOTIFY
        const int WM_LBUTTONDOWN = 0x201;   // Left button down
        const int WM_RBUTTONDOWN = 0x204;   // Right button down

        /// <summary>
        /// Holds the period the server actually loaded when it differs from the one requested. Both
        /// ends must be set for the warning to show.
        /// </summary>
        private class SchedulePeriodLoaded
        {
            //final loaded
            public DateTime? realBeginTime = null;
            public DateTime? realEndTime = null;

            /// <summary>
            /// The only caller is OnMatrixStatePartialPeriodLoadedEvent. If SelectScheduleItems
            /// cleared the record between the reply and the handling of the queued state, this
            /// returns false and no stale warning appears.
            /// </summary>
            public bool HasValues()
            {
                return realBeginTime.HasValue && realEndTime.HasValue;
            }

            /// <summary>
            /// Called by SelectScheduleItems for each new request, so a warning only ever refers to
            /// the latest reply.
            /// </summary>
            public void Clear()
            {
                realBeginTime = realEndTime = realEndTime = null;
            }
        }

        /// <summary>
        /// Wraps a schedule item for one grid row. The description is flattened to a single line
        /// once, at construction.
        /// </summary>
        private class ScheduleItemView
        {
            private IScheduleItem scheduleItem = null;
            /// <summary>
            /// Set by SetPlayingPositionText on at most one view per grid rebuild. StatusName and
            /// OnCellFormatting read it to show the next action.
            /// </summary>
            private bool nextPlayedItem = false;
            private string description = String.Empty;

            /// <summary>
            /// Description must not be null here, because TrimStart is called on it directly. For
            /// example, "\r\n Line one \r\nLine two\r\nLine three" loses its leading break and
            /// space, then becomes "Line one, Line two\r\nLine three", and finally "Line one, Line
            /// two Line three".
            /// </summary>
            public ScheduleItemView(IScheduleItem schedule)
            {
                scheduleItem = schedule;
                //trim new lines
                description = scheduleItem.Description.TrimStart(new char[] { '\r', '\n', (char)32 });
                //if it's multiline make it single line with comma separator
                description = description.Replace(" \r\n", ", ");
                //all other new lines are spaces
                description = description.Replace("\r\n", " ");
            }

            public IScheduleItem ScheduleItem
            {
                get
                {
                    return scheduleItem;
                }
            }

            public bool IsNextPlayedItem
            {
                get
                {
                    return nextPlayedItem;
                }
                set
                {
                    nextPlayedItem = value;
                }
            }

            public void UpdateScheduleItem(IScheduleItem schedule)
            {
                // A replaced item is no longer assumed to be the next one; the flag is set again
                // by SetPlayingPositionText.
                scheduleItem = schedule;

                nextPlayedItem = false;
            }

            /// <summary>
            /// Modifiers and disabled template items share the pen icon. Unknown types get the
            /// question icon.
            /// </summary>
            public Bitmap ItemType
            {
                get
                {
                    switch (ExecType)
                    {
                        case ExecType.ExecTypeTemplateItem:
                            {
                                return Properties.Resources.schedule;
                            }
                        case ExecType.ExecTypeScheduleModifier:
                        case ExecType.ExecTypeDisabledTemplateItem:
                            {
                                return Properties.Resources.pen;
                            }
                        case ExecType.ExecTypeManualAction:
                            {
                                return Properties.Resources.hand;
                            }
                    }
                    return Properties.Resources.question;
                }
            }

            public string StatusName
            {
                get
                {
                    // ExecResult values outside the four listed cases fall through to the empty
                    // string at the end.
                    switch (scheduleItem.ExecResult)
                    {
                        case ExecResult.None:
                            {
                                // A waiting item shows as Next only while it is flagged as the
                                // next action.
                                return nextPlayedItem ? Properties.Resources.Next : Properties.Resources.Waiting;
                            }
                        case ExecResult.Skipped:
                            {
                                return Properties.Resources.Disabled;
                            }
                        case ExecResult.Succeeded:
                            {
                                return Properties.Resources.Succeeded;
                            }
                        case ExecResult.Failed:
                            {
                                return Properties.Resources.Failed;
                            }
                    }
                    return "";
                }
            }

            public string StartTime
            {
                get
                {
                    // Formatted with the current culture's default DateTime pattern, so the grid
                    // column holds text rather than a date value.
                    return scheduleItem.StartTime.ToString();
                }
            }

            public string UserName
            {
                get
                {
                    return scheduleItem.UserName;
                }
            }

            public string Description
            {
                get
                {
                    return description;
                }
            }

            public ExecType ExecType
            {
                get
                {
                    return scheduleItem.ExecType;
                }
            }
        }

        /// <summary>
        /// Orders views by start time. A view without an item compares as equal.
        /// </summary>
        private class SortScheduleItemByDate : IComparer<ScheduleItemView>
        {           
            public int Compare(ScheduleItemView item1, ScheduleItemView item2)
            {
                IScheduleItem schedItem1 = item1.ScheduleItem;
                IScheduleItem schedItem2 = item2.ScheduleItem;

                if (schedItem1 == null || schedItem2 == null)
                {
                    return 0;
                }

                // Ascending order: an earlier StartTime gives a negative result.
                return schedItem1.StartTime.CompareTo(schedItem2.StartTime);
            }
        }

        /// <summary>
        /// Holds NextActionPositionOffset and the auto-watch options. It is loaded in LoadSettings,
        /// passed to the settings dialog, and saved again after that dialog is confirmed.
        /// </summary>
        private ScheduleCtrlSettings Settings = new ScheduleCtrlSettings();

        /// <summary>
        /// Grid rows map to this list by index, one view per row. It is rebuilt only by
        /// SetScheduleItems and emptied by ClearScheduleItems, and both are called without
        /// UpdateLocker.
        /// </summary>
        private List<ScheduleItemView> ScheduleItems = new List<ScheduleItemView>();

        /// <summary>
        /// Staging list written by UpdateScheduleList from reply callbacks. Every item in it passed
        /// IsAvailableToLoad when it was added or replaced, and the list is re-sorted by start time
        /// after each change.
        /// </summary>
        private List<IScheduleItem> ScheduleItemsTemp = new List<IScheduleItem>();

        /// <summary>
        /// Set in SetSite and cleared in Shutdown. LoadSettings, SaveSettings and the settings
        /// dialog handler all persist through it.
        /// </summary>
        private IPluginSite PluginSite;

        /// <summary>
        /// Carries state changes from reply callbacks and matrix events to the UI. A state added
        /// here is acted on only when the timer checks the queue.
        /// </summary>
        private MatrixStateQueue StateQueue = new MatrixStateQueue();

        /// <summary>
        /// Updates the status bar label to reflect the connected matrix type.
        /// </summary>
        private ActiveMatrixStatusViewChanger MatrixStatusView;

        /// <summary>
        /// The last matrix type seen. OnChangeActiveMatrix compares against it, so a repeat of the
        /// same type does not reconnect.
        /// </summary>
        private ActiveMatrixType ConnectedMatrixType;

        /// <summary>
        /// Guards ScheduleItemsTemp between the callback that fills it and the state handlers that
        /// copy it into the grid list.
        /// </summary>
        private Object UpdateLocker = new Object();

        /// <summary>
        /// Days before the selected date included in the period. The initial 1 is normally replaced
        /// when LoadSettings writes the text box and its TextChanged handler parses the text.
        /// </summary>
        private int PrevDateOffsetValue = 1;

        /// <summary>
        /// Days after the selected date included in the period. It is set the same way as
        /// PrevDateOffsetValue, through the text box handler.
        /// </summary>
        private int NextDateOffsetValue = 1;

        /// <summary>
        /// The day the view is centred on. Only its date part feeds the period, although
        /// CurrentItemsButton stores DateTime.Now with its time.
        /// </summary>
        private DateTime SelectedDateTime = DateTime.Now;

        /// <summary>
        /// Today's date as the timer last saw it. A later date on a tick triggers the midnight move
        /// to the new day.
        /// </summary>
        private DateTime CurrentDate = DateTime.Now.Date;

        /// <summary>
        /// Real bounds from the last reply whose period differed from the request.
        /// </summary>
        private SchedulePeriodLoaded schedulePeriodLoaded = new SchedulePeriodLoaded();

        /// <summary>
        /// Created in LoadSettings with a key that includes the site's UniqueId, so it is null
        /// until SetSite runs.
        /// </summary>
        private LayoutSettingsManager ScheduleTableLayout;

        /// <summary>
        /// Stores status bar visibility and both day offsets under the same per-site key scheme.
        /// </summary>
        private LayoutSettingsManager OtherCustomLayout;

        /// <summary>
        /// Group key for the status bar visibility entry in OtherCustomLayout.
        /// </summary>
        private string StatusBarLayoutId = "StatusBar";

        /// <summary>
        /// Null means no click has been recorded yet, which leaves auto watch free to run if it is
        /// enabled. StartAutoWatch sets DateTime.MinValue for the same effect.
        /// </summary>
        private DateTime? LastTimeOfUserActivity = null;

        /// <summary>
        /// Controls must exist before the queue handlers are wired and before CheckContextMenuState
        /// and UpdateSelectedDate touch them. No matrix is known yet, so nothing is loaded here.
        /// </summary>
        public RouterScheduleControlPlugin()
        {
            this.InitializeComponent();

            MatrixStatusView = new ActiveMatrixStatusViewChanger(this);

            // Each queue state is wired to exactly one handler below.
            StateQueue.OnMatrixStateConnectedEvent += new MatrixQueueStateEvent(this.OnMatrixStateConnectedEvent);
            StateQueue.OnMatrixStateDisconnectedEvent += new MatrixQueueStateEvent(this.OnMatrixStateDisconnectedEvent);
            StateQueue.OnMatrixStateFullUpdatedEvent += new MatrixQueueStateEvent(this.OnMatrixStateFullUpdatedEvent);
            StateQueue.OnMatrixStatePartialUpdatedEvent += new MatrixQueueStateEvent(this.OnMatrixStatePartialUpdatedEvent);
            StateQueue.OnMatrixStateTimeoutEvent += new MatrixQueueStateEvent(this.OnMatrixStateTimeoutEvent);
            StateQueue.OnMatrixStateErrorEvent += new MatrixQueueStateEvent(this.OnMatrixStateErrorEvent);
            StateQueue.OnMatrixStatePartialPeriodLoadedEvent += new MatrixQueueStateEvent(this.OnMatrixStatePartialPeriodLoadedEvent);

            // With no rows yet, this leaves only the add item enabled in the row menu.
            CheckContextMenuState();

            // Fills the date label for today before any schedule arrives.
            UpdateSelectedDate();
        }

        /// <summary>
        /// PluginSite must be stored first, because LoadSettings reads its UniqueId. The
        /// active-matrix subscription here is removed again in Shutdown.
        /// </summary>
        public void SetSite(IPluginSite environment)
        {
            PluginSite = environment;

            Solrovan.Sys.DebugLog.Register("RouterScheduleControlPlugin", "Router schedule control", true);

            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix += new ChangeActiveMatrixEvent(this.OnChangeActiveMatrix);

            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl != null)
            {
                ConnectedMatrixType = RouterMatrixManager.MatrixManager.ActiveMatrixControl.Settings.ActiveMatrixType;

                // The queued Connected state is handled on a later timer tick, after LoadSettings
                // has run.
                StateQueue.AddStateToQueue(MatrixQueueState.Connected);
            }

            LoadSettings();
        }

        public void Shutdown()
        {
            // Removing with a new delegate instance works, because delegate equality compares the
            // target object and the method.
            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix -= new ChangeActiveMatrixEvent(this.OnChangeActiveMatrix);

            this.PluginSite = null;
        }

        /// <summary>
        /// The configured culture is applied before the control is parented. Any exception is
        /// logged and reported to the host as false.
        /// </summary>
        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                Solrovan.Unisex.Culture.SetCulture(Solrovan.Sys.Configuration.GetCurrentCulture());
                Solrovan.Unisex.WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception ex)
            {
                SendException("Component initialization error", ex);
                return false;
            }
            return true;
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
            // Settings are saved before Dispose, while the controls still exist.
            SaveSettings();

            Dispose();
        }

        public bool ProcessConfig(string[] strings)
        {
            return true;
        }

        public void ConfigFinished()
        {

        }

        /// <summary>
        /// Logs under the name registered in SetSite, with the message, the exception text and its
        /// stack trace.
        /// </summary>
        private void SendException(string message, Exception exception)
        {
            Solrovan.Sys.DebugLog.DoDbgLog("RouterScheduleControlPlugin", "MSG", string.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        private void LoadSettings()
        {
            // The as cast gives null when the site does not implement IPluginSitePersist.
            Settings.LoadSettings(PluginSite as IPluginSitePersist);
            ScheduleTableLayout = new LayoutSettingsManager(string.Format("ScheduleTableScheme_{0}", PluginSite.UniqueId));
            OtherCustomLayout = new LayoutSettingsManager(string.Format("OtherCustomLayout_{0}", PluginSite.UniqueId));

            ScheduleTableLayout.LoadSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.LoadSettings(PluginSite as IPluginSitePersist);

            //restore state
            DataGridViewHelper.LoadSettings(ScheduleTableLayout, ScheduleDataGridView);

            // Only a StatusbarSettings entry restores visibility. The menu check is kept in step
            // with the strip.
            ILayoutSettings customSettings = OtherCustomLayout.GetSettings(StatusBarLayoutId, StatusBarStrip.Name);

            if (customSettings != null && customSettings is StatusbarSettings)
            {
                StatusBarStrip.Visible = (customSettings as StatusbarSettings).Visible;
                StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
            }

            // Looked up by the group and entry names that SaveSettings writes.
            UserDefinedSettings prevOffsetValue = OtherCustomLayout.GetSettings("UserDefinedSettings", "PrevDateOffsetValue") as UserDefinedSettings;
            UserDefinedSettings nextOffsetValue = OtherCustomLayout.GetSettings("UserDefinedSettings", "NextDateOffsetValue") as UserDefinedSettings;

            // Missing saved values give a previous offset of 0 and a next offset of 1.
            PrevDaysOffsetEdit.Text = prevOffsetValue != null && prevOffsetValue.SettingsValue != null ? prevOffsetValue.SettingsValue.ToString() : "0";
            // Writing Text raises TextChanged, so these two lines are what actually set
            // PrevDateOffsetValue and NextDateOffsetValue. For example, a saved next offset of 3
            // yields 3 through GetDayOffsetChange.
            NextDaysOffsetEdit.Text = nextOffsetValue != null && nextOffsetValue.SettingsValue != null ? nextOffsetValue.SettingsValue.ToString() : "1";
        }

        private void SaveSettings()
        {
            // All custom settings are cleared first, so repeated saves do not pile up duplicate
            // entries.
            OtherCustomLayout.ClearAll();

            OtherCustomLayout.AddSettings(StatusBarLayoutId, new StatusbarSettings(StatusBarStrip.Name, StatusBarStrip.Visible));

            // Both offsets are saved as numbers under one group, and told apart by their entry
            // names.
            OtherCustomLayout.AddSettings("UserDefinedSettings", new UserDefinedSettings("PrevDateOffsetValue", PrevDateOffsetValue));
            OtherCustomLayout.AddSettings("UserDefinedSettings", new UserDefinedSettings("NextDateOffsetValue", NextDateOffsetValue));

            // The grid layout is copied into its manager before the managers are persisted.
            DataGridViewHelper.SaveSettings(ScheduleTableLayout, ScheduleDataGridView);

            ScheduleTableLayout.SaveSettings(PluginSite as IPluginSitePersist);
            Settings.SaveSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.SaveSettings(PluginSite as IPluginSitePersist);
        }

        private void OnChangeActiveMatrix(ActiveMatrixType matrixType)
        {
            // A change to the same matrix type queues nothing. Only a real switch or a disconnect
            // does.
            if (matrixType != ActiveMatrixType.None)
            {
                if (ConnectedMatrixType != matrixType)
                {
                    ConnectedMatrixType = matrixType;

                    // The Connected handler re-subscribes to the new schedule manager and requests
                    // the current period.
                    StateQueue.AddStateToQueue(MatrixQueueState.Connected);
                }
            }
            else
            {
                ConnectedMatrixType = matrixType;

                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
            }
        }

        /// <summary>
        /// The grid is emptied first, so old rows disappear while the request is pending. Rows
        /// return when the FullUpdated state is handled.
        /// </summary>
        private void RefreshButton_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            ClearScheduleItems();

            SelectScheduleItems();
        }

        private void SelectScheduleItems()
        {
            // The bounds come from SelectedDateTime and the offsets at request time.
            // IsAvailableToLoad recomputes them when the reply arrives.
            DateTime begDateTime = GetStartSheduleDateTime();
            DateTime endDateTime = GetEndSheduleDateTime();
            RefreshSchedule(begDateTime, endDateTime);

            // Navigation stays disabled until a full update, partial update, timeout or error
            // re-enables it, so a second request cannot start while one is pending.
            EnableNavigationButtons(false);

            // Clears any period warning from the previous request.
            SchedulePeriodErrorProvider.SetError(SetScheduleButton, string.Empty);

            // Clears the old real period; a reply for the new request may set it again.
            schedulePeriodLoaded.Clear();
        }

        /// <summary>
        /// The date label changes at once, while the rows arrive later through the queue.
        /// </summary>
        private void SelectScheduleForDate(DateTime date)
        {
            SelectedDateTime = date;

            SelectScheduleItems();

            UpdateSelectedDate();
        }

        private void EnableNavigationButtons(bool enable)
        {
            RefreshButton.Enabled = enable;
            PrevItemButton.Enabled = enable;
            CurrentItemsButton.Enabled = enable;
            NextItemsButton.Enabled = enable;
            SelectDateButton.Enabled = enable;
            PrevDaysOffsetEdit.Enabled = enable;
            NextDaysOffsetEdit.Enabled = enable;
            SetScheduleButton.Enabled = enable;
            // Auto watch can only be started while today is the selected day, whatever the enable
            // flag is.
            SetAutoWatchStateBtn.Enabled = DateTime.Now.Date == SelectedDateTime.Date;
        }

        /// <summary>
        /// Sets the period on the schedule manager and then asks it to load. Replies come back
        /// through the handlers that OnMatrixStateConnectedEvent subscribed, and with no active
        /// matrix nothing is sent.
        /// </summary>
        private void RefreshSchedule(DateTime begin, DateTime end)
        {
            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl == null)
            {
                return;
            }

            IMatrixControl mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            var settings = (mc.ScheduleManager as IScheduleBase);
            settings.Begin = begin;
            settings.End = end;

            mc.ScheduleManager.LoadItems();
        }

        /// <summary>
        /// Used before each user action. It warns with a message box, whereas RefreshSchedule
        /// returns silently.
        /// </summary>
        private bool CheckActiveMatrix()
        {
            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl == null)
            {
                MessageBox.Show(Properties.Resources.NoActiveMatrix, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Touches no controls directly: it writes the period record, the queue and, through
        /// UpdateScheduleList, the locked staging list.
        /// </summary>
        private void OnScheduleLoaded(ICustomItemEntity itemEntity)
        {
            // TimeFrom and TimeTo hold the period the server actually loaded, as DateTime ticks.
            bool periodLoaded = itemEntity.CustomParams.ContainsKey("TimeFrom") && itemEntity.CustomParams.ContainsKey("TimeTo");

            if (periodLoaded)
            {
                DateTime requestedBeginTime = GetStartSheduleDateTime();
                DateTime requestedEndTime = GetEndSheduleDateTime();

                // The unboxing casts expect boxed long tick counts. Any other boxed type throws
                // InvalidCastException.
                DateTime realBeginTime = new DateTime((long)(itemEntity.CustomParams["TimeFrom"]));
                DateTime realEndTime = new DateTime((long)(itemEntity.CustomParams["TimeTo"]));

                // When the real period differs from the requested one, it is kept and a warning
                // state is queued.
                if (requestedBeginTime != realBeginTime || realEndTime != requestedEndTime)
                {
                    schedulePeriodLoaded.realBeginTime = realBeginTime;
                    schedulePeriodLoaded.realEndTime = realEndTime;
                    
                    StateQueue.AddStateToQueue(MatrixQueueState.PartialPeriodLoaded);
                }
            }

            // The list is updated whether or not the period matched.
            UpdateScheduleList(itemEntity);
        }

        /// <summary>
        /// Only re-enables navigation once handled. The item itself is not used.
        /// </summary>
        private void OnReplyTimeout(MatrixTypes.ICustomItem item)
        {
            StateQueue.AddStateToQueue(MatrixQueueState.Timeout);
        }

        /// <summary>
        /// Handled like a timeout. The error details are not shown or logged here.
        /// </summary>
        private void OnReplyError(MatrixTypes.ICustomItem preset, IReplyError error)
        {
            StateQueue.AddStateToQueue(MatrixQueueState.Error);
        }

        /// <summary>
        /// A Reply rebuilds ScheduleItemsTemp and queues FullUpdated. A Notify merges into it and
        /// queues PartialUpdated.
        /// </summary>
        private void UpdateScheduleList(ICustomItemEntity itemEntity)
        {
            // An empty notify while items are loaded is treated as a lost matrix state. The same
            // period is requested again instead of clearing the list.
            if (itemEntity.Items.Count == 0 && ScheduleItemsTemp.Count > 0 && itemEntity.EventType == EventType.Notify)
            {
                //in case if notify empty list - maybe matrix is lost in action. refresh schedule from start
                if (RouterMatrixManager.MatrixManager.ActiveMatrixControl != null)
                {
                    var settings = (RouterMatrixManager.MatrixManager.ActiveMatrixControl.ScheduleManager as IScheduleBase);
                    RefreshSchedule(settings.Begin, settings.End);
                }
                return;
            }
            // Incoming items are sorted by start time. A pair where either is not a schedule item
            // compares as equal.
            itemEntity.Items.Sort(delegate (MatrixTypes.ICustomItem item1, MatrixTypes.ICustomItem item2)
                {
                    var sched1 = item1 as IScheduleItem;
                    var sched2 = item2 as IScheduleItem;
                    
                    if (sched1 == null || sched2 == null)
                    {
                        return 0;
                    }

                    return sched1.StartTime.CompareTo(sched2.StartTime);
                }
            );

            // Stays None for any other event type, and that None is still passed to
            // AddStateToQueue.
            MatrixQueueState newState = MatrixQueueState.None;

            // ScheduleItemsTemp is filled here from reply callbacks and copied into the grid list
            // by the state handlers. Both sides take UpdateLocker.
            lock (UpdateLocker)
            {
                // A reply replaces the whole list with the items that fall inside the requested
                // period.
                if (itemEntity.EventType == EventType.Reply)
                {
                    ScheduleItemsTemp.Clear();

                    // Items outside the requested bounds are dropped, so the grid never shows them
                    // after a full load.
                    foreach (IScheduleItem item in itemEntity.Items)
                    {
                        if (IsAvailableToLoad(item))
                        {
                            ScheduleItemsTemp.Add(item);
                        }
                    }

                    newState = MatrixQueueState.FullUpdated;
                }

                // A notify merges by Id. A deleted item is removed, an unknown item is added, and
                // a known item is replaced in place.
                if (itemEntity.EventType == EventType.Notify)
                {
                    foreach (IScheduleItem item in itemEntity.Items)
                    {
                        // Deleted items pass regardless of their start time, so a removal is
                        // applied even if the item is outside the period.
                        if (item.Deleted || IsAvailableToLoad(item))
                        {
                            // Items are matched by Id, not by reference, so a fresh object for the
                            // same item replaces the old one.
                            IScheduleItem foundItem = ScheduleItemsTemp.Find((IScheduleItem schedItem) =>
                                {
                                    return schedItem.Id == item.Id;
                                }
                            );

                            if (foundItem == null)
                            {
                                // A deleted item that was never in the list is ignored.
                                if (!item.Deleted)
                                {
                                    ScheduleItemsTemp.Add(item);
                                }
                            }
                            else
                            {
                                if (!item.Deleted)
                                {
                                    int index = ScheduleItemsTemp.IndexOf(foundItem);

                                    if (index != -1)
                                    {
                                        ScheduleItemsTemp[index] = item;
                                    }
                                }
                                else
                                {
                                    ScheduleItemsTemp.Remove(foundItem);
                                }
                            }
                        }
                    }

                    // Queued even if no item in the notify changed the list.
                    newState = MatrixQueueState.PartialUpdated;
                }

                // Sorted again after the merge, because added or replaced items can break the
                // order. Grid rows map to list indexes in this order, and the next-item search
                // expects ascending start times.
                ScheduleItemsTemp.Sort(delegate(IScheduleItem item1, IScheduleItem item2)
                    {
                        if (item1 == null || item2 == null)
                        {
                            return 0;
                        }

                        return item1.StartTime.CompareTo(item2.StartTime);
                    }
                );
            }

            // Queued outside the lock. The handler takes the lock again when it copies the list.
            StateQueue.AddStateToQueue(newState);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // In virtual mode the grid can ask for rows the list no longer holds, so out-of-range
            // rows are left unstyled.
            if (e.RowIndex < 0 || ScheduleItems.Count <= e.RowIndex)
            {
                return;
            }

            // Read on the UI thread without UpdateLocker, because only the state handlers rebuild
            // this list.
            var itemView = ScheduleItems[e.RowIndex];

            if (itemView == null)
            {
                return;
            }

            var schedItem = itemView.ScheduleItem;

            // Colors by status: green is the next action, blue is waiting, gray is done or
            // disabled, red is failed.
            switch (schedItem.ExecResult)
            {
                case ExecResult.None:
                    {
                        if (itemView.IsNextPlayedItem)
                        {
                            // The next item keeps the default selection background, so only its
                            // text turns white when selected.
                            e.CellStyle.ForeColor = Color.Green;
                            e.CellStyle.SelectionForeColor = Color.White;
                        }
                        else
                        {
                            e.CellStyle.ForeColor = Color.Blue;
                            e.CellStyle.SelectionBackColor = Color.Blue;
                            e.CellStyle.SelectionForeColor = Color.White;
                        }
                        break;
                    }
                case ExecResult.Skipped:
                    {
                        // Skipped and Succeeded share the same gray style.
                        e.CellStyle.ForeColor = Color.Gray;
                        e.CellStyle.SelectionBackColor = Color.Gray;
                        e.CellStyle.SelectionForeColor = Color.White;
                        break;
                    }
                case ExecResult.Succeeded:
                    {
                        e.CellStyle.ForeColor = Color.Gray;
                        e.CellStyle.SelectionBackColor = Color.Gray;
                        e.CellStyle.SelectionForeColor = Color.White;
                        break;
                    }
                case ExecResult.Failed:
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.CellStyle.SelectionBackColor = Color.Red;
                        e.CellStyle.SelectionForeColor = Color.White;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns -1 when no row is selected.
        /// </summary>
        private int GetSelectedRow(DataGridView gridView)
        {
            // MultiSelect is off, so at most one row is ever selected.
            if (gridView.SelectedRows.Count == 0)
            {
                return -1;
            }

            DataGridViewRow row = gridView.SelectedRows[0];

            return row.Index;
        }

        private void AddActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            // A new action is based on the selected row, so it copies that row's start time and
            // fields before the dialog edits them.
            var selectedItem = GetSelectedScheduleItem();

            // With nothing selected, the new action starts at the current time.
            if (selectedItem == null)
            {
                // A blank item stands in for the selection, so ModifierEdit opens at the current
                // time.
                selectedItem = new ScheduleItem();
                selectedItem.StartTime = DateTime.Now;
            }

            var action = new ScheduleModifierItem(selectedItem);
            // A fresh Id and blank template fields keep the new action apart from the item it was
            // copied from.
            action.Id = System.Guid.NewGuid().ToString();
            action.UserName = "";
            action.Description = "";
            action.State = ItemState.Creating;
            action.TemplateActionId = "";
            action.TemplateId = "";

            // ModifierEdit gets the matrix control as well as the action.
            var actionModDialog = new ModifierEdit(mc, action);

            if (DialogResult.Cancel == actionModDialog.ShowDialog(this))
            {
                return;
            }

            // Saving only sends the request. The grid changes when the resulting notify arrives.
            mc.ScheduleManager.TrySaveItem(action);
        }

        private void EditActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            var selectedItem = GetSelectedScheduleItem();

            if (selectedItem == null)
            {
                return;
            }

            // Edits a copy, so cancelling the dialog leaves the shown item untouched.
            var action = new ScheduleModifierItem(selectedItem);
            // Unlike adding, the Id is left as copied, so the save refers to the existing item.
            action.State = ItemState.Updating;

            var actionModDialog = new ModifierEdit(mc, action);

            if (DialogResult.Cancel == actionModDialog.ShowDialog(this))
            {
                return;
            }

            mc.ScheduleManager.TrySaveItem(action);
        }

        private void RemoveModifierToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            var selectedItem = GetSelectedScheduleItem();

            if (selectedItem == null)
            {
                return;
            }

            // The question text is formatted with the item's user name as argument 0.
            if (DialogResult.Cancel == MessageBox.Show(string.Format(Properties.Resources.RemoveActionQuest, selectedItem.UserName), Properties.Resources.Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }

            // Removal is sent as a modifier in the Removing state, not as a direct delete.
            var action = new ScheduleModifierItem(selectedItem);
            action.State = ItemState.Removing;

            mc.ScheduleManager.TrySaveItem(action);
        }

        private void CancelActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var selectedItem = GetSelectedScheduleItem();

            if (selectedItem == null)
            {
                return;
            }

            // The Tag comes from CheckContextMenuState: 1 for a plain template item, 2 for a
            // disabled template item.
            ToolStripMenuItem menuitem = sender as ToolStripMenuItem;

            if (menuitem == null)
            {
                return;
            }

            if (menuitem.Tag == null)
            {
                return;
            }

            // Tag 1 asks to disable, any other tag asks to enable.
            string messageText = Convert.ToInt32(menuitem.Tag) == 1 ? Properties.Resources.DisableActionQuest : Properties.Resources.EnableActionQuest;

            if (DialogResult.Cancel == MessageBox.Show(string.Format(messageText, selectedItem.UserName), Properties.Resources.Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            var action = new ScheduleModifierItem(selectedItem);

            // Disabling creates a new modifier with a fresh Id and no action. Enabling removes the
            // existing modifier.
            if (Convert.ToInt32(menuitem.Tag) == 1)
            {
                action.Id = System.Guid.NewGuid().ToString();
                // A modifier with no action is how a template item is disabled.
                action.Action = null;
                action.State = ItemState.Creating;
            }
            else
            {
                action.State = ItemState.Removing;
            }

            mc.ScheduleManager.TrySaveItem(action);
        }

        private void ActionDescriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            var selectedItem = GetSelectedScheduleItem();

            if (selectedItem == null)
            {
                return;
            }

            // Shows the raw description, not the single-line form built for the grid.
            var viewForm = new StaticFieldView(selectedItem.Description);
            viewForm.ShowDialog(this);
        }

        /// <summary>
        /// Returns null when there is no selection or the selected row is outside the list,
        /// including any failure while reading it.
        /// </summary>
        private IScheduleItem GetSelectedScheduleItem()
        {
            if (ScheduleDataGridView.SelectedRows.Count == 0)
            {
                return null;
            }

            // Guards the window after RowCount is reset but before the list is rebuilt.
            if (ScheduleItems.Count == 0)
            {
                return null;
            }

            ScheduleItemView itemView = null;
            try
            {
                DataGridViewRow row = ScheduleDataGridView.SelectedRows[0];

                // Virtual mode lets the grid report a row that the list no longer holds.
                if (row.Index < 0 || row.Index >= ScheduleItems.Count)
                {
                    return null;
                }

                itemView = ScheduleItems[row.Index];
            }
            catch
            {
            }

            if (itemView == null)
            {
                return null;
            }

            return itemView.ScheduleItem;
        }

        /// <summary>
        /// A right click selects the row under the cursor first, so the context menu acts on that
        /// row. Clicks outside rows change nothing.
        /// </summary>
        private void OnScheduleGridMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DataGridView.HitTestInfo info = ScheduleDataGridView.HitTest(e.X, e.Y);

                if (info.RowIndex < 0)
                {
                    return;
                }

                ScheduleDataGridView.ClearSelection();
                DataGridViewHelper.SelectRow(ScheduleDataGridView, info.RowIndex);
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Menu state is recomputed only when the selection changes, including the changes
            // caused by grid rebuilds.
            CheckContextMenuState();
        }

        private void CheckContextMenuState()
        {
            // Every item is reset first, so menu state left from the previous row never carries
            // over.
            AddModifierToolStripMenuItem.Enabled = true;
            EditModifierToolStripMenuItem.Enabled = false;
            RemoveModifierToolStripMenuItem.Enabled = false;
            CancelActionToolStripMenuItem.Enabled = false;
            ActionDescriptionToolStripMenuItem.Enabled = false;

            var item = GetSelectedScheduleItem();

            if (item == null)
            {
                return;
            }

            ActionDescriptionToolStripMenuItem.Enabled = true;

            // Items already started or done offer only their description. Edit, remove and disable
            // are only for future items.
            if (item.StartTime <= DateTime.Now)
            {
                return;
            }

            // An item with no modifier is a plain template item; it can be disabled, marked by Tag
            // 1.
            if (string.IsNullOrEmpty(item.ModifierId))
            {
                CancelActionToolStripMenuItem.Enabled = true;
                CancelActionToolStripMenuItem.Text = Properties.Resources.Disable;
                CancelActionToolStripMenuItem.Tag = 1;
                return;
            }

            switch (item.ExecType)
            {
                case ExecType.ExecTypeScheduleModifier:
                    {
                        // Only schedule modifiers can be edited or removed directly. Other
                        // modified items get no further options.
                        EditModifierToolStripMenuItem.Enabled = RemoveModifierToolStripMenuItem.Enabled = true;
                        break;
                    }
                // A disabled template item can be enabled again, marked by Tag 2.
                case ExecType.ExecTypeDisabledTemplateItem:
                    {
                        CancelActionToolStripMenuItem.Enabled = true;
                        CancelActionToolStripMenuItem.Text = Properties.Resources.Enable;
                        CancelActionToolStripMenuItem.Tag = 2;
                        break;
                    }
            }
        }

        /// <summary>
        /// Handling this event stops the grid from showing its default error dialog. The error is
        /// only logged.
        /// </summary>
        private void OnGridViewDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DebugLog.DoDbgLog("RouterScheduleControlPlugin", "MSG", string.Format("OnGridViewDataError. Error: {0}", e.Exception.Message), EVT_LOG_TYPE.DL_ERROR);
        }

        private void PrevItemButton_Click(object sender, EventArgs e)
        {
            // AddDays keeps any time part, but only the date part feeds the period.
            SelectScheduleForDate(SelectedDateTime.AddDays(-1));
        }

        private void CurrentItemsButton_Click(object sender, EventArgs e)
        {
            // Jumps back to today from any date.
            SelectScheduleForDate(DateTime.Now);
        }

        private void NextItemsButton_Click(object sender, EventArgs e)
        {
            SelectScheduleForDate(SelectedDateTime.AddDays(1));
        }

        private void SelectDateButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current selection. Only the date part of the chosen value is
            // kept.
            DateSelector ds = new DateSelector();
            ds.SelectedDateTime = SelectedDateTime;

            if (DialogResult.Cancel == ds.ShowDialog(this))
            {
                return;
            }

            SelectScheduleForDate(ds.SelectedDateTime.Date);
        }

        private void SetAutoWatchStateBtn_Click(object sender, EventArgs e)
        {
            // Scrolls at once, then marks the operator as idle so the timer keeps following the
            // next action.
            WatchNextAction();

            StartAutoWatch();
        }

        private void OnPrevDayOffsetChange(object sender, EventArgs e)
        {
            // The old value is passed in, so a rejected keystroke leaves the offset unchanged.
            PrevDateOffsetValue = GetDayOffsetChange(sender as TextBox, PrevDateOffsetValue);
        }

        private void OnNextDayOffsetChange(object sender, EventArgs e)
        {
            NextDateOffsetValue = GetDayOffsetChange(sender as TextBox, NextDateOffsetValue);
        }

        /// <summary>
        /// Only digits are kept. The first non-digit is removed and the old value is returned.
        /// Changing Text raises TextChanged again, so the cleaned text is parsed on that second
        /// pass. For example, "1a2" becomes "12", which gives 12.
        /// </summary>
        private int GetDayOffsetChange(TextBox edit, int currentValue)
        {
            string text = edit.Text;
            int symbolIndex = -1;

            foreach (char sym in text.ToCharArray())
            {
                if (!Char.IsDigit(sym))
                {
                    // Since the loop stops at the first non-digit, IndexOf finds that same
                    // character.
                    symbolIndex = text.IndexOf(sym);
                    break;
                }
            }

            if (symbolIndex != -1)
            {
                edit.Text = text.Remove(symbolIndex, 1);
                return currentValue;
            }
            else
            {
                // An empty box gives 1; a number too large for an int keeps the current value.
                int value;
                // Example: "" gives 1, "400" gives 400 (the range is checked later), and
                // "99999999999" keeps the current value. Because '-' is stripped as a non-digit,
                // the result is never negative.
                return text.Length == 0 ? 1 : (int.TryParse(text, out value) ? value : currentValue);
            }
        }

        private void OnSetScheduleFilter(object sender, EventArgs e)
        {
            // The 0 to 365 range is checked only when the filter is applied, not while typing.
            if (PrevDateOffsetValue < 0 || PrevDateOffsetValue > 365 || NextDateOffsetValue < 0 || NextDateOffsetValue > 365)
            {
                MessageBox.Show(Properties.Resources.BadOffsetValue, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Requests the same date again with the new offsets.
            SelectScheduleForDate(SelectedDateTime);
        }

        private DateTime GetStartSheduleDateTime()
        {
            // Start of the loaded period is midnight of the selected day, moved back by the
            // previous-days offset. With the 10th selected and an offset of 0, this is the 10th at
            // 00:00.
            return SelectedDateTime.Date.AddDays(-PrevDateOffsetValue);
        }

        private DateTime GetCurrentSheduleDateTime()
        {
            return SelectedDateTime.Date;
        }

        private DateTime GetEndSheduleDateTime()
        {
            // End of the loaded period is midnight after the last shown day, one day past the
            // offset. With the 10th selected and a next offset of 1, this gives the 12th at 00:00,
            // so the 10th and 11th are covered in full.
            return SelectedDateTime.Date.AddDays(NextDateOffsetValue+1);
        }

        /// <summary>
        /// The day name is lowered and then title-cased, so it always starts with a capital
        /// whatever the culture returns.
        /// </summary>
        private string ToTitleCase(string str)
        {
            return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
        }

        private void UpdateSelectedDate()
        {
            // The day name uses the current culture. The date label shows day, month name and
            // year, followed by the day name.
            string day = ToTitleCase(SelectedDateTime.ToString("dddd"));

            CurrentDateLabel.Text = string.Format("{0}, {1}", SelectedDateTime.ToString("dd MMMM yyyy"), day);
        }

        private bool IsAvailableToLoad(IScheduleItem item)
        {
            // Recomputed for each item, so the filter always uses the current date and offsets.
            var begDate = GetStartSheduleDateTime();
            var endDate = GetEndSheduleDateTime();

            // Both ends are inclusive, so an item starting exactly at the end midnight is still
            // accepted.
            return item.StartTime >= begDate && item.StartTime <= endDate;
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // The grid keeps no values in virtual mode. Each visible cell asks here, by row index
            // into ScheduleItems.
            if (e.RowIndex < 0 || ScheduleItems.Count <= e.RowIndex)
            {
                return;
            }

            var itemView = ScheduleItems[e.RowIndex];

            if (itemView == null)
            {
                return;
            }

            // Values are matched by column name, so a renamed column shows empty cells.
            switch (ScheduleDataGridView.Columns[e.ColumnIndex].Name)
            {
                case "ItemType":
                    {
                        e.Value = itemView.ItemType;
                        break;
                    }
                case "StatusName":
                    {
                        e.Value = itemView.StatusName;
                        break;
                    }
                case "StartTime":
                    {
                        e.Value = itemView.StartTime;
                        break;
                    }
                case "UserName":
                    {
                        e.Value = itemView.UserName;
                        break;
                    }
                case "Description":
                    {
                        e.Value = itemView.Description;
                        break;
                    }
            }
        }

        /// <summary>
        /// ScheduleItemsTemp is left untouched, so a later partial update can bring the rows back.
        /// </summary>
        private void ClearScheduleItems()
        {
            ScheduleItems.Clear();
            ScheduleDataGridView.RowCount = 0;
        }

        private void SetScheduleItems(List<IScheduleItem> schedItems)
        {
            // The virtual grid is emptied before the list is rebuilt, so no cell value is
            // requested for an index that is being replaced.
            ScheduleDataGridView.RowCount = 0;

            ScheduleItems.Clear();

            // New views are built every time, so every row's IsNextPlayedItem starts false until
            // SetPlayingPositionText marks one.
            foreach (IScheduleItem schedItem in schedItems)
            {
                ScheduleItems.Add(new ScheduleItemView(schedItem));
            }

            // Setting RowCount makes the virtual grid ask for values through OnCellValueNeeded.
            ScheduleDataGridView.RowCount = schedItems.Count;
        }

        private void SettingsButton_Click(object sender, EventArgs e)
        {
            // Opens the settings menu just below the button's left edge.
            Point p = new Point(SettingsButton.Left + 1, SettingsButton.Bottom + 1);
            MainContextMenu.Show(this.PointToScreen(p), System.Windows.Forms.ToolStripDropDownDirection.Right);
        }

        private void OnUpdateUITimer(object sender, EventArgs e)
        {
            // Runs once per second on the UI thread. The interval is set in InitializeComponent.
            DateTime currentTime = DateTime.Now;

            // Shown in the current culture's default date and time format.
            CurrentTimeLabel.Text = currentTime.ToString();

            // At midnight the view follows to the new day only if the operator was looking at the
            // day that just ended. A view of any other date stays where it is. On that tick the
            // queue check and auto watch are skipped.
            if (currentTime.Date > CurrentDate && SelectedDateTime.Date == CurrentDate.Date)
            {
                CurrentDate = currentTime.Date;

                // This also sends a new request, and it re-disables navigation until the reply is
                // handled.
                SelectScheduleForDate(CurrentDate);
            }
            else
            {
                // States queued by the reply callbacks are handed on from here, once per second,
                // on the UI thread.
                StateQueue.CheckQueueState();

                if (IsAutoWatchActivate())
                {
                    // Re-scrolls every second while auto watch is active, so the next action stays
                    // in view as time passes.
                    WatchNextAction();
                }
            }
        }

        /// <summary>
        /// Writing the boxes raises TextChanged, which parses the same numbers back. For example,
        /// text "007" becomes 7 and is shown as "7".
        /// </summary>
        private void UpdateDateOffsetValue()
        {
            PrevDaysOffsetEdit.Text = PrevDateOffsetValue.ToString();
            NextDaysOffsetEdit.Text = NextDateOffsetValue.ToString();
        }

        /// <summary>
        /// Relies on ScheduleItems being sorted by start time, so Find returns the earliest future
        /// item.
        /// </summary>
        private ScheduleItemView GetNextPlayingItem()
        {
            var begDate = GetStartSheduleDateTime();
            var endDate = GetEndSheduleDateTime();

            // The first view that passes all checks wins. Because the views follow the sorted
            // staging list, that is the earliest future start.
            return ScheduleItems.Find((ScheduleItemView itemView) =>
                {
                    IScheduleItem schedItem = itemView.ScheduleItem;

                    if (schedItem == null)
                    {
                        return false;
                    }

                    // Disabled template items never count as the next action.
                    if (schedItem.ExecType == ExecType.ExecTypeDisabledTemplateItem)
                    {
                        return false;
                    }

                    // No next action is shown when today lies outside the loaded period.
                    if (CurrentDate > endDate)
                    {
                        return false;
                    }

                    if (CurrentDate < begDate)
                    {
                        return false;
                    }

                    // Strictly later than now, so an item that starts this very second no longer
                    // counts as next.
                    return schedItem.StartTime > DateTime.Now;
                }
            );
        }

        private int GetNextPlayingPositionIndex(ScheduleItemView itemView)
        {
            if (itemView == null)
            {
                return -1;
            }

            // ScheduleItemView does not override Equals, so this finds the same view instance.
            return ScheduleItems.IndexOf(itemView);
        }

        private void SetPlayingPositionText(ScheduleItemView itemView)
        {
            DateTime? nextActionTime = null;

            if (itemView != null)
            {
                // The time is taken from the item, so the label shows its raw start, not the grid
                // text.
                nextActionTime = itemView.ScheduleItem.StartTime;
                // The flag stays set until the view is rebuilt, which happens on every full or
                // partial update.
                itemView.IsNextPlayedItem = true;
            }

            // Both labels hide when no future action exists.
            NextActionTimeLabel.Visible = nextActionTime != null;
            // TextLabel4 is the caption beside the time, so it is hidden together with it.
            TextLabel4.Visible = nextActionTime != null;

            if (nextActionTime != null)
            {
                NextActionTimeLabel.Text = nextActionTime.Value.ToString();
            }
        }

        private void OnMatrixStateConnectedEvent()
        {
            IMatrixControl mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            // The matrix may be gone by the time the queued state is handled, so the state is
            // turned into Disconnected.
            if (mc == null)
            {
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }

            // Handlers are removed before they are added, so connecting again to the same manager
            // does not deliver each reply twice.
            mc.ScheduleManager.OnReplyItemsLoaded -= new CustomItemEvent(this.OnScheduleLoaded);
            mc.ScheduleManager.OnReplyTimeout -= new ReplyEvent(this.OnReplyTimeout);
            mc.ScheduleManager.OnReplyError -= new ReplyErrorEvent(this.OnReplyError);

            mc.ScheduleManager.OnReplyItemsLoaded += new CustomItemEvent(this.OnScheduleLoaded);
            mc.ScheduleManager.OnReplyTimeout += new ReplyEvent(this.OnReplyTimeout);
            mc.ScheduleManager.OnReplyError += new ReplyErrorEvent(this.OnReplyError);

            // Requests the current period at once for the newly connected matrix.
            SelectScheduleItems();

            // Taken from the control rather than from the change event, so the status label
            // matches the matrix actually in use.
            ConnectedMatrixType = mc.Settings.ActiveMatrixType;

            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
        }

        private void OnMatrixStateDisconnectedEvent()
        {
            // Only the grid is emptied. The staging list and the navigation state stay as they
            // are.
            ClearScheduleItems();
            
            ConnectedMatrixType = ActiveMatrixType.None;

            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
        }

        private void OnMatrixStateFullUpdatedEvent()
        {
            // Copying under the lock makes a reply that arrives meanwhile wait until the views are
            // built.
            lock (UpdateLocker)
            {
                SetScheduleItems(ScheduleItemsTemp);
            }

            // Rewrites the offset boxes from the stored values after a load.
            UpdateDateOffsetValue();
            EnableNavigationButtons(true);

            // Marks the next item before WatchNextAction looks for it again to scroll.
            SetPlayingPositionText(GetNextPlayingItem());

            // After a full load, the view jumps to the next action even without auto watch.
            WatchNextAction();
        }

        private void OnMatrixStatePartialUpdatedEvent()
        {
            // Scroll position and selection are read before the rebuild, because SetScheduleItems
            // resets RowCount to 0. They are restored afterwards.
            int visibleRow = DataGridViewHelper.GetFirstVisibleGridRow(ScheduleDataGridView);
            int selectedRow = GetSelectedRow(ScheduleDataGridView);

            lock (UpdateLocker)
            {
                SetScheduleItems(ScheduleItemsTemp);
            }

            UpdateDateOffsetValue();
            EnableNavigationButtons(true);

            // The next-item flag is set again here, because the rebuild created new views.
            SetPlayingPositionText(GetNextPlayingItem());

            DataGridViewHelper.SetStartVisibleGridRow(ScheduleDataGridView, visibleRow);
            // selectedRow may be -1 when nothing was selected.
            DataGridViewHelper.SelectRow(ScheduleDataGridView, selectedRow);
        }

        private void OnMatrixStateTimeoutEvent()
        {
            // The grid keeps its rows. Only the controls locked by SelectScheduleItems are
            // released.
            EnableNavigationButtons(true);
        }

        private void OnMatrixStateErrorEvent()
        {
            EnableNavigationButtons(true);
        }

        private void OnMatrixStatePartialPeriodLoadedEvent()
        {
            // Shows nothing unless both real bounds were received.
            if (!schedulePeriodLoaded.HasValues())
            {
                return;
            }

            // Places the warning icon ten pixels to the right of SetScheduleButton.
            SchedulePeriodErrorProvider.SetIconAlignment(SetScheduleButton, ErrorIconAlignment.MiddleRight);
            SchedulePeriodErrorProvider.SetIconPadding(SetScheduleButton, 10);
            // The resource text receives the real begin and end as format arguments 0 and 1.
            SchedulePeriodErrorProvider.SetError(SetScheduleButton, string.Format(Properties.Resources.ScheduleLoadWarning, schedulePeriodLoaded.realBeginTime.Value, schedulePeriodLoaded.realEndTime.Value));
        }

        private void WatchNextAction()
        {
            // Returns -1 when there is no next item, and then nothing scrolls.
            int nextItemIndex = GetNextPlayingPositionIndex(GetNextPlayingItem());

            // ScheduleItems and RowCount have the same length after SetScheduleItems, so this
            // range check keeps the index within the grid.
            if (nextItemIndex >= 0 && nextItemIndex < ScheduleDataGridView.RowCount)
            {
                // Scrolls so the next action sits NextActionPositionOffset rows from the top,
                // leaving earlier rows visible above it. With the next item at index 20 and an
                // offset of 3, row 18 becomes the first visible row, and the next item is the
                // third row shown.
                nextItemIndex -= Settings.NextActionPositionOffset - 1;
                // Clamped to the grid range, so an item near the start or end still scrolls to a
                // valid row.
                nextItemIndex = nextItemIndex < 0 ? 0 : nextItemIndex;
                nextItemIndex = nextItemIndex >= ScheduleDataGridView.RowCount ? ScheduleDataGridView.RowCount - 1 : nextItemIndex;

                DataGridViewHelper.SetStartVisibleGridRow(ScheduleDataGridView, nextItemIndex);
            }
        }

        /// <summary>
        /// Runs on each timer tick. It needs auto watch enabled, today selected, and no recent
        /// click.
        /// </summary>
        private bool IsAutoWatchActivate()
        {
            if (!Settings.EnableAutoWatchMode)
            {
                return false;
            }

            if (DateTime.Now.Date != SelectedDateTime.Date)
            {
                return false;
            }

            if (LastTimeOfUserActivity != null)
            {
                // Any click within the last AutoWatchAfterIdle seconds holds auto watch off, so
                // the grid does not scroll under the operator.
                if ((DateTime.Now - LastTimeOfUserActivity.Value).TotalSeconds < Settings.AutoWatchAfterIdle)
                {
                    return false;
                }
            }

            return true;
        }

        private void StartAutoWatch()
        {
            // MinValue makes the idle time far larger than any AutoWatchAfterIdle. Auto watch
            // therefore takes effect on the next tick and lasts until the operator clicks again.
            LastTimeOfUserActivity = DateTime.MinValue;
        }

        protected override void WndProc(ref Message m)
        {
            // Clicks on child controls such as the grid come to this control as WM_PARENTNOTIFY
            // with the button message in WParam. Both forms count as user activity.
            if (m.Msg == WM_LBUTTONDOWN || (m.Msg == WM_PARENTNOTIFY && (int)m.WParam == WM_LBUTTONDOWN))
            {
                LastTimeOfUserActivity = DateTime.Now;
            }
            else if (m.Msg == WM_RBUTTONDOWN || (m.Msg == WM_PARENTNOTIFY && (int)m.WParam == WM_RBUTTONDOWN))
            {
                LastTimeOfUserActivity = DateTime.Now;
            }

            base.WndProc(ref m);
        }

        private void ScheduleTemplatesMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            var mc = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            // The progress form runs the request on the matrix's template manager before the list
            // opens.
            AsyncRequestForm progress = new AsyncRequestForm(mc.TemplateManager);

            // The template list opens only after the templates request finishes without being
            // cancelled.
            if (DialogResult.Cancel == progress.ShowDialog(this))
            {
                return;
            }

            // The template list works with the same matrix control.
            TemplatesList skinList = new TemplatesList(mc);

            skinList.ShowDialog(this);
        }

        private void ScheduleSettingsMenuItem_Click(object sender, EventArgs e)
        {
            // The Settings object is passed to the dialog and saved only after OK.
            ScheduleControlSettings SettingsDlg = new ScheduleControlSettings(Settings);

            if (System.Windows.Forms.DialogResult.Cancel == SettingsDlg.ShowDialog(this))
            {
                return;
            }

            // Display settings are persisted as soon as the dialog is confirmed, not only on
            // close.
            Settings.SaveSettings((Solrovan.Plugins.IPluginSitePersist)PluginSite);
        }

        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only visibility changes here. SaveSettings stores it when the window is destroyed.
            StatusBarStrip.Visible = !StatusBarStrip.Visible;
            StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
        }

        /// <summary>
        /// Owns the timer, both context menus and the error provider, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private StatusStrip StatusBarStrip;
        private ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Its text and color are changed by MatrixStatusView on connect and disconnect.
        /// </summary>
        private ToolStripStatusLabel MatrixToolStripStatusLabel;
        private Panel panel1;
        private Button RefreshButton;
        private Label label1;
        /// <summary>
        /// A virtual-mode grid with read-only, single, full-row selection, whose rows are indexes
        /// into ScheduleItems.
        /// </summary>
        private DataGridView ScheduleDataGridView;
        private GroupBox ScheduleCtrlGroupBox;
        /// <summary>
        /// Shows the next action's start time, and is hidden when there is none.
        /// </summary>
        private Label NextActionTimeLabel;
        private Label TextLabel4;
        /// <summary>
        /// Updated with the current time on every timer tick.
        /// </summary>
        private Label CurrentTimeLabel;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private ContextMenuStrip ScheduleItemsContextMenu;
        private ToolStripMenuItem AddModifierToolStripMenuItem;
        private ToolStripMenuItem EditModifierToolStripMenuItem;
        /// <summary>
        /// Its Text and Tag switch between disable and enable, depending on the selected row.
        /// </summary>
        private ToolStripMenuItem CancelActionToolStripMenuItem;
        private ToolStripMenuItem RemoveModifierToolStripMenuItem;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewImageColumn dataGridViewImageColumn2;
        private Button SelectDateButton;
        /// <summary>
        /// Written by UpdateSelectedDate whenever the selected date changes.
        /// </summary>
        private Label CurrentDateLabel;
        private Label label2;
        /// <summary>
        /// Enabled from construction with a one-second interval. It drives the queue, the midnight
        /// move and auto watch.
        /// </summary>
        private System.Windows.Forms.Timer UpdateUITimer;
        /// <summary>
        /// Enabled only while today is the selected day.
        /// </summary>
        private Button SetAutoWatchStateBtn;
        private Button SettingsButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ActionDescriptionToolStripMenuItem;
        /// <summary>
        /// Opened below SettingsButton by SettingsButton_Click.
        /// </summary>
        private ContextMenuStrip MainContextMenu;
        private ToolStripMenuItem ScheduleTemplatesMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ScheduleSettingsMenuItem;
        /// <summary>
        /// This name and the four below are the keys OnCellValueNeeded switches on to fill cells.
        /// </summary>
        private DataGridViewImageColumn ItemType;
        private DataGridViewTextBoxColumn StatusName;
        private DataGridViewTextBoxColumn StartTime;
        private DataGridViewTextBoxColumn UserName;
        private DataGridViewTextBoxColumn Description;
        private ToolStripMenuItem панелиИнструментовToolStripMenuItem;
        private ToolStripMenuItem StatusBarToolStripMenuItem;
        /// <summary>
        /// Accepts digits only, through GetDayOffsetChange. It is disabled while a request is
        /// pending.
        /// </summary>
        private TextBox NextDaysOffsetEdit;
        private Label DayOffsetLabel;
        private Button SetScheduleButton;
        private TextBox PrevDaysOffsetEdit;
        private Label PrevDaysLabel;
        private Button NextItemsButton;
        private Button CurrentItemsButton;
        private Button PrevItemButton;
        /// <summary>
        /// Shows the real-period warning beside SetScheduleButton. SelectScheduleItems clears it.
        /// </summary>
        private ErrorProvider SchedulePeriodErrorProvider;

        /// <summary>
        /// Disposing components also disposes the timer, which stops its ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the error text, icon alignment and padding stored in resources for one control.
        /// All three entries must exist in the resources.
        /// </summary>
        private void ApplyErrorProviderResources(ComponentResourceManager resources, Control control, string name)
        {
            this.SchedulePeriodErrorProvider.SetError(control, resources.GetString(name + ".Error"));
            this.SchedulePeriodErrorProvider.SetIconAlignment(control, (ErrorIconAlignment)resources.GetObject(name + ".IconAlignment"));
            this.SchedulePeriodErrorProvider.SetIconPadding(control, (int)resources.GetObject(name + ".IconPadding"));
        }

        /// <summary>
        /// Builds every control, wires all event handlers and enables the one-second timer. The
        /// constructor calls it before anything touches a control. The grid uses virtual mode with
        /// full-row single selection, so cell values come from OnCellValueNeeded and GetSelectedRow
        /// sees at most one row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RouterScheduleControlPlugin));
            DataGridViewCellStyle columnHeadersCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersCellStyle = new DataGridViewCellStyle();
            this.StatusBarStrip = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.MatrixToolStripStatusLabel = new ToolStripStatusLabel();
            this.panel1 = new Panel();
            this.SettingsButton = new Button();
            this.ScheduleCtrlGroupBox = new GroupBox();
            this.PrevDaysOffsetEdit = new TextBox();
            this.PrevDaysLabel = new Label();
            this.NextItemsButton = new Button();
            this.CurrentItemsButton = new Button();
            this.PrevItemButton = new Button();
            this.SetScheduleButton = new Button();
            this.NextDaysOffsetEdit = new TextBox();
            this.DayOffsetLabel = new Label();
            this.SetAutoWatchStateBtn = new Button();
            this.CurrentDateLabel = new Label();
            this.label2 = new Label();
            this.SelectDateButton = new Button();
            this.NextActionTimeLabel = new Label();
            this.TextLabel4 = new Label();
            this.CurrentTimeLabel = new Label();
            this.RefreshButton = new Button();
            this.label1 = new Label();
            this.ScheduleDataGridView = new DataGridView();
            this.ItemType = new DataGridViewImageColumn();
            this.StatusName = new DataGridViewTextBoxColumn();
            this.StartTime = new DataGridViewTextBoxColumn();
            this.UserName = new DataGridViewTextBoxColumn();
            this.Description = new DataGridViewTextBoxColumn();
            this.ScheduleItemsContextMenu = new ContextMenuStrip(this.components);
            this.AddModifierToolStripMenuItem = new ToolStripMenuItem();
            this.EditModifierToolStripMenuItem = new ToolStripMenuItem();
            this.RemoveModifierToolStripMenuItem = new ToolStripMenuItem();
            this.CancelActionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.ActionDescriptionToolStripMenuItem = new ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            this.dataGridViewImageColumn1 = new DataGridViewImageColumn();
            this.dataGridViewImageColumn2 = new DataGridViewImageColumn();
            this.UpdateUITimer = new System.Windows.Forms.Timer(this.components);
            this.MainContextMenu = new ContextMenuStrip(this.components);
            this.ScheduleTemplatesMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.ScheduleSettingsMenuItem = new ToolStripMenuItem();
            this.панелиИнструментовToolStripMenuItem = new ToolStripMenuItem();
            this.StatusBarToolStripMenuItem = new ToolStripMenuItem();
            this.SchedulePeriodErrorProvider = new ErrorProvider(this.components);
            this.StatusBarStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ScheduleCtrlGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.ScheduleDataGridView)).BeginInit();
            this.ScheduleItemsContextMenu.SuspendLayout();
            this.MainContextMenu.SuspendLayout();
            ((ISupportInitialize)(this.SchedulePeriodErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // StatusBarStrip
            // 
            resources.ApplyResources(this.StatusBarStrip, "StatusBarStrip");
            ApplyErrorProviderResources(resources, this.StatusBarStrip, "StatusBarStrip");
            this.StatusBarStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.MatrixToolStripStatusLabel});
            this.StatusBarStrip.Name = "StatusBarStrip";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // MatrixToolStripStatusLabel
            // 
            resources.ApplyResources(this.MatrixToolStripStatusLabel, "MatrixToolStripStatusLabel");
            this.MatrixToolStripStatusLabel.BackColor = Color.Red;
            this.MatrixToolStripStatusLabel.ForeColor = Color.White;
            this.MatrixToolStripStatusLabel.Name = "MatrixToolStripStatusLabel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.SettingsButton);
            this.panel1.Controls.Add(this.ScheduleCtrlGroupBox);
            this.panel1.Controls.Add(this.NextActionTimeLabel);
            this.panel1.Controls.Add(this.TextLabel4);
            this.panel1.Controls.Add(this.CurrentTimeLabel);
            this.panel1.Controls.Add(this.RefreshButton);
            this.panel1.Controls.Add(this.label1);
            ApplyErrorProviderResources(resources, this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // SettingsButton
            // 
            resources.ApplyResources(this.SettingsButton, "SettingsButton");
            ApplyErrorProviderResources(resources, this.SettingsButton, "SettingsButton");
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.UseVisualStyleBackColor = true;
            this.SettingsButton.Click += new EventHandler(this.SettingsButton_Click);
            // 
            // ScheduleCtrlGroupBox
            // 
            resources.ApplyResources(this.ScheduleCtrlGroupBox, "ScheduleCtrlGroupBox");
            this.ScheduleCtrlGroupBox.Controls.Add(this.PrevDaysOffsetEdit);
            this.ScheduleCtrlGroupBox.Controls.Add(this.PrevDaysLabel);
            this.ScheduleCtrlGroupBox.Controls.Add(this.NextItemsButton);
            this.ScheduleCtrlGroupBox.Controls.Add(this.CurrentItemsButton);
            this.ScheduleCtrlGroupBox.Controls.Add(this.PrevItemButton);
            this.ScheduleCtrlGroupBox.Controls.Add(this.SetScheduleButton);
            this.ScheduleCtrlGroupBox.Controls.Add(this.NextDaysOffsetEdit);
            this.ScheduleCtrlGroupBox.Controls.Add(this.DayOffsetLabel);
            this.ScheduleCtrlGroupBox.Controls.Add(this.SetAutoWatchStateBtn);
            this.ScheduleCtrlGroupBox.Controls.Add(this.CurrentDateLabel);
            this.ScheduleCtrlGroupBox.Controls.Add(this.label2);
            this.ScheduleCtrlGroupBox.Controls.Add(this.SelectDateButton);
            ApplyErrorProviderResources(resources, this.ScheduleCtrlGroupBox, "ScheduleCtrlGroupBox");
            this.ScheduleCtrlGroupBox.Name = "ScheduleCtrlGroupBox";
            this.ScheduleCtrlGroupBox.TabStop = false;
            // 
            // PrevDaysOffsetEdit
            // 
            resources.ApplyResources(this.PrevDaysOffsetEdit, "PrevDaysOffsetEdit");
            ApplyErrorProviderResources(resources, this.PrevDaysOffsetEdit, "PrevDaysOffsetEdit");
            this.PrevDaysOffsetEdit.Name = "PrevDaysOffsetEdit";
            this.PrevDaysOffsetEdit.TextChanged += new EventHandler(this.OnPrevDayOffsetChange);
            // 
            // PrevDaysLabel
            // 
            resources.ApplyResources(this.PrevDaysLabel, "PrevDaysLabel");
            ApplyErrorProviderResources(resources, this.PrevDaysLabel, "PrevDaysLabel");
            this.PrevDaysLabel.Name = "PrevDaysLabel";
            // 
            // NextItemsButton
            // 
            resources.ApplyResources(this.NextItemsButton, "NextItemsButton");
            ApplyErrorProviderResources(resources, this.NextItemsButton, "NextItemsButton");
            this.NextItemsButton.Name = "NextItemsButton";
            this.NextItemsButton.UseVisualStyleBackColor = true;
            this.NextItemsButton.Click += new EventHandler(this.NextItemsButton_Click);
            // 
            // CurrentItemsButton
            // 
            resources.ApplyResources(this.CurrentItemsButton, "CurrentItemsButton");
            ApplyErrorProviderResources(resources, this.CurrentItemsButton, "CurrentItemsButton");
            this.CurrentItemsButton.Name = "CurrentItemsButton";
            this.CurrentItemsButton.UseVisualStyleBackColor = true;
            this.CurrentItemsButton.Click += new EventHandler(this.CurrentItemsButton_Click);
            // 
            // PrevItemButton
            // 
            resources.ApplyResources(this.PrevItemButton, "PrevItemButton");
            ApplyErrorProviderResources(resources, this.PrevItemButton, "PrevItemButton");
            this.PrevItemButton.Name = "PrevItemButton";
            this.PrevItemButton.UseVisualStyleBackColor = true;
            this.PrevItemButton.Click += new EventHandler(this.PrevItemButton_Click);
            // 
            // SetScheduleButton
            // 
            resources.ApplyResources(this.SetScheduleButton, "SetScheduleButton");
            ApplyErrorProviderResources(resources, this.SetScheduleButton, "SetScheduleButton");
            this.SetScheduleButton.Name = "SetScheduleButton";
            this.SetScheduleButton.UseVisualStyleBackColor = true;
            this.SetScheduleButton.Click += new EventHandler(this.OnSetScheduleFilter);
            // 
            // NextDaysOffsetEdit
            // 
            resources.ApplyResources(this.NextDaysOffsetEdit, "NextDaysOffsetEdit");
            ApplyErrorProviderResources(resources, this.NextDaysOffsetEdit, "NextDaysOffsetEdit");
            this.NextDaysOffsetEdit.Name = "NextDaysOffsetEdit";
            this.NextDaysOffsetEdit.TextChanged += new EventHandler(this.OnNextDayOffsetChange);
            // 
            // DayOffsetLabel
            // 
            resources.ApplyResources(this.DayOffsetLabel, "DayOffsetLabel");
            ApplyErrorProviderResources(resources, this.DayOffsetLabel, "DayOffsetLabel");
            this.DayOffsetLabel.Name = "DayOffsetLabel";
            // 
            // SetAutoWatchStateBtn
            // 
            resources.ApplyResources(this.SetAutoWatchStateBtn, "SetAutoWatchStateBtn");
            ApplyErrorProviderResources(resources, this.SetAutoWatchStateBtn, "SetAutoWatchStateBtn");
            this.SetAutoWatchStateBtn.Image = Properties.Resources.sched_spy;
            this.SetAutoWatchStateBtn.Name = "SetAutoWatchStateBtn";
            this.SetAutoWatchStateBtn.UseVisualStyleBackColor = true;
            this.SetAutoWatchStateBtn.Click += new EventHandler(this.SetAutoWatchStateBtn_Click);
            // 
            // CurrentDateLabel
            // 
            resources.ApplyResources(this.CurrentDateLabel, "CurrentDateLabel");
            this.CurrentDateLabel.ForeColor = Color.ForestGreen;
            ApplyErrorProviderResources(resources, this.CurrentDateLabel, "CurrentDateLabel");
            this.CurrentDateLabel.Name = "CurrentDateLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            ApplyErrorProviderResources(resources, this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SelectDateButton
            // 
            resources.ApplyResources(this.SelectDateButton, "SelectDateButton");
            ApplyErrorProviderResources(resources, this.SelectDateButton, "SelectDateButton");
            this.SelectDateButton.Name = "SelectDateButton";
            this.SelectDateButton.UseVisualStyleBackColor = true;
            this.SelectDateButton.Click += new EventHandler(this.SelectDateButton_Click);
            // 
            // NextActionTimeLabel
            // 
            resources.ApplyResources(this.NextActionTimeLabel, "NextActionTimeLabel");
            this.NextActionTimeLabel.ForeColor = Color.OrangeRed;
            ApplyErrorProviderResources(resources, this.NextActionTimeLabel, "NextActionTimeLabel");
            this.NextActionTimeLabel.Name = "NextActionTimeLabel";
            // 
            // TextLabel4
            // 
            resources.ApplyResources(this.TextLabel4, "TextLabel4");
            ApplyErrorProviderResources(resources, this.TextLabel4, "TextLabel4");
            this.TextLabel4.Name = "TextLabel4";
            // 
            // CurrentTimeLabel
            // 
            resources.ApplyResources(this.CurrentTimeLabel, "CurrentTimeLabel");
            this.CurrentTimeLabel.ForeColor = Color.ForestGreen;
            ApplyErrorProviderResources(resources, this.CurrentTimeLabel, "CurrentTimeLabel");
            this.CurrentTimeLabel.Name = "CurrentTimeLabel";
            // 
            // RefreshButton
            // 
            resources.ApplyResources(this.RefreshButton, "RefreshButton");
            ApplyErrorProviderResources(resources, this.RefreshButton, "RefreshButton");
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.UseVisualStyleBackColor = true;
            this.RefreshButton.Click += new EventHandler(this.RefreshButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            ApplyErrorProviderResources(resources, this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ScheduleDataGridView
            // 
            resources.ApplyResources(this.ScheduleDataGridView, "ScheduleDataGridView");
            this.ScheduleDataGridView.AllowUserToAddRows = false;
            this.ScheduleDataGridView.AllowUserToDeleteRows = false;
            this.ScheduleDataGridView.AllowUserToOrderColumns = true;
            this.ScheduleDataGridView.AllowUserToResizeRows = false;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = SystemColors.Control;
            columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            this.ScheduleDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.ScheduleDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ScheduleDataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.ItemType,
            this.StatusName,
            this.StartTime,
            this.UserName,
            this.Description});
            this.ScheduleDataGridView.ContextMenuStrip = this.ScheduleItemsContextMenu;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.ScheduleDataGridView.DefaultCellStyle = defaultCellStyle;
            ApplyErrorProviderResources(resources, this.ScheduleDataGridView, "ScheduleDataGridView");
            this.ScheduleDataGridView.MultiSelect = false;
            this.ScheduleDataGridView.Name = "ScheduleDataGridView";
            this.ScheduleDataGridView.ReadOnly = true;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = SystemColors.Control;
            rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            this.ScheduleDataGridView.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.ScheduleDataGridView.RowHeadersVisible = false;
            this.ScheduleDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ScheduleDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ScheduleDataGridView.VirtualMode = true;
            this.ScheduleDataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.OnCellFormatting);
            this.ScheduleDataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.OnCellValueNeeded);
            this.ScheduleDataGridView.DataError += new DataGridViewDataErrorEventHandler(this.OnGridViewDataError);
            this.ScheduleDataGridView.SelectionChanged += new EventHandler(this.OnSelectionChanged);
            this.ScheduleDataGridView.MouseDown += new MouseEventHandler(this.OnScheduleGridMouseDown);
            // 
            // ItemType
            // 
            this.ItemType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.ItemType.DataPropertyName = "ItemType";
            this.ItemType.FillWeight = 35F;
            resources.ApplyResources(this.ItemType, "ItemType");
            this.ItemType.Name = "ItemType";
            this.ItemType.ReadOnly = true;
            this.ItemType.Resizable = DataGridViewTriState.False;
            // 
            // StatusName
            // 
            this.StatusName.DataPropertyName = "StatusName";
            this.StatusName.FillWeight = 109.6198F;
            resources.ApplyResources(this.StatusName, "StatusName");
            this.StatusName.Name = "StatusName";
            this.StatusName.ReadOnly = true;
            // 
            // StartTime
            // 
            this.StartTime.DataPropertyName = "StartTime";
            this.StartTime.FillWeight = 109.6198F;
            resources.ApplyResources(this.StartTime, "StartTime");
            this.StartTime.Name = "StartTime";
            this.StartTime.ReadOnly = true;
            // 
            // UserName
            // 
            this.UserName.DataPropertyName = "UserName";
            this.UserName.FillWeight = 109.6198F;
            resources.ApplyResources(this.UserName, "UserName");
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            this.Description.FillWeight = 109.6198F;
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            // 
            // ScheduleItemsContextMenu
            // 
            resources.ApplyResources(this.ScheduleItemsContextMenu, "ScheduleItemsContextMenu");
            ApplyErrorProviderResources(resources, this.ScheduleItemsContextMenu, "ScheduleItemsContextMenu");
            this.ScheduleItemsContextMenu.Items.AddRange(new ToolStripItem[] {
            this.AddModifierToolStripMenuItem,
            this.EditModifierToolStripMenuItem,
            this.RemoveModifierToolStripMenuItem,
            this.CancelActionToolStripMenuItem,
            this.toolStripSeparator1,
            this.ActionDescriptionToolStripMenuItem});
            this.ScheduleItemsContextMenu.Name = "ScheduleItemsContextMenu";
            // 
            // AddModifierToolStripMenuItem
            // 
            resources.ApplyResources(this.AddModifierToolStripMenuItem, "AddModifierToolStripMenuItem");
            this.AddModifierToolStripMenuItem.Name = "AddModifierToolStripMenuItem";
            this.AddModifierToolStripMenuItem.Click += new EventHandler(this.AddActionToolStripMenuItem_Click);
            // 
            // EditModifierToolStripMenuItem
            // 
            resources.ApplyResources(this.EditModifierToolStripMenuItem, "EditModifierToolStripMenuItem");
            this.EditModifierToolStripMenuItem.Name = "EditModifierToolStripMenuItem";
            this.EditModifierToolStripMenuItem.Click += new EventHandler(this.EditActionToolStripMenuItem_Click);
            // 
            // RemoveModifierToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveModifierToolStripMenuItem, "RemoveModifierToolStripMenuItem");
            this.RemoveModifierToolStripMenuItem.Name = "RemoveModifierToolStripMenuItem";
            this.RemoveModifierToolStripMenuItem.Click += new EventHandler(this.RemoveModifierToolStripMenuItem_Click);
            // 
            // CancelActionToolStripMenuItem
            // 
            resources.ApplyResources(this.CancelActionToolStripMenuItem, "CancelActionToolStripMenuItem");
            this.CancelActionToolStripMenuItem.Name = "CancelActionToolStripMenuItem";
            this.CancelActionToolStripMenuItem.Click += new EventHandler(this.CancelActionToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // ActionDescriptionToolStripMenuItem
            // 
            resources.ApplyResources(this.ActionDescriptionToolStripMenuItem, "ActionDescriptionToolStripMenuItem");
            this.ActionDescriptionToolStripMenuItem.Name = "ActionDescriptionToolStripMenuItem";
            this.ActionDescriptionToolStripMenuItem.Click += new EventHandler(this.ActionDescriptionToolStripMenuItem_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "StatusName";
            this.dataGridViewTextBoxColumn1.FillWeight = 105.9645F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "StartTime";
            this.dataGridViewTextBoxColumn2.FillWeight = 105.9645F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "UserName";
            this.dataGridViewTextBoxColumn3.FillWeight = 105.9645F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Description";
            this.dataGridViewTextBoxColumn4.FillWeight = 105.9645F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "ScheduleItem";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "IsNextPlayedItem";
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.DataPropertyName = "StatusIcon";
            this.dataGridViewImageColumn1.FillWeight = 30F;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn2
            // 
            this.dataGridViewImageColumn2.DataPropertyName = "ItemType";
            this.dataGridViewImageColumn2.FillWeight = 30F;
            resources.ApplyResources(this.dataGridViewImageColumn2, "dataGridViewImageColumn2");
            this.dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
            this.dataGridViewImageColumn2.ReadOnly = true;
            this.dataGridViewImageColumn2.Resizable = DataGridViewTriState.True;
            this.dataGridViewImageColumn2.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // UpdateUITimer
            // 
            this.UpdateUITimer.Enabled = true;
            this.UpdateUITimer.Interval = 1000;
            this.UpdateUITimer.Tick += new EventHandler(this.OnUpdateUITimer);
            // 
            // MainContextMenu
            // 
            resources.ApplyResources(this.MainContextMenu, "MainContextMenu");
            ApplyErrorProviderResources(resources, this.MainContextMenu, "MainContextMenu");
            this.MainContextMenu.Items.AddRange(new ToolStripItem[] {
            this.ScheduleTemplatesMenuItem,
            this.toolStripSeparator2,
            this.ScheduleSettingsMenuItem,
            this.панелиИнструментовToolStripMenuItem});
            this.MainContextMenu.Name = "MainContextMenu";
            // 
            // ScheduleTemplatesMenuItem
            // 
            resources.ApplyResources(this.ScheduleTemplatesMenuItem, "ScheduleTemplatesMenuItem");
            this.ScheduleTemplatesMenuItem.Name = "ScheduleTemplatesMenuItem";
            this.ScheduleTemplatesMenuItem.Click += new EventHandler(this.ScheduleTemplatesMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // ScheduleSettingsMenuItem
            // 
            resources.ApplyResources(this.ScheduleSettingsMenuItem, "ScheduleSettingsMenuItem");
            this.ScheduleSettingsMenuItem.Name = "ScheduleSettingsMenuItem";
            this.ScheduleSettingsMenuItem.Click += new EventHandler(this.ScheduleSettingsMenuItem_Click);
            // 
            // панелиИнструментовToolStripMenuItem
            // 
            resources.ApplyResources(this.панелиИнструментовToolStripMenuItem, "панелиИнструментовToolStripMenuItem");
            this.панелиИнструментовToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.StatusBarToolStripMenuItem});
            this.панелиИнструментовToolStripMenuItem.Name = "панелиИнструментовToolStripMenuItem";
            // 
            // StatusBarToolStripMenuItem
            // 
            resources.ApplyResources(this.StatusBarToolStripMenuItem, "StatusBarToolStripMenuItem");
            this.StatusBarToolStripMenuItem.Checked = true;
            this.StatusBarToolStripMenuItem.CheckState = CheckState.Checked;
            this.StatusBarToolStripMenuItem.Name = "StatusBarToolStripMenuItem";
            this.StatusBarToolStripMenuItem.Click += new EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // SchedulePeriodErrorProvider
            // 
            this.SchedulePeriodErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.SchedulePeriodErrorProvider, "SchedulePeriodErrorProvider");
            // 
            // RouterScheduleControlPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ScheduleDataGridView);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.StatusBarStrip);
            this.DoubleBuffered = true;
            ApplyErrorProviderResources(resources, this, "$this");
            this.MinimumSize = new Size(530, 100);
            this.Name = "RouterScheduleControlPlugin";
            this.StatusBarStrip.ResumeLayout(false);
            this.StatusBarStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ScheduleCtrlGroupBox.ResumeLayout(false);
            this.ScheduleCtrlGroupBox.PerformLayout();
            ((ISupportInitialize)(this.ScheduleDataGridView)).EndInit();
            this.ScheduleItemsContextMenu.ResumeLayout(false);
            this.MainContextMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.SchedulePeriodErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
