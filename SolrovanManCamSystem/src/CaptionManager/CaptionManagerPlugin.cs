/*
 * Shows the stored caption actions in a grid and lets the user add, edit, copy, remove, reorder by
 * drag and drop, and test them. The host first calls SetSite, which loads Settings and puts the
 * sequence settings editor in the right panel. It then passes "deviceslist" entries to
 * ProcessConfig and calls ConfigFinished, which creates and activates the CaptionManager and fills
 * the grid. Settings is the one state shared by the grid, the dialogs and the manager; each edit
 * rebuilds the grid from it and saves it. Command results from the manager are shown in a console
 * window that is created on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;

using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Helpers;


using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.CaptionManager;
using Solrovan.Unisex;
using Newtonsoft.Json;
using Solrovan.ManCamSystem.Properties;

namespace Solrovan.ManCamSystem.CaptionManager
{
    [LocalizedHelpURI("Str_CaptionManagerUrlHelp", typeof(ManCamSystem.Properties.Resources))]
    [LocalizedDescriptionAttribute("Str_CaptionManagerDescription", typeof(ManCamSystem.Properties.Resources))]
    [LocalizedCategory("txt_Cameras_Management_System", typeof(D3API.Common.Properties.Resources))]
    [NetHelpers.Localized.LocalizedDisplayNameAttribute("Str_CaptionManagerPlugin", typeof(ManCamSystem.Properties.Resources))]

    public partial class CaptionManagerPlugin : UserControl, IBasePlugin, IWindowPlugin, IConfigMember, IConfigPart
    {
        /// <summary>
        /// Loaded in SetSite, saved after each add, edit, copy or remove, and again in Shutdown.
        /// </summary>
        private CaptionSettings Settings = new CaptionSettings();
        private IPluginSite PluginSite = null;
        /// <summary>
        /// Stays null until ConfigFinished, so every method that uses it needs configuration to
        /// have finished first, Shutdown included.
        /// </summary>
        private CaptionManager TitrationMan = null;
        /// <summary>
        /// Created by the first batch of command results and disposed and set back to null when the
        /// user closes it.
        /// </summary>
        private ConsoleMessages ConsoleMessagesDlg = null;
        /// <summary>
        /// Tells OnExecutedCommandResultList whether to call Show on the console window or only
        /// bring it forward.
        /// </summary>
        private bool IsConsoleMessagesDlgShowing = false;
        /// <summary>
        /// Lets OnCheckAction add its result handler once, however many checks run;
        /// ConsoleMessagesDlg_FormClosed resets it.
        /// </summary>
        private bool IsSubscribeForLogEvent = false;

        public CaptionManagerPlugin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only reparents the control into the host window; a failure is logged and reported to the
        /// host as false.
        /// </summary>
        public bool Initialize(Object parentWnd, string dbConnectionString, int userId, int culture)
        {
            try
            {
                WindowRelator.SetParent(this, parentWnd);
            }

            catch (Exception e)
            {
                SendException("Component initialization error", e);
                return false;
            }

            return true;
        }

        public string GetVersion()
        {
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            return ver.ToString();
        }

        private void SendException(string message, Exception exception)
        {
            // The message becomes a prefix, e.g. "Component initialization error: <exception
            // message>" followed by the stack trace on a new line.
            DebugLog.DoDbgLog("CameraManagerPlugin", "MSG", string.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        /// <summary>
        /// Must run before ConfigFinished, because Settings is loaded here and ConfigFinished
        /// builds the caption manager from it.
        /// </summary>
        public void SetSite(IPluginSite environment)
        {
            this.PluginSite = environment;
            Sys.DebugLog.Register("ManCamSystem", ManCamSystem.Properties.Resources.Str_DebugLogUserName, true);

            // A null value means the plugin manager does not expose lifetime events, and the
            // plugin then gets no shutdown notice.
            if (this.AppLifeTimeEvents != null)
            {
                AppLifeTimeEvents.ApplicationShutdownBegins += new Action(ApplicationShutdownBegins);
            }
            else
            {
                FentetorException.AssertAndLog("SolrovanEnvironment.PluginManagerImpl can not implement interface IApplicationLifetimeEvents");
            }

            // The persistence site has to be set before Load; the cast throws InvalidCastException
            // if the host does not implement IPluginSitePersist.
            Settings.SetSitePersist((IPluginSitePersist)environment);
            Settings.Load();

            MainSplitContainer.Panel2.Controls.Add(new SequenceSettingsDlg(Settings));
            // Index 0 refers to the editor just added, because the designer puts no controls in
            // Panel2.
            MainSplitContainer.Panel2.Controls[0].Dock = DockStyle.Fill;
        }

        private void ApplicationShutdownBegins()
        {
            if (AppLifeTimeEvents != null)
            {
                // Removing a new delegate works because delegates compare equal when target and
                // method match.
                this.AppLifeTimeEvents.ApplicationShutdownBegins -= new Action(ApplicationShutdownBegins);
            }
        }

        public void Shutdown()
        {
            // Stops the manager before the final save.
            this.TitrationMan.Deactivate();
            
            Settings.Save();
            this.PluginSite = null;
        }

        public bool CreateChildWnd(object parent_window)
        {
            // Passes the ADO.NET connection string, user id 0 and the current culture to
            // Initialize.
            return Initialize(parent_window, MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET), 0, Configuration.GetCurrentCulture());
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
            this.Dispose();
        }

        public bool ProcessConfig(string[] strings)
        {
            // strings[0] names the command, in any case; unknown commands are ignored and still
            // return true.
            string cmd = strings[0].ToLower();
            switch (cmd)
            {
                case "deviceslist":
                    string value = strings[1];
                    // A value like "cam1:DriverA; cam2:DriverB" yields the pairs ("cam1",
                    // "DriverA") and ("cam2", "DriverB").
                    string[] devices = value.Split(';');
                    
                    foreach (string d in devices)
                    {
                        // Only the whole entry is trimmed, so "cam1 : x" gives the key "cam1 " and
                        // the value " x".
                        string device = d.Trim();
                        if (!string.IsNullOrEmpty(device))
                        {
                            string[] keyPair = device.Split(':');
                            // Entries such as "a:b:c" or "abc" are skipped without error.
                            if (keyPair.Length == 2)
                            {
                                Settings.DevicesMap.Add(keyPair[0], keyPair[1]);
                            }
                        }
                    }

                    break;
            }
            return true;
        }

        public void ConfigFinished()
        {
            // Settings already holds the loaded data and the device map here, so the manager
            // starts with the complete configuration.
            TitrationMan = new CaptionManager(Settings);
            TitrationMan.Activate();
            UpdateActionsGridView();
        }

        private IApplicationLifetimeEvents AppLifeTimeEvents
        {
            // Null when the plugin manager does not implement IApplicationLifetimeEvents.
            get { return SolrovanEnvironment.PluginManagerImpl as IApplicationLifetimeEvents; }
        }

        private TitrationAction GetSelectedAction()
        {
            // MultiSelect is off, so at most one row can be selected.
            if (TitrationGridView.SelectedRows.Count < 1)
            {
                return null;
            }

            TitrationAction action = TitrationGridView.SelectedRows[0].Tag as TitrationAction;
            return action;
        }

        /// <summary>
        /// Rows follow the order of Settings.ActionManager.Actions, so a row index equals a list
        /// index, which the drag-drop reorder relies on.
        /// </summary>
        private void UpdateActionsGridView()
        {
            TitrationGridView.Rows.Clear();

            foreach (TitrationAction action in Settings.ActionManager.Actions)
            {
                DataGridViewRow row = new DataGridViewRow();
                row.Tag = action;
                
                row.Cells.Add(CreateTextCell(action.Name));
                row.Cells.Add(CreateTextCell(action.DeviceName));
                // The Params column shows how many simple actions the action holds, not their
                // content.
                row.Cells.Add(CreateTextCell(action.SimpleActions.Count));

                TitrationGridView.Rows.Add(row);
            }
        }

        private DataGridViewTextBoxCell CreateTextCell(object value)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = value;
            // The tooltip repeats the text so that values cut off by column width can still be
            // read.
            cell.ToolTipText = value.ToString();
            return cell;
        }

        private void AddAction()
        {
            // A new GUID gives the action an id that sequences can refer to.
            TitrationAction newAction = new TitrationAction(Guid.NewGuid().ToString());
            EditActionDlg editDlg = new EditActionDlg(newAction, Settings);

            try
            {
                // For the life of the dialog, results of checks run from it open in the console
                // window.
                this.TitrationMan.OnExecutedCommandResultList += new Solrovan.ManCamSystem.Objects.Driver.ExecutedResultList(OnExecutedCommandResultList);
                editDlg.OnCheckAction += new CheckAction(OnCheckAction);

                // On cancel the finally block still removes both handlers, and nothing is added or
                // saved.
                if (DialogResult.Cancel == editDlg.ShowDialog())
                {
                    return;
                }
            }
            finally
            {
                editDlg.OnCheckAction -= new CheckAction(OnCheckAction);
                this.TitrationMan.OnExecutedCommandResultList -= new Solrovan.ManCamSystem.Objects.Driver.ExecutedResultList(OnExecutedCommandResultList);
            }

            // The action is stored only after the dialog returns OK.
            Settings.ActionManager.AddAction(newAction);

            UpdateActionsGridView();
            Settings.Save();
        }

        private void EditAction()
        {
            TitrationAction selectedAction = GetSelectedAction();
            if (selectedAction == null)
            {
                return;
            }

            int selectedIndex = TitrationGridView.SelectedRows.Count > 0 ? TitrationGridView.SelectedRows[0].Index : 0;

            // The dialog gets the stored action object itself, not a copy.
            EditActionDlg editDlg = new EditActionDlg(selectedAction, Settings);

            try
            {
                editDlg.OnCheckAction += new CheckAction(OnCheckAction);
                if (DialogResult.Cancel == editDlg.ShowDialog())
                {
                    return;
                }
            }
            finally
            {
                editDlg.OnCheckAction -= new CheckAction(OnCheckAction);
            }

            // The rebuild replaces every row, so the selection is restored by the index saved
            // before the dialog opened.
            UpdateActionsGridView();
            Settings.Save();

            SelectRow(TitrationGridView, selectedIndex);
        }

        private void OnCheckAction(TitrationAction action)
        {
            // The subscription stays in place until the console window closes, so later checks
            // reuse it.
            if (!IsSubscribeForLogEvent)
            {
                this.IsSubscribeForLogEvent = true;
                this.TitrationMan.OnExecutedCommandResultList += new Solrovan.ManCamSystem.Objects.Driver.ExecutedResultList(OnExecutedCommandResultList);
            }

            SendActionMessage(action);
		}

        private void RemoveAction()
        {
            TitrationAction selectedAction = GetSelectedAction();
            if (selectedAction == null)
            {
                return;
            }

            // The action is refused while any sequence still refers to its id, so no sequence is
            // left pointing at an action that no longer exists.
            if (ActionExistsInSequence(selectedAction))
            {
                MessageBox.Show (Resources.Str_ActionExistsText, Resources.Str_RemoveItem, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (DialogResult.OK != MessageBox.Show(Resources.Str_RemoveItemConfirmText, Resources.Str_RemoveItem, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }
            
            Settings.ActionManager.RemoveAction(selectedAction);
            
            UpdateActionsGridView();
            Settings.Save();
        }
        
        private void CopyAction()
        {
            TitrationAction selectedAction = GetSelectedAction();
            if (selectedAction == null)
            {
                return;
            }

            // A new id keeps the copy apart from the original in id lookups such as
            // ActionExistsInSequence.
            TitrationAction copyOfAction = selectedAction.Clone() as TitrationAction;
            copyOfAction.Id = Guid.NewGuid().ToString();
            // For example, "Intro" becomes "Intro_Copy".
            copyOfAction.Name = string.Format("{0}_Copy", copyOfAction.Name);

            Settings.ActionManager.AddAction(copyOfAction);

            UpdateActionsGridView();
            Settings.Save();
        }

        /// <summary>
        /// Returns true at the first sequence item whose TitrationActionId matches; a null action
        /// gives false.
        /// </summary>
        private bool ActionExistsInSequence(TitrationAction action)
        {
            if (action == null)
            {
                return false;
            }

            foreach (TitrationActionSequence sequence in Settings.SequenceManager.ActionSequence)
            {
                if (sequence.ActionSequence.Exists(item => action.Id == item.TitrationActionId))
                {
                    return true;
                }
            }
            
            return false;
        }

        private void AddActionTooltipBtn_Click(object sender, EventArgs e)
        {
            AddAction();
        }

        private void EditActionsTooltipBtn_Click(object sender, EventArgs e)
        {
            EditAction();
        }

        private void RemoveActionTooltipBtn_Click(object sender, EventArgs e)
        {
            RemoveAction();
        }

        private void SequenceActionTooltipBtn_Click(object sender, EventArgs e)
        {
            // The menu opens at the top right corner of the toolstrip, converted to screen
            // coordinates.
            Point point = new Point(this.EditActionToolstrip.Right, this.EditActionToolstrip.Top);
            MainContextMenu.Show(this.PointToScreen(point));
        }

        private void AddActionMenuItem_Click(object sender, EventArgs e)
        {
            AddAction();
        }

        private void EditActionsMenuItem_Click(object sender, EventArgs e)
        {
            EditAction();
        }

        private void RemoveActionMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAction();
        }

        private void CopyActionTooltipBtn_Click(object sender, EventArgs e)
        {
            CopyAction();
        }

        /// <summary>
        /// Runs for each batch of replies from the manager: it fills the console window and then
        /// shows it or brings it to the front.
        /// </summary>
        private void OnExecutedCommandResultList(List<string> replyCollection)
        {
            if (this.ConsoleMessagesDlg == null)
            {
                this.ConsoleMessagesDlg = new ConsoleMessages();
                this.ConsoleMessagesDlg.FormClosed += new FormClosedEventHandler(ConsoleMessagesDlg_FormClosed);
            }

            this.ConsoleMessagesDlg.Fill(replyCollection);

            if (this.IsConsoleMessagesDlgShowing)
            {
                this.ConsoleMessagesDlg.Activate();
                this.ConsoleMessagesDlg.TopLevel = true;
                this.ConsoleMessagesDlg.WindowState = FormWindowState.Normal;
            }
            else
            {
                this.ConsoleMessagesDlg.Show();
                this.ConsoleMessagesDlg.TopLevel = true;
                this.IsConsoleMessagesDlgShowing = true;
            }
        }

        /// <summary>
        /// Unsubscribing and clearing the flag here means the next check subscribes again and
        /// creates a new window.
        /// </summary>
        private void ConsoleMessagesDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.IsSubscribeForLogEvent = false;
            this.TitrationMan.OnExecutedCommandResultList -= new Solrovan.ManCamSystem.Objects.Driver.ExecutedResultList(OnExecutedCommandResultList);
            this.IsConsoleMessagesDlgShowing = false;
            this.ConsoleMessagesDlg.Dispose();
            this.ConsoleMessagesDlg = null;
        }

        private void SelectRow(DataGridView gridView, int rowIndex)
        {
            // A hit test on empty space gives -1, which is ignored here.
            if (rowIndex < 0 || rowIndex >= gridView.RowCount)
            {
                return;
            }

            gridView.Rows[rowIndex].Selected = true;
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // The row under the cursor is selected so the context menu acts on it; right-clicking
            // empty space clears the selection, and the menu commands then do nothing.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = TitrationGridView.HitTest(e.X, e.Y);
                TitrationGridView.ClearSelection();
                SelectRow(TitrationGridView, hitTestInfo.RowIndex);
            }
        }

        private void SequenceActionMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void ModuleAddressMenuItem_Click(object sender, EventArgs e)
        {
            // After OK the manager subscribes to its events again, so changed module addresses
            // take effect.
            CmnForms.HostsSettingsForm hostsDlg = new CmnForms.HostsSettingsForm(Settings.ModuleAddressManager);
			if (DialogResult.OK != hostsDlg.ShowDialog())
            {
                return;
            }

            this.TitrationMan.ReSubscribeEvents();
        }

        private void OnTitrationActionGridMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held down, and it carries the selected
            // row's action.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (TitrationGridView.SelectedRows.Count == 0)
            {
                return;
            }

            TitrationAction titrationAction = TitrationGridView.SelectedRows[0].Tag as TitrationAction;
            if (titrationAction == null)
            {
                return;
            }

            TitrationGridView.DoDragDrop(titrationAction, DragDropEffects.Move);
        }

        private void OnTitrationActionDragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the source allows; DragOver then rejects any other data.
            e.Effect = e.AllowedEffect;
        }

        private void OnTitrationActionDragOver(object sender, DragEventArgs e)
        {
            // Data such as files dragged in from outside carries no TitrationAction, and the drop
            // is refused.
            object titrationAction = e.Data.GetData(typeof(TitrationAction));
            if (titrationAction is TitrationAction)
            {
                return;
            }

            e.Effect = DragDropEffects.None;
        }

        private void OnTitrationActionDragDrop(object sender, DragEventArgs e)
        {
            if (TitrationGridView.SelectedRows.Count == 0)
            {
                return;
            }

            TitrationAction titrationAction = e.Data.GetData(typeof(TitrationAction)) as TitrationAction;
            if (titrationAction == null)
            {
                return;
            }

            // Drop coordinates arrive in screen space and are converted before the hit test.
            Point clientPoint = TitrationGridView.PointToClient(new Point(e.X, e.Y));

            DataGridView.HitTestInfo hitTestInfo = TitrationGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTestInfo.RowIndex >= 0)
            {
                // Drops on headers or empty space leave the order unchanged.
                if (hitTestInfo.Type == DataGridViewHitTestType.RowHeader ||
                    hitTestInfo.Type == DataGridViewHitTestType.Cell)
                {
                    // With [A, B, C], dropping A on row 2 removes it to give [B, C], then inserts
                    // it to give [B, C, A]; dropping C on row 0 gives [C, A, B].
                    Settings.ActionManager.Actions.Remove(titrationAction);
                    Settings.ActionManager.Actions.Insert(hitTestInfo.RowIndex, titrationAction);
                    this.UpdateActionsGridView();
                    DataGridViewHelper.SelectRow(TitrationGridView, hitTestInfo.RowIndex, true);
                }
            }
        }

        /// <summary>
        /// Sends directly without subscribing to results, so replies reach the console only if a
        /// subscription from OnCheckAction or an open add dialog is already active.
        /// </summary>
        private void CheckActionButton_Click(object sender, EventArgs e)
        {
            TitrationAction action = GetSelectedAction();
            if (action == null)
                return;

            SendActionMessage(action);
        }

        private void SendActionMessage(TitrationAction action)
        {
            // Fixed sample "current" and "next" elements let the caption be tested without real
            // player data.
            PlayerElem current = new PlayerElem();
            current.artist = "Current element artist test";
            current.title = "Current element title test";

            PlayerElem next = new PlayerElem();
            next.artist= "Next element artist test";
            next.title = "Next element title test";

            this.TitrationMan.SendActionMessage(action, current, next);
        }
    }
}
