/*
 * Sets up the media planner control and serves as its main entry points: it builds the grids,
 * column filter hooks, report parameter forms and timers, and opens media plans and handles their
 * closing. It enumerates open editor forms, keeps per-object keyboard shortcuts, writes logbook
 * entries and fills the reports menu. It also saves and restores grid filter and sort state to a
 * settings node. InitCtrls must run before the other methods, because it calls InitializeComponent
 * and creates the reports dictionary, the date timer, the data accessor and openedMediaPlanForms
 * that they rely on. Shared state lives in covenanteeFormsDictionary, openedMediaPlanForms,
 * ShortCutsEvent and reports.
 */
#region

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using D3API;
using Solrovan.Events;
using Solrovan.Helpers;
using Solrovan.Plugins;
using MediaPlanner.DataAccess;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Reports;
using MediaPlanner.Utilities;
using NetHelpers.Localized;
using storm.controls;
using Solrovan.Sys;


#endregion

namespace MediaPlanner
{
    public partial class MediaPlannerControl : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart, IEventEndPoint, IMediaPlannerComponent
    {
        #region Constants

        /// <summary>
        /// Names of covenanteesGrid columns whose FilterUsed event InitCtrls wires to
        /// contractorColumn_FilterChanged. Each name must match an existing
        /// DataGridViewTextBoxColumnEx in that grid, or the cast or the event subscription fails
        /// during setup.
        /// </summary>
        private string[] ContractorColumns = new string[]
									        {
										        "covenanteeNameColumn",
										        "responsibleManagerColumn",
										        "covenanteeContactsColumn",
    											
                                                "InsertionTime",
                                                "ModificationTime",
                                                "Organization1",
                                                "Organization2",
                                                "Organization3"
									        };

        /// <summary>
        /// Names of mediaplansGrid columns that InitCtrls hooks to column_FilterChanged. The same
        /// rule applies: every entry must be an existing column of the extended text-box type.
        /// </summary>
        private readonly string[] _mediaplanGridColumns = new string[]
                                                {
                                                    "mediaplanNameColumn",
                                                    "nameDetailedColumn",
                                                    "MediaplanType",
                                                    "dateBeginColumn",
                                                    "dateEndColumn",
                                                    "dateCreationColumn",
                                                    "dateModificationColumn",
                                                    "mediaPlanFrequencyColumn",
                                                    "mediaPlanStatusColumn",
                                                    "mediaPlanCostColumn",
                                                    "ReleasedCost",

                                                    "User",
                                                    "Balance",
                                                    "PaymentWay"
                                                };

        /// <summary>
        /// Names of trailersGrid columns that InitCtrls hooks to phonogramColumn_FilterChanged.
        /// </summary>
        private string[] _phonogramColumns = new string[]
                                                {
                                                    "CovenanteeColumn",
                                                    "trailerNameColumn"
                                                };

        #endregion


        #region Private Members

        /// <summary>
        /// Each value is either a single ExternalEngine or an IDictionary whose values are
        /// ExternalEngine objects. OpenedForms reads both shapes and skips any other kind of value.
        /// </summary>
        private ListDictionary covenanteeFormsDictionary = new ListDictionary();
        private List<Phonogram> _phonograms = new List<Phonogram>();
        private ExternalEngine callbackTable = new ExternalEngine();
        private ExternalSettings settingsNode = new ExternalSettings();
        private Timer mpStateTimer = new Timer();
        private UpdateUIEvents uiEvents = new UpdateUIEvents();
        /// <summary>
        /// Per-object shortcut copies registered by CreateShortcutEvent, each tied to one object id
        /// and one shortcut type, and searched by the shortcut methods below.
        /// </summary>
        private List<MpShortcut> ShortCutsEvent = new List<MpShortcut>();
        private List<SpotShowType> spotShowTypes = new List<SpotShowType>();

        /// <summary>
        /// A concurrent queue, so strings can be enqueued from any thread without an explicit lock.
        /// </summary>
        private readonly ConcurrentQueue<string> _alertsQueue = new ConcurrentQueue<string>();
        private readonly List<AlertInfo> _alerts = new List<AlertInfo>();

        /// <summary>
        /// Таймер для чекера, отвечающего за обновление UI-элементов из других потоков.
        /// </summary>
        private Timer _uiTimer = new Timer();
        #endregion

        #region Constructors

        /// <summary>
        /// Only records the control itself as the component. The designer controls are not built
        /// here; InitCtrls builds them.
        /// </summary>
        public MediaPlannerControl()
        {
            // Calls made through component, such as DataAccessor, UserChanged and the report
            // forms, therefore reach this same instance.
            component = this;
        }

        #endregion

        #region IMediaPlannerComponent Members

        /// <summary>
        /// Opens a media plan for editing. It first warns when another editor holds a lock, then
        /// reloads the plan's phonograms, shows the form and refreshes the toolbar buttons.
        /// </summary>
        public void OpenMediaPlan(MediaPlan mediaPlan)
        {
            //Check for the edited version
            string editorInfo;
            // editorInfo comes back describing who holds the lock, and it is formatted into the
            // prompt shown to the user.
            if (LockEditor.IsLocked(component, mediaPlan.Name, mediaPlan.Id, out editorInfo))
            {
                DialogResult res = MessageBox.Show(
                    string.Format(Resources.Str_MB_AskToOpenTheOpenedMediaplan, editorInfo), 
                    Resources.Str_Information, 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Asterisk);

                // Pressing OK opens the plan despite the lock; only Cancel stops here.
                if (res == DialogResult.Cancel)
                {
                    return;
                }
            }

            // The hourglass cursor lasts for the whole load and is restored when the using block
            // disposes it, even if loading throws.
            using (new HourGlassCursor())
            {
                // Reloading before ShowMediaPlanForm means the form starts with the current
                // phonograms.
                mediaPlan.ReloadPhonograms();
                ShowMediaPlanForm(mediaPlan);
                //Update menu-strip items
                RefreshMediaPlanToolbarButtons();
            }
        }


        /// <summary>
        /// Вернуть все открытые формы.
        /// </summary>
        public IEnumerable<IEditForm> OpenedForms
        {
            // An iterator, so the dictionaries are read lazily on each enumeration. Adding or
            // removing forms while a caller is still enumerating would make the ListDictionary
            // enumerators throw.
            get
            {
                ICollection values = covenanteeFormsDictionary.Values;
                foreach (object value in values)
                {
                    // A value stored directly as an ExternalEngine gives at most one form, and
                    // only if its MainForm implements IEditForm.
                    var engines = value as ExternalEngine;
                    if (engines != null)
                    {
                        var forms = engines.MainForm as IEditForm;
                        if (forms != null)
                        {
                            yield return forms;
                        }
                    }
                    else
                    {
                        // Otherwise the value is treated as a nested dictionary of engines; any
                        // other value type is skipped.
                        var engineDictionary = value as IDictionary;
                        if (engineDictionary == null)
                        {
                            continue;
                        }

                        // The foreach casts every nested value to ExternalEngine, so a value of
                        // another type here would throw InvalidCastException.
                        foreach (ExternalEngine engine in engineDictionary.Values)
                        {
                            var form = engine.MainForm as IEditForm;
                            if (form != null)
                            {
                                yield return form;
                            }
                        }
                    }
                }

                // Media plan forms are yielded after all covenantee engine forms, so callers see
                // them last.
                foreach (MediaPlanForm form in openedMediaPlanForms.Values)
                {
                    yield return form;
                }
            }
        }


        /// <summary>
        /// Looks up the parameter form registered for the template's report type in InitCtrls; a
        /// report type with no registered form is silently ignored.
        /// </summary>
        public void GenerateReport(ReportTemplate template)
        {
            if (!reports.ContainsKey(template.ReportType))
            {
                return;
            }

            IReportParams reportParams = reports[template.ReportType];

            //Fill selected schedule
            if (reportParams is ScheduleReportForm)
            {
                // Schedule reports are pre-filled with the schedule of the selected media plan,
                // when a plan is selected, and with a default period.
                var schRepForm = (ScheduleReportForm)reportParams;
                MediaPlan plan = GetSelectedMediaPlan();
                if (plan != null)
                {
                    schRepForm.SelectedSchedule = plan.Schedule;
                }

                //Fill date interval.
                var from = DateTime.Today.AddDays(-3);
                // The period starts three days before today and runs seven days; for example, with
                // today as day D, the period is D−3 to D+4.
                schRepForm.SelectPeriod(from, from.AddDays(7));
            }

            // ReportName is set only for custom reports, where the template name identifies the
            // report; every other type passes an empty name.
            var settings = new ReportSettings
                                 {
                                     Component = component,
                                     ReportType = template.ReportType,
                                     ReportParams = reportParams,
                                     ReportName =
                                         template.ReportType == ReportTypes.CustomReport ? template.Name : string.Empty,
                                     ShowReportView = true
                                 };

            ReportHelper.GenerateReport(settings);
        }

        /// <summary>
        /// Устанавливает текущую строку грида
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="row"></param>
        public static void SetCurrentGridRow(DataGrid grid, int row)
        {
            // Setting Position on the grid's currency manager moves the current row of every
            // control bound to the same DataSource and DataMember, not just this grid.
            grid.BindingContext[grid.DataSource, grid.DataMember].Position = row;
        }

        /// <summary>
        /// Устанавливает текущую строку грида
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="row"></param>
        public static void SetCurrentGridRow(DataGridView grid, int row)
        {
            grid.BindingContext[grid.DataSource, grid.DataMember].Position = row;
        }

        /// <summary>
        /// Устанавливает текущую строку грида
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="row"></param>
        public static void SetCurrentGridRow(DataGridViewEx grid, int row)
        {
            grid.BindingContext[grid.DataSource, grid.DataMember].Position = row;
        }

        #region LogBook

        /// <summary>
        /// Writes a logbook line only when logbooks are enabled and the given action is configured
        /// in settings.LogbookActions.
        /// </summary>
        public void WriteLog(string log, Actions action)
        {
            if (!settings.LogbookEnableCheck)
            {
                return;
            }

            if (!Directory.Exists(settings.LogbookPath))
            {
                SendMessage(
                    (int)EVT_LOG_TYPE.DL_ERROR,
                    string.Format(Resources.Str_PathIsNotExist, settings.LogbookPath));

                // The fallback to the application base directory is stored back into settings, so
                // the missing-path error is reported once rather than on every call.
                settings.LogbookPath = AppDomain.CurrentDomain.BaseDirectory;
            }

            // Copies the configured actions into a List so that Find can be used with the
            // predicate below.
            var logbookActions = new List<LogbookAction>(settings.LogbookActions.ToArray());
            // A probe LogbookAction built for this action provides the matching predicate. The
            // first configured entry it accepts decides how LogWriter writes the line.
            LogbookAction logbookAction = logbookActions.Find(new LogbookAction(action, true).ActionPredicate);
            if (logbookAction == null)
            {
                return;
            }

            var logWriter = new LogWriter(logbookAction, settings.LogbookPath);
            logWriter.WriteLog(log);
        }

        #endregion

        #region ShortCuts Methods

        /// <summary>
        /// Returns the first registered shortcut for this object id and key code, or null when none
        /// matches.
        /// </summary>
        public MpShortcut GetShortcutByKeyCode(Guid objectId, int keyCode)
        {
            return ShortCutsEvent.Find(curShortcut => curShortcut.ShortCutObjectId == objectId && curShortcut.ShortCutCode == keyCode);
        }

        /// <summary>
        /// Finds the template shortcut of the given type among settings.ShortCuts, matched by
        /// MpShortcut.ShortcutByType; returns null when none exists.
        /// </summary>
        public MpShortcut GetBaseShortcutByType(ShortCutType type)
        {
            var shortCuts = new List<MpShortcut>(settings.ShortCuts.ToArray());
            return shortCuts.Find(new MpShortcut(type).ShortcutByType);
        }

        /// <summary>
        /// Registers a handler for one shortcut type on one object. The settings template is copied
        /// and tagged with the object id. Nothing happens when no template exists or when this id
        /// already has that type registered, so a handler is never attached twice through this
        /// method.
        /// </summary>
        public void CreateShortcutEvent(Guid Id, ShortCutType type, EventHandler shortcutEvent)
        {
            MpShortcut baseShortcut = GetBaseShortcutByType(type);

            if (baseShortcut == null)
            {
                return;
            }

            // The copy is made before the duplicate check, and it is dropped if the check returns
            // early.
            MpShortcut shortcut = baseShortcut.CreateCopy();

            if (ShortCutsEvent.Exists(curShortcut => curShortcut.ShortCutObjectId == Id && curShortcut.ShortCutType == type))
            {
                return;
            }

            shortcut.ShortCutObjectId = Id;
            shortcut.OnCallEvent += shortcutEvent;
            ShortCutsEvent.Add(shortcut);
        }

        /// <summary>
        /// Finds the entry for this id and type, detaches the given handler and removes the entry.
        /// The entry is removed even if the handler passed in was not the one attached.
        /// </summary>
        public void RemoveShortcutEvent(Guid Id, ShortCutType type, EventHandler shortcutEvent)
        {
            MpShortcut shortcut = ShortCutsEvent.Find(curShortcut => curShortcut.ShortCutObjectId == Id && curShortcut.ShortCutType == type);
            if (shortcut == null)
            {
                return;
            }

            shortcut.OnCallEvent -= shortcutEvent;
            ShortCutsEvent.Remove(shortcut);
        }

        /// <summary>
        /// Dispatches a key press for an object. Key codes with no registered shortcut are ignored.
        /// </summary>
        public void CallShortcutEvent(Guid objectId, int keyCode)
        {
            MpShortcut shortcut = GetShortcutByKeyCode(objectId, keyCode);
            if (shortcut == null)
            {
                return;
            }

            shortcut.CallEvent();
        } 

        #endregion

        /// <summary>
        /// Restores each grid's filter and sort state, then the three toolbar filter toggles saved
        /// by SaveLayout. The grid methods check SettingsNode themselves, so the grids are
        /// processed even when the node is null.
        /// </summary>
        public void LoadLayout()
        {
            DataGridViewEx[] grids = new DataGridViewEx[] { mediaplansGrid, covenanteesGrid, paymentGrid, accountsGrid, trailersGrid };
            foreach (DataGridViewEx grid in grids)
            {
                LoadGridState(grid);
            }

            if (SettingsNode == null)
            {
                return;
            }

            // The toggles are stored as 0 or 1 by SaveLayout, and Convert.ToBoolean maps 0 to
            // false and any other number to true.
            var filterData = SettingsNode.GetValue("MediaPlannerControl\\FilterData\\SpotsFilter");
            if (filterData != null)
            {
                // ChangeSpotsFilterState flips phonogramsFilter rather than setting it, so the
                // flag agrees with the checked button only if it was off before. Passing false
                // restores the state without reloading the trailers grid.
                unselectMediaplanBtn.Checked = Convert.ToBoolean(filterData);
                if (unselectMediaplanBtn.Checked)
                    ChangeSpotsFilterState(false);
            }

            filterData = SettingsNode.GetValue("MediaPlannerControl\\FilterData\\AccountsFilter");
            if (filterData != null)
            {
                // Restores the accounts filter toggle; the change method is called only when the
                // saved value is on.
                accountsFilterStrBtn.Checked = Convert.ToBoolean(filterData);
                if (accountsFilterStrBtn.Checked)
                    ChangeAccountsFilterState(false);
            }
            filterData = SettingsNode.GetValue("MediaPlannerControl\\FilterData\\PaymentFilter");
            if (filterData != null)
            {
                // Restores the payment filter toggle in the same way.
                paymentFilterStrToolStripBtn.Checked = Convert.ToBoolean(filterData);
                if (paymentFilterStrToolStripBtn.Checked)
                    ChangePaymentsFilterState(false);
            }
        }

        /// <summary>
        /// Mirrors LoadLayout: first each grid's filter and sort state, then the toggles, each
        /// stored as 0 or 1.
        /// </summary>
        public void SaveLayout()
        {
            DataGridViewEx[] grids = new DataGridViewEx[] { mediaplansGrid, covenanteesGrid, paymentGrid, accountsGrid, trailersGrid };
            foreach (DataGridViewEx grid in grids)
            {
                SaveGridState(grid);
            }
            
            if (SettingsNode == null)
            {
                return;
            }

            SettingsNode.SetValue("MediaPlannerControl\\FilterData\\SpotsFilter", Convert.ToInt32(unselectMediaplanBtn.Checked));
            SettingsNode.SetValue("MediaPlannerControl\\FilterData\\AccountsFilter", Convert.ToInt32(accountsFilterStrBtn.Checked));
            SettingsNode.SetValue("MediaPlannerControl\\FilterData\\PaymentFilter", Convert.ToInt32(paymentFilterStrToolStripBtn.Checked));
        }

        /// <summary>
        /// Filter state is restored before sort state for each grid.
        /// </summary>
        private void LoadGridState(DataGridViewEx gridEx)
        {
            LoadFilterState(gridEx);
            LoadGridSortState(gridEx);
        }

        private void SaveGridState(DataGridViewEx gridEx)
        {
            SaveFilterState(gridEx);
            SaveGridSortState(gridEx);
        }

        /// <summary>
        /// Reads the grid's filter from the key "&lt;grid name&gt;\FilterData", for example
        /// "mediaplansGrid\FilterData", as a Base64 string. A missing or empty value leaves the
        /// current filter unchanged, and a value that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException.
        /// </summary>
        public void LoadFilterState(DataGridViewEx gridEx)
        {
            if (SettingsNode == null)
            {
                return;
            }

            string gridname = gridEx.Name;
            byte[] filter = null;

            object filterDataValue = SettingsNode.GetValue(string.Format("{0}\\FilterData", gridname));
            if (filterDataValue != null)
            {
                string filterData = Convert.ToString(filterDataValue);
                if (!string.IsNullOrEmpty(filterData))
                {
                    filter = Convert.FromBase64String(filterData);
                }
            }

            if (filter == null)
            {
                return;
            }
                
            gridEx.SetFilterFromBinary(filter);
        }

        /// <summary>
        /// Stores an empty string when the grid has no filter; LoadFilterState reads that back as
        /// no filter at all.
        /// </summary>
        public void SaveFilterState(DataGridViewEx gridEx)
        {
            if (SettingsNode == null)
            {
                return;
            }

            string gridname = gridEx.Name;
            byte[] filter = gridEx.GetBinaryFromFilter();
            SettingsNode.SetValue(
                string.Format("{0}\\FilterData", gridname),
                filter != null ? Convert.ToBase64String(filter) : "");
        }

        /// <summary>
        /// Restores the default sort column and order from "&lt;grid name&gt;\SortState". The order
        /// is unboxed as a long, so GetValue must return a boxed long; a boxed int would throw
        /// InvalidCastException at that cast.
        /// </summary>
        private void LoadGridSortState(DataGridViewEx grid)
        {
            if (SettingsNode == null)
            {
                return;
            }

            string gridname = grid.Name;

            var gridSortColumnName = SettingsNode.GetValue(string.Format("{0}\\SortState\\SortedColumnName", gridname));
            if (gridSortColumnName != null)
            {
                grid.DefaultSortedColumn = (string)gridSortColumnName;
            }

            var gridSortOrder = SettingsNode.GetValue(string.Format("{0}\\SortState\\SortOrder", gridname));
            if (gridSortOrder != null)
            {
                grid.DefaultSortedOrder = (SortOrder)(long)gridSortOrder;
            }
        }

        private void SaveGridSortState(DataGridViewEx grid)
        {
            if (SettingsNode == null)
            {
                return;
            }

            // An unsorted grid writes nothing, so the sort saved earlier stays in the settings and
            // is restored next time.
            if (grid.SortOrder == SortOrder.None || grid.SortedColumn == null)
            {
                return;
            }

            string gridname = grid.Name;
            SettingsNode.SetValue(string.Format("{0}\\SortState\\SortedColumnName", gridname), grid.SortedColumn.Name);
            // The SortOrder enum is stored as its integer value and cast back to SortOrder when
            // loaded.
            SettingsNode.SetValue(string.Format("{0}\\SortState\\SortOrder", gridname), (int)grid.SortOrder);
        }

        /// <summary>
        /// Обновляется конкретная строка в таблице MediaPlan
        /// </summary>
        /// <param name="mediaplan_id"></param>
        private void RefreshMediaPlanRow(int mediaplan_id)
        {
            //Обновим информацию в медиаплане
            component.DataAccessor.RefreshMediaPlanRow((DataTable)bindingSourceMediaPlans.DataSource, mediaplan_id);
            // After the data accessor refreshes the row in place, the binding source is moved to
            // that id, and ResetCurrentItem makes the bound grid redraw the updated values.
            int position = bindingSourceMediaPlans.Find("id", mediaplan_id);
            bindingSourceMediaPlans.Position = position;
            bindingSourceMediaPlans.ResetCurrentItem();
        }

        /// <summary>
        /// Cleanup when a media plan form closes. The handler is detached and the form is removed
        /// from openedMediaPlanForms, which is keyed by its MediaPlan. The grid row is refreshed
        /// only when the form closed with OK and its contractor is still the selected one. A
        /// logbook entry is then written, the phonograms are reloaded, the form is disposed and the
        /// toolbar is refreshed.
        /// </summary>
        private void mediaPlanForm_Closed(object sender, EventArgs e)
        {
            var form = (MediaPlanForm)sender;

            form.Closed -= mediaPlanForm_Closed;

            //Delete from mediaplan from parent-form
            openedMediaPlanForms.Remove(
                form.MediaPlan);

            //Обновим информацию об измене\нии названия
            if (form.DialogResult == DialogResult.OK && form.MediaPlan.Covenantee == GetSelectedCovenantee())
            {
                RefreshMediaPlanRow(form.MediaPlan.Id);
                UpdateTrailersGrid();
            }

            //Make logbook entry
            var log = new StringBuilder();
            // Produces a line such as "@ Close mediaplan @ Mediaplan=12(Name), Contractor=3(Name),
            // Type=…, From=…, To=…, Status=…". The Network and Schedule parts appear only when
            // those objects are set.
            log.AppendFormat("@ Close mediaplan @ Mediaplan={0}({1}), ", form.MediaPlan.Id, form.MediaPlan.Name);
            log.AppendFormat("Contractor={0}({1}), ", form.MediaPlan.Covenantee.Id, form.MediaPlan.Covenantee.Name);
            if (form.MediaPlan.Network != null)
            {
                log.AppendFormat("Network={0}({1}), ", form.MediaPlan.Network.Id, form.MediaPlan.Network.Name);
            }
            if (form.MediaPlan.Schedule != null)
            {
                log.AppendFormat("Schedule={0}({1}), ", form.MediaPlan.Schedule.Id, form.MediaPlan.Schedule.Name);
            }
            log.AppendFormat("Type={0}, ", form.MediaPlan.PlanType);
            log.AppendFormat("From={0}, ", form.MediaPlan.BeginDate.ToString());
            log.AppendFormat("To={0}, ", form.MediaPlan.EndDate.ToString());
            log.AppendFormat("Status={0}", form.MediaPlan.Status);

            WriteLog(log.ToString(), Actions.CloseMediaPlan);

            //Обнуляем фонограммы т.е. с ними не будет дёргания процессора
            form.MediaPlan.ReloadPhonograms();
            // Dispose comes after every read of form.MediaPlan; the form must not be used after
            // this point.
            form.Dispose(); //Чтобы выполнился деструктор Dictionary-объектов
            form = null;

            //Update menu-strip items
            RefreshMediaPlanToolbarButtons();
        }
 
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the control. InitializeComponent must come first because every later step uses
        /// designer fields. The method then registers the column-hiding and filter handlers,
        /// creates the data accessor, the report forms and both timers, and subscribes to user
        /// changes.
        /// </summary>
        private void InitCtrls()
        {
            InitializeComponent();

            #region ChangeVisibleColumnsOnDataSourceChanged

            // Попробуем сделать так, будет быстрее работать.
            bindingSourceAccounts.DataSourceChanged += ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourcePayments.DataSourceChanged += ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourceMediaPlans.DataSourceChanged += ChangeVisibleColumnsOnDataSourceChanged;
            bindingSourceCovenantees.DataSourceChanged += ChangeVisibleColumnsOnDataSourceChanged;

            #endregion

            // A header starting with "~" marks a column that
            // ChangeVisibleColumnsOnDataSourceChanged hides whenever one of the four binding
            // sources gets a new data source.
            mediaPlanIdColumn.HeaderText = "~mediaPlanIdColumn";
            covenanteeIdColumn.HeaderText = "~covenanteeIdColumn";
            ResponsibleManagerIdColumn.HeaderText = "~ResponsibleManagerIdColumn";
            trailerIdColumn.HeaderText = "~trailerIdColumn";
            CovenanteeID.HeaderText = "~CovenanteeID";
            mediaPlanNamePropertyColumn.HeaderText = "~mediaPlanNamePropertyColumn"; 
            phMediaPlanColumn.HeaderText = "~phMediaPlanColumn";
            phInnerPhonogramsColumn.HeaderText = "~phInnerPhonogramsColumn";
            phDDB_IDColumn.HeaderText = "~phDDB_IDColumn";
            phID_NumberColumn.HeaderText = "~phID_NumberColumn";
            accountIdColumn.HeaderText = "~accountIdColumn";
            mediaplan_id.HeaderText = "~mediaplan_id";
            organization_id.HeaderText = "~organization_id";
            paymentIdColumn.HeaderText = "~paymentIdColumn";

            dataAccessor = new MediaPlanDBAccessor(this);
            trailersGrid.Columns["CovenanteeColumn"].Visible = true;

            //Проставляем значения по умолчанию для фильтра статусов МП
            ((DataGridViewTextBoxColumnEx)mediaplansGrid.Columns["mediaPlanStatusColumn"]).FilterType = FilterType.Multiple;

            // The dictionary must exist before the Add calls below, and GenerateReport looks
            // report forms up in it by type.
            reports = new Dictionary<ReportTypes, IReportParams>();

            dateChangeTimer = new Timer();
            // Each tick calls RefreshCurrentDate, which updates the label and reschedules the
            // timer for the next midnight.
            dateChangeTimer.Tick += delegate { RefreshCurrentDate(); };

            // A Windows Forms timer, so CheckUITimer runs on the UI thread about every 50 ms.
            _uiTimer = new Timer { Interval = 50 };
            _uiTimer.Tick += CheckUITimer;
            _uiTimer.Start();

            // AirCertificate and MediaPlan each get their own MediaPlanReportForm instance.
            reports.Add(ReportTypes.AirCertificate, new MediaPlanReportForm(component));
            reports.Add(ReportTypes.RequestOnAccount, new RequestOnAccountReportForm(component));
            reports.Add(ReportTypes.CovenanteeBalance, new CovenanteeBalansReportForm(component));
            reports.Add(ReportTypes.Technical, new TechnicalReportForm(component));
            reports.Add(ReportTypes.MediaPlan, new MediaPlanReportForm(component));
            reports.Add(ReportTypes.Schedule, new ScheduleReportForm(component));

            // The period and custom report types share the ExtendedReport class, told apart by the
            // type passed in.
            reports.Add(ReportTypes.OrdersForPeriod, new ExtendedReport(component, ReportTypes.OrdersForPeriod));
            reports.Add(ReportTypes.PlaceForPeriod, new ExtendedReport(component, ReportTypes.PlaceForPeriod));
            reports.Add(ReportTypes.PlaylistForPeriod, new ExtendedReport(component, ReportTypes.PlaylistForPeriod));
            reports.Add(ReportTypes.CustomReport, new ExtendedReport(component, ReportTypes.CustomReport));
            // The first call sets the date label and starts the midnight timer.
            RefreshCurrentDate();

            component.UserChanged += component_UserChanged;
            // Keyed by MediaPlan; mediaPlanForm_Closed removes entries by form.MediaPlan, and
            // OpenedForms reads the values.
            openedMediaPlanForms = new ListDictionary();

            paymentsFilter = false;
            accountsFilter = false;
            // Hooks filter changes on the columns listed in the three name arrays at the top of
            // the class.
            foreach (string columnName in ContractorColumns)
            {
                var column = (DataGridViewTextBoxColumnEx)covenanteesGrid.Columns[columnName];
                column.FilterUsed += contractorColumn_FilterChanged;
            }

            foreach (string columnName in _mediaplanGridColumns)
            {
                var column = (DataGridViewTextBoxColumnEx)mediaplansGrid.Columns[columnName];
                column.FilterUsed += column_FilterChanged;
            }

            foreach (string columnName in _phonogramColumns)
            {
                var column = (DataGridViewTextBoxColumnEx)trailersGrid.Columns[columnName];
                column.FilterUsed += phonogramColumn_FilterChanged;
            }

            //Определяем методы, отнесящиеся к событиям
            bindingSourceMediaPlans.CurrencyManager.MetaDataChanged += MediaPlans_MetaDataChanged;

            // The content checker is created only once, bound to trailersGrid and to the shared
            // uiEvents object.
            if (contentChecker == null)
            {
                contentChecker = new ContentChecker(trailersGrid, uiEvents);
            }
        }

        /// <summary>
        /// При изменении источника данных на биндингах прячем ненужные колонки (не те, что в третьей БД).
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие (источник данных).</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void ChangeVisibleColumnsOnDataSourceChanged(object sender, EventArgs eventArgs)
        {
            // Any of the four binding sources triggers a pass over all five grids, because the
            // handler does not check which source changed.
            foreach (DataGridView grid in GetGrids())
            {
                foreach (var column in grid.Columns)
                {
                    var columnEx = column as DataGridViewTextBoxColumnEx;
                    // Only extended text-box columns are checked, so a "~" column of another type
                    // stays visible.
                    if (columnEx != null && columnEx.HeaderText.StartsWith("~"))
                    {
                        columnEx.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает гриды, в которых скрываются служебные колонки.
        /// </summary>
        /// <returns>Коллекция с гридами.</returns>
        private IEnumerable<DataGridView> GetGrids()
        {
            // The same five grids that LoadLayout and SaveLayout process.
            yield return covenanteesGrid;
            yield return accountsGrid;
            yield return mediaplansGrid;
            yield return paymentGrid;
            yield return trailersGrid;
        }

        /// <summary>
        /// Обновляет метку с текущей датой и перезапускает таймер обновления.
        /// </summary>
        private void RefreshCurrentDate()
        {
            // Example: at 22:30 the next midnight is 1.5 hours away, so the interval becomes
            // 5,400,000 ms.
            DateTime now = DateTime.Now;
            DateTime tommorow = now.AddDays(1).Date;

            dateTimeLabel.Text = Resources.Str_Today + @": " + DateTime.Now.ToLongDateString();

            TimeSpan tspan = tommorow - now;
            int interval = (int)tspan.TotalMilliseconds;
            // A non-positive interval is replaced by 86400000 ms, which is one day.
            if (interval <= 0)
            {
                interval = 86400000;
            }

            // The timer is stopped before its interval changes so it restarts from zero with the
            // new delay.
            dateChangeTimer.Stop();
            dateChangeTimer.Interval = interval;
            dateChangeTimer.Start();
        }

        /// <summary>
        /// True only when at least one row is selected and the first selected row has cells.
        /// </summary>
        private static bool DataGridHasSelection(DataGridView grid)
        {
            return (grid.SelectedRows.Count > 0 && grid.SelectedRows[0].Cells.Count > 0);
        }

        /// <summary>
        /// Rebuilds the Reports menu from the templates in the database. Each menu item keeps its
        /// template in Tag, and its click handler runs GenerateReport for that template.
        /// </summary>
        private void UpdateReports()
        {
            reportsToolStripMenuItem.DropDownItems.Clear(); //Clear menu
            List<ReportTemplate> templates = component.DataAccessor.GetReportTemplates();
            foreach (ReportTemplate template in templates)
            {
                // These three report types are never listed in the menu.
                if (template.ReportType == ReportTypes.RequestOnAccount 
                    || template.ReportType == ReportTypes.CovenanteeBalance
                    || template.ReportType == ReportTypes.MediaPlan)
                {
                    continue; //Невыводимые отчеты
                }

                var button = new ToolStripMenuItem();
                button.Tag = template;
                button.Name = template.Name;
                // Built-in report types take their display name from AvailableReports; custom
                // templates use their own name.
                button.Text = template.ReportType != ReportTypes.CustomReport
                                  ? AvailableReports.GetReportByType(template.ReportType).Name
                                  : template.Name; //Use report name or template name for special templates;
                button.Click += delegate
                                    {
                                        GenerateReport(template);
                                    };
                reportsToolStripMenuItem.DropDownItems.Add(button);
            }

            // The menu is enabled when the database returned any templates, counting the types
            // skipped above.
            reportsToolStripMenuItem.Enabled = templates.Count > 0;
        }

        /// <summary>
        /// Toggles the "without media plan" spots filter and keeps the button's checked state and
        /// tooltip in step with it. The trailers grid is reloaded only when reloadSpots is true.
        /// </summary>
        private void ChangeSpotsFilterState(bool reloadSpots)
        {
            phonogramsFilter = !phonogramsFilter;

            unselectMediaplanBtn.Checked = phonogramsFilter;
            unselectMediaplanBtn.ToolTipText = (!unselectMediaplanBtn.Checked) ? Resources.Str_ShowWithMediaplan : Resources.Str_ShowWithoutMediaplan;

            if (reloadSpots)
            {
                UpdateTrailersGrid();
            }
        }

        private void OnDataAccessorChange()
        {
            // Refreshes the dependent views after a data accessor change: the contractor grid
            // (passing -1) and the reports menu.
            UpdateCovenanteeGrid(-1);
            UpdateReports();
        }

        /// <summary>
        /// Метод который отрабатывает при каждом обновлении расписания 
        /// </summary>
        private void AdvertisingSchedule_OnExtractScheduleFinish()
        {
            UpdateMediaPlanGrid();
        }

        private void UpdateAttributes()
        {
            // Registers the "Activity" attribute for the commercials media type through the data
            // accessor.
            component.DataAccessor.CreateAttribute("Activity", "ACTIVITY", (int)Solrovan.MediaType.MT_COMMERCIALS);
        }

        /// <summary>
        /// Makes sure every available report template exists in the database for every application.
        /// Templates are matched by ReportType, and only the missing template and application pairs
        /// are added.
        /// </summary>
        private void CreateReportsIfNotExists()
        {
            List<ReportTemplate> templates = MediaPlanner.ObjectModel.AvailableReports.GetReports();
            List<ReportApplication> applications = MediaPlanner.ObjectModel.Applications.GetApplications();
            List<ReportTemplate> reportTemplates = DataAccessor.GetReportTemplates();
            // With no templates stored, every pair is added; for example, 4 templates and 2
            // applications make 8 AddReportTemplate calls.
            if (reportTemplates.Count != 0)
            {
                foreach (var template in templates)
                {
                    // Only the first stored template of a given ReportType is used for the
                    // comparison.
                    ReportTemplate catchTemp = reportTemplates.Find(curTempl => curTempl.ReportType == template.ReportType);
                    if (catchTemp == null)
                    {
                        foreach (ReportApplication application in applications)
                        {
                            DataAccessor.AddReportTemplate(template, application);
                        }
                    }
                    else
                    {
                        foreach (ReportApplication application in applications)
                        {
                            // For an existing template, only applications whose ApplicationType is
                            // not yet linked are added, and the stored template is reused rather
                            // than the built-in one.
                            if (!catchTemp.ReportApplications.Exists(curApp => curApp.ApplicationType == application.ApplicationType))
                            {
                                DataAccessor.AddReportTemplate(catchTemp, application);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (ReportTemplate template in templates)
                {
                    foreach (ReportApplication application in applications)
                    {
                        DataAccessor.AddReportTemplate(template, application);
                    }
                }
            }
        }
        #endregion
    }
}
