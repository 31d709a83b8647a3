/*
 * Hosts the media planner as a window plugin: the host calls CreateChildWnd, which supplies the
 * connection string, user id and culture to Initialize. Initialize builds the data accessor,
 * checks the database schema version, loads layout and settings, and parents the control to the
 * host window. SetSite connects the control to the host event manager so that USER_CHANGED events
 * reach ChangeUser. Every close or re-init path first goes through TryResolveEditingData, which
 * saves the layout and resolves open edit forms. Alerts can be queued from any thread into a
 * concurrent queue, and a UI timer drains it into the alert form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using MediaPlanner.Forms;

namespace MediaPlanner
{    
    public partial class MediaPlannerControl : UserControl, Solrovan.Plugins.IWindowPlugin, Solrovan.Events.IEventEndPoint, IMediaPlannerComponent
    {
        #region Fields

        //Добавлено (задачка 5012)
        // Нет никакой возможности подписаться на событие через конструктор - т.к. это Control, через наследование
        // библиотека управления компонентами у него поле designer (можно опять же через наследование наследника Control)
        // найдено единственное место во всем коде, с помощью котоого еще можно что-то как-то сделать:
        private System.EventHandler dataAccessorChanged;
        /// <summary>
        /// dataAccessorChanged backs DataAccessorChanged and userChanged backs UserChanged.
        /// </summary>
        private System.EventHandler userChanged;

        /// <summary>
        /// Each accessor below uses a compare-exchange loop: it reads the current delegate, builds
        /// the combined or reduced one, and stores it only if no other thread replaced the field in
        /// between, otherwise it retries, so concurrent subscribers are never lost.
        /// </summary>
        public event System.EventHandler DataAccessorChanged
        {
            add
            {
                System.EventHandler preHandler;
                System.EventHandler newHandler;

                do
                {
                    preHandler = this.dataAccessorChanged;
                    newHandler = (System.EventHandler)System.Delegate.Combine(
                            preHandler, value);

                }
                while (preHandler != System.Threading.Interlocked.CompareExchange(ref this.dataAccessorChanged, newHandler, preHandler));
            }
            remove
            {
                System.EventHandler preHandler;
                System.EventHandler newHandler;

                do
                {
                    preHandler = this.dataAccessorChanged;
                    newHandler = (System.EventHandler)System.Delegate.Remove(
                            preHandler, value);

                }

                while (preHandler != System.Threading.Interlocked.CompareExchange(ref this.dataAccessorChanged, newHandler, preHandler));
            }
        }

        public event System.EventHandler UserChanged
        {
            add
            {
                System.EventHandler preHandler;
                System.EventHandler newHandler;

                do
                {
                    preHandler = this.userChanged;
                    newHandler = (System.EventHandler)System.Delegate.Combine(
                            preHandler, value);

                }
                while (preHandler != System.Threading.Interlocked.CompareExchange(ref this.userChanged, newHandler, preHandler));
            }
            remove
            {
                System.EventHandler preHandler;
                System.EventHandler newHandler;

                do
                {
                    preHandler = this.userChanged;
                    newHandler = (System.EventHandler)System.Delegate.Remove(
                            preHandler, value);

                }

                while (preHandler != System.Threading.Interlocked.CompareExchange(ref this.userChanged, newHandler, preHandler));
            }
        }
        //Конец добавления (задачка 5012)

        #endregion Fields

        #region IWindowPlugin (Methods)

        public bool Initialize(object parentWnd, string dbConnectionString, int userId, int culture)
        {
            // A missing connection string is reported to the host log and to the user, and nothing
            // else is initialised.
            if (string.IsNullOrEmpty(dbConnectionString))
            {
                callbackTable.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR, MediaPlanner.Properties.Resources.Str_EmptyDbConnection);
                MessageBox.Show(MediaPlanner.Properties.Resources.Str_EmptyDbConnection, MediaPlanner.Properties.Resources.Str_Alert, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            #region InitCtrls

            // InitCtrls runs only while components is still null, so a second Initialize on the
            // same control does not build the controls again.
            if (this.components == null)
                this.InitCtrls();

            #endregion InitCtrls

            try
            {
                // Setting UserId raises UserChanged, and the DataAccessor setter checks the
                // connection, reloads settings and raises DataAccessorChanged, so subscribers are
                // notified in that order.
                this.UserId = userId;
                this.DataAccessor = new DataAccess.MediaPlanDBAccessor(this, dbConnectionString);

                syncContext = new SyncContext(this);
                syncContext.OnSyncEventsAppear += OnSyncEventsAppear;

                // The database must be at least ComponentDbActualVersion: for example, a database
                // reporting 565 against the required 570 shows the update message and Initialize
                // returns false.
                int actualDbVersion = DataAccessor.GetActualDbVersion();
                if (ComponentDbActualVersion > actualDbVersion)
                {
                    string message = string.Format(MediaPlanner.Properties.Resources.Str_CheckMdbMpUpdate, actualDbVersion, this.ComponentDbActualVersion);
                    callbackTable.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR, message);
                    MessageBox.Show(message, MediaPlanner.Properties.Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                 }

                this.DataAccessor.SetDefaultSpotTypes();                                
                this.LoadLayout();                

                //Показывать ли вкладку "Соответствие плана эфиру", отчет "Соответствие статуса ролика ротации" и отчёт "Ротация" (Задача 3818)
                viewingGridsToolStripMenuItem.Visible = (Solrovan.Sys.Configuration.CheckLicense("MP_COMMERCIAL_SCHED") == 0)?false:true;

                // A non-positive user id leaves the control visible but disabled.
                this.Enabled = userId > 0;                
                Solrovan.Unisex.WindowRelator.SetParent(this, parentWnd);

                // DateTime.MinValue means LastClosedDay was never stored, so it is set to now and
                // persisted once.
                if (settings.LastClosedDay == DateTime.MinValue)
                {
                    settings.LastClosedDay = DateTime.Now;
                    settings.Save(dataAccessor, SettingsNode);
                }

                this.WriteLog(String.Format("@ Login user @ User={0}({1})", userId, userId > 0 ? Solrovan.Sys.Administration.CurrentUser.Login : ""), Actions.LoginUser);                
            }
            catch (Exception exception)
            {
                // Only failures inside this try are caught; the three calls after it run outside
                // it, so their exceptions reach the caller.
                this.SendException("Component initialization error", exception);
                return false;
            }

            this.DataAccessor.SetDefaultPayments();
            this.UpdateAttributes();
            this.CreateReportsIfNotExists();
            return true;
        }

        /// <summary>
        /// Replaces the user and data accessor only after the user has resolved unsaved edit forms,
        /// and returns false when that is cancelled or the accessor cannot be built.
        /// </summary>
        public bool ReInitialize(string dbConnectionString, int userId)
        {
            bool result = false;
            if (this.TryResolveEditingData(this.Handle))
            {
                try
                {
                    this.UserId = userId;
                    this.DataAccessor = new DataAccess.MediaPlanDBAccessor(this, dbConnectionString);
                    this.Enabled = userId > 0;

                    result = true;
                    MessageBox.Show("Component re-initialized");
                }
                catch (Exception exception)
                {
                    this.SendException("Component re-initialization error", exception);
                }
            }
            return result;
        }

        /// <summary>
        /// Switches the logged user without rebuilding the accessor, after first emptying its
        /// covenantee, user, tariff scale and media plan caches; returns false if edit forms could
        /// not be resolved.
        /// </summary>
        public bool ChangeUser(int userId)
        {
            bool result = false;
            if (this.TryResolveEditingData(this.Handle))
            {
                this.dataAccessor.ClearCovenanteeCache();
                this.dataAccessor.ClearUsersCache();
                this.dataAccessor.ClearTatiffScaleCache();
                this.dataAccessor.ClearMediaPlanCache();

                this.UserId = userId;
                this.Enabled = userId > 0;

                this.WriteLog(String.Format("@ Change logged user @ User={0}({1})", userId, userId > 0 ? Solrovan.Sys.Administration.CurrentUser.Login : ""), Actions.ChangeLoggedUser);                
                
                result = true;

                MessageBox.Show("User changed!");
            }
            return result;
        }

        /// <summary>
        /// Besides storing the site, this gives settingsNode its value container, which the
        /// settings load and save in this file read through SettingsNode, and subscribes to
        /// USER_CHANGED, which OnEvent handles.
        /// </summary>
        public void SetSite(Solrovan.Plugins.IPluginSite environment)
        {
            this.PluginSite = environment;

            settingsNode.SetIValueContainer((Solrovan.Plugins.IPluginSitePersist)environment);

            EventSubscription = Solrovan.Events.EventManager.Connect(this, "MAIN_THREAD");
            EventSubscription.Subscribe("USER_CHANGED", null, null);            
        }

        /// <summary>
        /// Reverses SetSite: disconnects the event subscription and drops the site reference.
        /// </summary>
        public void Shutdown()
        {
            EventSubscription.Disconnect();
            EventSubscription = null;
            PluginSite = null;
        }

        #endregion

        #region IWindow (CreateChildWnd's)

        /// <summary>
        /// Refuses to start when the host has no current user; otherwise passes the host's ADO.NET
        /// connection string, the user's database id and the current culture to Initialize.
        /// </summary>
        public bool CreateChildWnd(object parent_window)
        {
            if (Solrovan.Sys.Administration.CurrentUser == null)
            {
                callbackTable.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR, MediaPlanner.Properties.Resources.Str_NotUsers);
                MessageBox.Show(MediaPlanner.Properties.Resources.Str_NotUsers, MediaPlanner.Properties.Resources.Str_Alert, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return Initialize(parent_window, Solrovan.Sys.MdbEngine.GetDbConnectionString(Solrovan.Sys.DB_STR_TYPE.DB_STR_TYPE_ADO_NET), 
                Solrovan.Sys.Administration.CurrentUser.DbId, Solrovan.Sys.Configuration.GetCurrentCulture());
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            this.SetBounds(x, y, cx, cy);
        }

        /// <summary>
        /// Closing is allowed only when TryResolveEditingData succeeds, which also saves the
        /// layout.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return this.TryResolveEditingData(this.Handle);
        }

        /// <summary>
        /// Grid settings and the control are disposed only if the user did not cancel resolving the
        /// open edit forms.
        /// </summary>
        public void DestroyWindow()
        {
            if (this.TryResolveEditingData(this.Handle))
            {
                if (gridSettings != null)
                    gridSettings.Dispose();

                this.Dispose();
            }
        }

        public bool ProcessConfig(string[] strings)
        {
            return false;
        }

        public void ConfigFinished() {  }

        #endregion IWindow (CreateChildWnd's)

        #region IEventEndPoint (Methods)

        /// <summary>
        /// Uses the site's unique id, so it reads PluginSite and needs SetSite to have run.
        /// </summary>
        public string EventEndPointName { get { return PluginSite.UniqueId; } }

        public bool OnAcceptEvent(Solrovan.Events.IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Only USER_CHANGED is handled, and ChangeUser runs only when the host's current user
        /// differs from the one this control holds; no reply event is returned.
        /// </summary>
        public Solrovan.Events.IEvent OnEvent(Solrovan.Events.IEvent evt)
        {            
            if (evt.Type == "USER_CHANGED")
            {
                if (this.UserId != Solrovan.Sys.Administration.CurrentUser.DbId) 
                {
                    this.ChangeUser(Solrovan.Sys.Administration.CurrentUser.DbId);
                }
            }

            return null;
        }

        #endregion IEventEndPoint (Methods)

        #region IMediaPlannerComponent Members

        /// <summary>
        /// Timers are stopped first so no tick runs while the objects below are being disposed; the
        /// binding source handlers are then detached.
        /// </summary>
        public void Dispose() 
        {
            if (mpStateTimer.Enabled)
                mpStateTimer.Stop();

            if (_uiTimer.Enabled)
                _uiTimer.Stop();

            syncContext.Dispose();

            mpStateTimer.Dispose();
            _uiTimer.Dispose();

            dataAccessor.Dispose();

            if (contentChecker != null)
                contentChecker.Dispose();

            bindingSourceAccounts.DataSourceChanged -= this.ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourcePayments.DataSourceChanged -= this.ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourceMediaPlans.DataSourceChanged -= this.ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourceCovenantees.DataSourceChanged -= this.ChangeVisibleColumnsOnDataSourceChanged;

            //наступаю на грабли преждевременного уничтожения!
            //Да, к сожалению, в DataAccessor идет закрытие связи с БД, в связи с чем далее остающийся код может работать неадекватно
            callbackTable.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_OK, "Component destroyed");            
        }

        public IntPtr GetControlHandle()
        {
            return this.Handle;
        }

        public User GetCurrentUser()
        {
            return dataAccessor.GetUser(UserId);
        }

        public string GetVersion()
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return version.ToString();
        }

        public void SetSize(int width, int height)
        {
            this.Size = new Size(width, height);
        }

        /// <summary>
        /// Writes the message to the component log and forwards it to the host; any exception is
        /// swallowed, so logging never fails the caller.
        /// </summary>
        public void SendMessage(int importance, string message)
        {
            try
            {
                this.WriteLog(String.Format("@ Debug message @ {0}", message), Actions.DebugMessage);
                callbackTable.SendMessage(importance, message);
            }
            catch (Exception)
            {
                { }
            }
        }

        /// <summary>
        /// The message is enqueued first, so it reaches the alert form on the next UI timer tick
        /// even if the logging calls that follow throw.
        /// </summary>
        public void SendAlert(string message)
        {
            try
            {
                _alertsQueue.Enqueue(message);
                this.WriteLog(String.Format("@ Debug message @ {0}", message), Actions.DebugMessage);
                callbackTable.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_WARN, message);
            }
            catch (Exception)
            {
                { }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// UI timer handler: refreshes uiEvents and opens or refreshes the alert form only when new
        /// alerts were drained.
        /// </summary>
        private void CheckUITimer(object sender, EventArgs e)
        {
            uiEvents.Update();
            if (this.ProcessAlertsQueue())
                this.ShowAlerts();
        }

        /// <summary>
        /// The alert form is created once and then reused; later calls show it again and pass the
        /// accumulated alert list.
        /// </summary>
        private void ShowAlerts()
        {            
            if (_alertForm == null)
            {
                _alertForm = new Forms.AlertForm(this);
                _alertForm.SetAlerts(_alerts);                
                _alertForm.Show();
            }
            else
            {
                _alertForm.Show();
                _alertForm.SetAlerts(_alerts);
            }            
        }

        /// <summary>
        /// Returns false on an empty queue so the form is not shown; otherwise moves every queued
        /// message into _alerts, for example three queued messages become three AlertInfo entries
        /// and the result is true.
        /// </summary>
        private bool ProcessAlertsQueue()
        {
            if (!_alertsQueue.Any())
                return false;
            
            string message;            
            while(_alertsQueue.TryDequeue(out message))            
                _alerts.Add(new AlertInfo(message));
            return true;
        }

        /// <summary>
        /// Formats the text as "message: exception message", then the stack trace on a new line,
        /// and logs it at error level through SendMessage.
        /// </summary>
        private void SendException(string message, Exception exception)
        {
            this.SendMessage((int)Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR, String.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace));
        }

        public MediaGrid GetMediaGrid(Network network)
        {
            return new MediaGrid(this, network);
        }

        /// <summary>
        /// Returns true when closing may proceed: always with no open edit forms, false on Cancel,
        /// on a form refusing to close, or on an exception.
        /// </summary>
        private bool TryResolveEditingData(IntPtr parentWindowHandle)
        {


            bool tryClose = true;

            // A copy of OpenedForms, so the loop below iterates a fixed list even if closing a
            // form changes OpenedForms.
            var editForms = new List<IEditForm>(this.OpenedForms);

            //Задача 4624
            SaveLayout();


            // The layout is saved before this check, so it is stored even when the user later
            // cancels.
            if (editForms.Count > 0)
            {
                DialogResult result;
                using (var saveChangesDialog = new Forms.SaveChangesDialog())
                {
                    saveChangesDialog.Text = "Media Planner";
                    saveChangesDialog.Question = MediaPlanner.Properties.Resources.Str_SaveDataChangesQuestion;
                    saveChangesDialog.DataSource = editForms;
                    saveChangesDialog.ItemDisplayMember = "Text";

                    // Wraps the given native handle so the dialog is modal to that window.
                    NativeWindow nativeWindow = new NativeWindow();
                    nativeWindow.AssignHandle(parentWindowHandle);

                    result = saveChangesDialog.ShowDialog(nativeWindow);
                }

                if (result == DialogResult.Cancel)
                {
                    tryClose = false;
                }
                else
                {
                    // Yes closes the forms with their changes saved; any other non-Cancel result
                    // closes them with the changes discarded.
                    bool saveChanges = result == DialogResult.Yes;

                    try
                    {
                        foreach (var editForm in editForms)
                        {
                            // The first form that refuses to close stops the loop; forms already
                            // closed stay closed.
                            if (!editForm.Close(saveChanges, true))
                            {
                                tryClose = false;
                                break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        this.SendException("Error while closing child form", exception);
                        return false;
                    }
                }
            }
            
            return tryClose;
        }

        /// <summary>
        /// Settings are reloaded from the new accessor before subscribers run, so handlers see the
        /// settings of the new database.
        /// </summary>
        private void OnDataAccessorChange(EventArgs e)
        {
            settings = MediaPlannerComponentSettings.Load(dataAccessor, SettingsNode);
            // The delegate is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null invocation.
            EventHandler eventHandler = dataAccessorChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        private void OnUserChange(EventArgs e)
        {
            EventHandler eventHandler = userChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }

        #endregion Private
        #region IMpLicense Members

        /// <summary>
        /// Asks the host for the right; with silent left at its default true no message box is
        /// shown on refusal.
        /// </summary>
        public bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent = true)
        {
            bool result = this.CallbackTable.GetPermission((int)permission);
            if (!result && !silent)
                MessageBox.Show(MediaPlanner.Properties.Resources.Str_NoPermission, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return result;
        }
        /// <summary>
        /// Same check, but a shown refusal message gets ". " and additionMsg appended.
        /// </summary>
        internal bool CheckPermission(Solrovan.Sys.RIGHTS permission, bool silent, string additionMsg)
        {
            bool result = this.CallbackTable.GetPermission((int)permission);
            if (!result && !silent)
                MessageBox.Show(MediaPlanner.Properties.Resources.Str_NoPermission + ". " + additionMsg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return result;
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool CheckPermissions
        {
            get { return true; }
        }
        #endregion
        #region Properties
        public string PathToSaveReports { get; set; }

        public ExternalEngine CallbackTable
        {
            get { return this.callbackTable; }
        }

        public ExternalSettings SettingsNode
        {
            get { return this.settingsNode; }
        }

        /// <summary>
        /// The setter rejects null and runs CheckConnection before the field is assigned, so if
        /// that check throws the previous accessor stays in place.
        /// </summary>
        public DataAccess.MediaPlanDBAccessor DataAccessor
        {
            get { return this.dataAccessor; }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                value.CheckConnection();
                this.dataAccessor = value;
                this.OnDataAccessorChange(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The setter raises UserChanged on every assignment, even when the value is unchanged.
        /// </summary>
        private int UserId
        {
            get { return userId; }
            set 
            { 
                userId = value;
                this.OnUserChange(EventArgs.Empty);
            }
        }

        public int LogginUserId
        {
            get { return this.UserId; }
        }

        public MediaPlannerComponentSettings Settings
        {
            get { return this.settings; }
            set { this.settings = value; }
        }

        public List<SpotShowType> SpotShowTypes
        {
            get { return this.spotShowTypes; }
            set { this.spotShowTypes = value; }
        }

        /// <summary>
        /// Minimum database version this component accepts; Initialize compares it with the
        /// database's reported version.
        /// </summary>
        public int ComponentDbActualVersion
        {
            get { return 570; }
        }

        public decimal VatCoeff
        {
            get { return Settings.VatCoeff; }
        }
        #endregion Properties
    }
}
