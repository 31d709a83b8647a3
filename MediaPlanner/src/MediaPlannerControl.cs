/*
 * Manages the bills (accounts) and payments grids of the media planner control, with helpers for
 * reading the selected covenantee. Each action follows the same path: read the id from the first
 * selected grid row, load the entity through component.DataAccessor, check a RIGHTS permission,
 * open a BillForm or report, and on success rebind the grids through their BindingSources. Two
 * toggle flags, accountsFilter and paymentsFilter, decide which table view each Update*Grid method
 * asks for. Users without ACC_MP_LOOK_OTHER_MP have the rows removed whose media plan owners do
 * not include them. Selection changes in the accounts grid switch the toolbar buttons on or off,
 * and reload payments while the payments filter is on.
 */
namespace MediaPlanner {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Solrovan.Events;
    using Solrovan.Helpers;
    using Solrovan.Plugins;
    using Solrovan.Sys;
    using MediaPlanner.DataAccess;
    using MediaPlanner.Forms;
    using MediaPlanner.ObjectModel;
    using MediaPlanner.Reports;
    using MediaPlanner.Utilities;
    using storm.controls;
    using DateTime = System.DateTime;
    using MessageBox = System.Windows.Forms.MessageBox;

    [NetHelpers.Localized.LocalizedDisplayName("PluginName_Str", typeof (Properties.Resources))]
    [LocalizedDescription("PluginDescription_Str", typeof (Properties.Resources))]
    [LocalizedCategory("PlanningCategory_Str", typeof (Properties.Resources))]
    [LocalizedHelpURI("url_Mediaplaner_help", typeof (Properties.Resources))]
    [ResourceImage(nameof(Properties.Resources.MediaplannerIcon), typeof (Properties.Resources))]
    public partial class MediaPlannerControl : UserControl, IWindowPlugin, IEventEndPoint, IMediaPlannerComponent {
        /// <summary>
        /// Flipped only by ChangeAccountsFilterState. When true, UpdateAccountsGrid loads the bills
        /// of the selected media plan and skips the per-user owner filtering. When false, it loads
        /// every bill.
        /// </summary>
        private bool accountsFilter = false;
        /// <summary>
        /// Flipped only by ChangePaymentsFilterState. When true, UpdatePaymentsGrid passes the
        /// selected account id to CreatePaymentsTableView, and accountsGrid_SelectionChanged
        /// reloads payments on every account selection change.
        /// </summary>
        private bool paymentsFilter = false;

        /// <summary>
        /// Id of corrent media plan for update payment schedule purposes
        /// </summary>
        private int _currentMediaPlanId = -1;

        #region Decomposition stage 1 fields

        private EventHandler covenanteeSelectionChangedEvent;

        private EventHandler mediaplanSelectionChangedEvent;

        private MediaPlannerComponentSettings settings;


        private MediaPlanDBAccessor dataAccessor;


        /// <summary>
        /// Current user Id
        /// </summary>
        private int userId;

        private IPluginSite PluginSite;

        private IEventServerConnection EventSubscription;

        private int _currentCovenanteeId = -1;

        private int selectedMediaplanId;

        private ContentChecker contentChecker;
        private SyncContext syncContext;
        #endregion

        #region Filter fields

        private bool phonogramsFilter = false;

        #endregion

        #region Design

        /// <summary>
        /// Every data accessor call, permission check, log write and the conflict colour used in
        /// this part are reached through this reference.
        /// </summary>
        private readonly MediaPlannerControl component;
        private ListDictionary openedMediaPlanForms;
        private Dictionary<ReportTypes, IReportParams> reports;
        private GridSettings gridSettings;
        private Timer dateChangeTimer;
        private Forms.AlertForm _alertForm;

        private System.ComponentModel.IContainer components;
        private SplitContainer topBottomSplitContainer;
        private Splitter splitter2;
        private ContextMenuStrip popupMenuStrip;
        private ToolStripMenuItem viewingGridsToolStripMenuItem;
        private ToolStripMenuItem rateShedulesToolStripMenuItem;
        private ToolStripMenuItem managersToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem reportsToolStripMenuItem;
        private Button popupMenuButton;
        private Panel topPanel;
        private Label dateTimeLabel;
        private TabControl trailersTabControl;
        private TabPage paymentsTabPage;
        private TabPage trailersTabPage;
        private DataGridViewEx trailersGrid;
        private GroupBox contactInfoBox;
        private Panel counterpartiesPanel;
        private ToolStrip covenanteesToolStrip;
        private ToolStripLabel covenanteeToolStripLabel;
        private ToolStripButton removeCovenanteeToolStripButton;
        private ToolStripButton changeCovenanteesToolStripButton;
        private ToolStripButton addCovenanteeToolStripButton;
        private Panel mediaplansPanel;
        private ToolStrip mediaplanToolStrip;
        private ToolStripLabel mediaplanToolStripLabel;
        private ToolStripButton removeMediaplanToolStripButton;
        private ToolStripButton changeMediaplanToolStripButton;
        private ToolStripButton addMediaplanToolStripButton;
        private Splitter splitter1;
        private DataGridViewEx covenanteesGrid;
        private DataGridViewEx accountsGrid;
        private TextBox contactsTextBox;
        private ToolTip toolTip;
        private DataGridViewEx mediaplansGrid;
        private ToolStripButton newMediaPlanBillToolStripButton;
        private ToolStripLabel covenanteeFilteredLabel;
        private ToolStripLabel mediaplanFilterLabel;
        private SplitContainer splitContainer1;
        private DataGridViewEx paymentGrid;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem closeDayToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripLabel trailersFilterLabel;
        private ToolStripButton playTrailerBtn;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton deleteTrailerBtn;
        private ToolStripDropDownButton addTrailerBtn;
        private ToolStripMenuItem addTrailerMenuItem1;
        private ToolStripMenuItem addTrailerMenuItem2;
        private ToolStripMenuItem addTrailerMenuItem3;
        private ToolStripButton editTrailerBtn;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton unselectMediaplanBtn;
        private ToolStrip toolStrip3;
        private ToolStripButton accountsFilterStrBtn;
        private ToolStripLabel toolStripLabel6;
        private ToolStripButton removeAccountStrBtn;
        private ToolStripButton changeAccountStrBtn;
        private ToolStripButton addAccountStrBtn;
        private ToolStripLabel toolStripLabel7;
        private ToolStrip toolStrip2;
        private ToolStripButton paymentFilterStrToolStripBtn;
        private ToolStripLabel toolStripLabel3;
        private ToolStripButton removePaymentStrBtn;
        private ToolStripButton changePaymentStrBtn;
        private ToolStripButton addPaymentStrBtn;
        private ToolStripLabel toolStripLabel4;
        private ToolStripButton toolStripButton1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton toolStripButton7;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButton8;
        private ToolStripButton toolStripButton9;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripButton toolStripButton10;
        private ToolStripLabel toolStripLabel5;
        private BindingSource bindingSourceMediaPlans;
        private BindingSource trailersBindingSource;
        private BindingSource bindingSourceCovenantees;
        private BindingSource bindingSourceAccounts;
        private BindingSource bindingSourcePayments;
        private ToolStripButton clearFiltersBtn;
        private ToolStripButton ReporttoolStripButton;
        private GridContextMenu gridContextMenu1;
        private GridContextMenu gridContextMenu2;
        private GridContextMenu gridContextMenu3;
        private GridContextMenu gridContextMenu4;
        private GridContextMenu gridContextMenu5;
        private ToolStripButton mediaPlanAirCertificateReportBtn;
        private ToolStripButton mediaPlanReportToolStripBtn;
        private ToolStripButton moveMediaPlanButton;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton copyMediaplanButton;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem localSettingsToolStripMenuItem;
        private ToolStripMenuItem releaseControlMenuItem;
        private ToolStripMenuItem relocatingSpotsMenuItem;
        private DataGridViewTextBoxColumnEx paymentIdColumn;
        private DataGridViewTextBoxColumnEx accountNumber;
        private DataGridViewTextBoxColumnEx payment_date;
        private DataGridViewTextBoxColumnEx price;
        private DataGridViewTextBoxColumnEx order_number;
        private ToolStripMenuItem checkMediaplansMenuItem;
        private ToolStripMenuItem extractScheduleMenuItem;
        private ToolStripMenuItem mpTransformMenuItem;
        private ToolStripButton clearContractorFiltersBtn;
        private ToolStripMenuItem FilesControlMenuItem;
        private ToolStripButton unselectContractorBtn;
        private ToolStripMenuItem frequencesMenuItem;
        private ToolStripMenuItem ChangeSchedulesMenuItem;
        private DataGridViewTextBoxColumnEx accountIdColumn;
        private DataGridViewTextBoxColumnEx billNumberColumn;
        private DataGridViewTextBoxColumnEx billArtificialPersonColumn;
        private DataGridViewTextBoxColumn acountsMPColumn;
        private DataGridViewTextBoxColumnEx billDateColumn;
        private DataGridViewTextBoxColumnEx billAmountColumn;
        private DataGridViewTextBoxColumnEx paymentsAmountColumn;
        private DataGridViewTextBoxColumnEx mediaplan_id;
        private DataGridViewTextBoxColumn organization_id;
        private ToolStripButton editMpOwnersButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem addScheduleMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton lastActivityFilterButton;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem ReferentialIntegrityToolStripMenuItem;
        private ToolStripButton changeMediaplanCardToolStripButton;
        private DataGridViewTextBoxColumn trailerIdColumn;
        private DataGridViewTextBoxColumn CovenanteeID;
        private DataGridViewTextBoxColumnEx CovenanteeColumn;
        private DataGridViewTextBoxColumnEx trailerNumberColumn;
        private DataGridViewTextBoxColumnEx trailerNameColumn;
        private DataGridViewTextBoxColumn mediaPlanNamePropertyColumn;
        private DataGridViewTextBoxColumnEx trailerTypeColumn;
        private DataGridViewTextBoxColumnEx trailerTemplateTypeColumn;
        private DataGridViewTextBoxColumn phMediaPlanColumn;
        private DataGridViewTextBoxColumn phInnerPhonogramsColumn;
        private DataGridViewTextBoxColumnEx phDurationColumn;
        private DataGridViewTextBoxColumnEx MediaPlanName;
        private DataGridViewTextBoxColumn phDDB_IDColumn;
        private DataGridViewTextBoxColumn phID_NumberColumn;
        private DataGridViewTextBoxColumnEx phCategoryColumn;
        private DataGridViewTextBoxColumnEx phCastColumn;
        private DataGridViewTextBoxColumnEx phVoiceColumn;
        private DataGridViewTextBoxColumn covenanteeIdColumn;
        private DataGridViewTextBoxColumnEx covenanteeNameColumn;
        private DataGridViewTextBoxColumn ResponsibleManagerIdColumn;
        private DataGridViewTextBoxColumnEx responsibleManagerColumn;
        private DataGridViewTextBoxColumnEx covenanteeContactsColumn;
        private DataGridViewTextBoxColumnEx InsertionTime;
        private DataGridViewTextBoxColumnEx ModificationTime;
        private DataGridViewTextBoxColumnEx Organization1;
        private DataGridViewTextBoxColumnEx Organization2;
        private DataGridViewTextBoxColumnEx Organization3;
        private DataGridViewTextBoxColumn mediaPlanIdColumn;
        private DataGridViewTextBoxColumnEx mediaplanNameColumn;
        private DataGridViewTextBoxColumnEx nameDetailedColumn;
        private DataGridViewTextBoxColumnEx dateBeginColumn;
        private DataGridViewTextBoxColumnEx dateEndColumn;
        private DataGridViewTextBoxColumnEx dateCreationColumn;
        private DataGridViewTextBoxColumnEx dateModificationColumn;
        private DataGridViewTextBoxColumnEx mediaPlanFrequencyColumn;
        private DataGridViewTextBoxColumnEx Schedules;
        private DataGridViewTextBoxColumnEx mediaPlanStatusColumn;
        private DataGridViewTextBoxColumnEx mediaPlanCostColumn;
        private DataGridViewTextBoxColumnEx ReleasedCost;
        private DataGridViewTextBoxColumnEx Bills;
        private DataGridViewTextBoxColumnEx Payments;
        private DataGridViewTextBoxColumnEx PaymentWay;
        private DataGridViewTextBoxColumnEx Covenantee;
        private DataGridViewTextBoxColumnEx Balance;
        private DataGridViewTextBoxColumnEx User;
        private DataGridViewTextBoxColumnEx MediaplanType;
        private DataGridViewTextBoxColumnEx description;
        private DataGridViewTextBoxColumnEx spots_count;
        private DataGridViewTextBoxColumnEx TariffScale;

        #endregion Design

        /// <summary>
        /// Win32 SetParent moves the child window handle under newParent and returns the previous
        /// parent handle, or IntPtr.Zero on failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr child, IntPtr newParent);

        #region Счета

        /// <summary>
        /// Deletes the selected bill. Each step can stop it in turn: no selection, missing
        /// ACC_MP_EDIT_PAYMENTS_LIST permission, payments still referencing the bill, or the user
        /// answering No. Afterwards it writes the log lines and refreshes three views.
        /// </summary>
        private void removeBillButton_Click(object sender, EventArgs e) {
            Account acc = GetSelectedAccount();
            if (acc == null) {
                return;
            }

            if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false)) {
                return;
            }

            // проверить счёт на наличие использований его в платежках
            List<Payment> payments = component.DataAccessor.GetPayments(acc);
            if (payments.Count > 0) {
                MessageBox.Show(string.Format(Properties.Resources.Str_AccountDontRemoveUsedPayments, acc.Number));
                return;
            }

            if (MessageBox.Show(Properties.Resources.Str_AccountRemoveConfirmation, Properties.Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                // The delete runs before logging. The log lines are built from acc and its
                // AccountMediaplans, which were loaded before the delete, so they still hold the
                // media plan and covenantee names.
                component.DataAccessor.DeleteAccount(acc);

                // log the action message.
                StringBuilder sb;
                // Writes one log line per media plan linked to the bill; a bill with no linked
                // plans writes none. For example, account 45 "B-7" linked to plan 12 "Spring" of
                // contractor 3 "Acme" gives "@ Delete bill @ Mediaplan=12(Spring),
                // Contractor=3(Acme), Account=45(B-7), " followed by the date if set.
                foreach (AccountMediaPlan amp in acc.AccountMediaplans) {
                    sb = new StringBuilder();
                    sb.AppendFormat("@ Delete bill @ Mediaplan={0}({1}), ", amp.MediaPlan.Id, amp.MediaPlan.Name);
                    sb.AppendFormat("Contractor={0}({1}), ", amp.MediaPlan.Covenantee.Id, amp.MediaPlan.Covenantee.Name);
                    sb.AppendFormat("Account={0}({1}), ", acc.Id, acc.Number);

                    // The date part is appended only when the bill has a date. Without one, the
                    // line ends after the account part.
                    if (acc.Date.HasValue) {
                        sb.AppendFormat("Date={0}", acc.Date);
                    }

                    component.WriteLog(sb.ToString(), Utilities.Actions.DeleteMediaplan);
                }

                // The row is removed from the grid at once. The three calls that follow then
                // rebind accounts and payments from the data accessor and refresh the current
                // media plan row.
                this.accountsGrid.Rows.Remove(this.accountsGrid.SelectedRows[0]);

                UpdateAccountsGrid();
                UpdatePaymentsGrid();
                RefreshCurrentMediaPlanRow();
            }
        }

        /// <summary>
        /// Opens the selected bill in BillForm for editing, under the same permission as deletion.
        /// Only an OK result refreshes the accounts grid, the payments grid and the current media
        /// plan row; Cancel leaves all views untouched.
        /// </summary>
        private void changeBillButton_Click(object sender, EventArgs e) {
            Account acc = GetSelectedAccount();
            if (acc == null) {
                return;
            }
            if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false)) {
                return;
            }
            using (HourGlassCursor HourGlass_cc = new HourGlassCursor()) {
                using (BillForm billForm = new BillForm(component, acc, this)) {
                    // The wait cursor is disposed once the form has been constructed, so it does
                    // not stay while the modal dialog waits for the user. The enclosing using then
                    // disposes it a second time on exit.
                    HourGlass_cc.Dispose();
                    if (billForm.ShowDialog() == DialogResult.OK) {
                        UpdateAccountsGrid();
                        UpdatePaymentsGrid();
                        RefreshCurrentMediaPlanRow();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates a new bill for the selected media plan through the BillForm constructor that
        /// takes a plan. The early returns for no plan or no permission happen inside the using, so
        /// the wait cursor is disposed on those paths too. Only the accounts grid is refreshed on
        /// OK.
        /// </summary>
        private void newMediaPlanBillToolStripButton_Click(object sender, EventArgs e) {
            using (var HourGlass_cc = new HourGlassCursor()) {
                MediaPlan plan = GetSelectedMediaPlan();
                if (plan == null) {
                    return;
                }

                if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false)) {
                    return;
                }
                using (var billForm = new BillForm(component, plan, this)) {
                    // Ends the wait cursor before the dialog blocks, as in changeBillButton_Click.
                    HourGlass_cc.Dispose();
                    if (billForm.ShowDialog() == DialogResult.OK) {
                        UpdateAccountsGrid();
                    }
                }
            }
        }

        /// <summary>
        /// Edit, delete, report and add-payment buttons are all enabled exactly when at least one
        /// bill row is selected. Adding a payment therefore needs a selected bill.
        /// </summary>
        private void UpdateAccountsGridSelection() {
            bool commonSelectionFlag = accountsGrid.SelectedRows.Count > 0;

            changeAccountStrBtn.Enabled = commonSelectionFlag;
            removeAccountStrBtn.Enabled = commonSelectionFlag;
            ReporttoolStripButton.Enabled = commonSelectionFlag;
            this.addPaymentStrBtn.Enabled = accountsGrid.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Reads the id from the accountIdColumn cell of the first selected row, which must hold a
        /// boxed int. It then loads a fresh Account from the data accessor rather than using the
        /// row's values. Returns null when nothing is selected.
        /// </summary>
        private Account GetSelectedAccount() {
            if (accountsGrid.SelectedRows.Count < 1) {
                return null;
            }
            int accountId = (int)accountsGrid.SelectedRows[0].Cells[accountIdColumn.Name].Value;
            return component.DataAccessor.GetAccount(accountId);
        }

        #region Платежи

        /// <summary>
        /// Rebuilds the payments grid. With the filter on, the selected account's id is passed, or
        /// null if no bill is selected; with the filter off, all payments are requested. Then owner
        /// filtering, rebinding, selection restore and sort restore run in that order.
        /// </summary>
        private void UpdatePaymentsGrid() {

            int? accountFilteredId;
            accountFilteredId = null;
            if (paymentsFilter) {
                var acc = GetSelectedAccount();
                if (acc != null)
                    accountFilteredId = acc.Id;
            }
            // The selection is saved by row index before rebinding and restored by the same index
            // afterwards. After a reload, whatever payment now sits at that position becomes
            // selected.
            int indexBuf = paymentGrid.GetFirstSelectedRowIndex();

            DataTable dt;
            dt = null;
            if (paymentsFilter) {
                dt = component.DataAccessor.CreatePaymentsTableView(accountFilteredId);
            } else {
                dt = component.DataAccessor.CreatePaymentsTableView();
            }
            // Users lacking ACC_MP_LOOK_OTHER_MP get the table trimmed by media plan owners before
            // it is bound, so removed rows never reach the grid.
            if (!component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_MP, true)) {
                FilterPaymentsAccountsByUser(dt, "mediaplan_id");
            }

            bindingSourcePayments.DataSource = dt;

            // restore row selection
            paymentGrid.SelectRow(indexBuf);

            UpdatePaymentsGridSelection();
            paymentGrid.RestoreSortOrder();
        }

        /// <summary>
        /// Метод формирует список для отображения счетов и платежек в соответствии с
        /// мастер-владельцами текущего пользователя если он не суперюзер
        /// </summary>
        /// <param name="table"></param>
        private void FilterPaymentsAccountsByUser(DataTable table, string mediaplan_column_name) {
            // Maps a media plan id to the array of its owners; only the TryGetValue lookup below
            // depends on its contents.
            var mpOwnersDict = component.dataAccessor.GetOwnersForMediaplans(new int[0]);

            var cUser = GetCurrentUser();
            // Iterates from the last row down, so RemoveAt(i) only shifts rows that were already
            // visited. Removing row 2 of four leaves rows 0 and 1 at their indexes.
            for (int i = table.Rows.Count - 1; i >= 0; i--) {
                var tr = table.Rows[i];
                if (tr.IsNull(mediaplan_column_name))
                    continue;

                int mpId = (int)tr[mediaplan_column_name];
                User[] users; //хранилка мастер-владельцев текущего медиаплана

                // A row is dropped only when its plan has an owners entry and no owner's Id
                // matches the current user. Rows with a null media plan id or no owners entry stay
                // visible.
                if (mpOwnersDict.TryGetValue(mpId, out users)) {
                    if (users.All(c => c.Id != cUser.Id)) {
                        table.Rows.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as GetSelectedAccount: the int id from paymentIdColumn of the first
        /// selected row, loaded through the data accessor, or null with no selection.
        /// </summary>
        private Payment GetSelectedPayment() {
            if (paymentGrid.SelectedRows.Count < 1) {
                return null;
            }
            int paymentId = (int)paymentGrid.SelectedRows[0].Cells[paymentIdColumn.Name].Value;
            return component.DataAccessor.GetPayment(paymentId);
        }
        #endregion        

        /// <summary>
        /// Flips the flag and syncs the toolbar button's checked state. Reloading is optional, so
        /// callers can change state without a database round trip.
        /// </summary>
        private void ChangePaymentsFilterState(bool reloadPayments) {
            this.paymentsFilter = !this.paymentsFilter;
            this.paymentFilterStrToolStripBtn.Checked = this.paymentsFilter;

            if (reloadPayments) {
                UpdatePaymentsGrid();
            }
        }

        /// <summary>
        /// Rebuilds the accounts grid. Filter off: all bills, trimmed by media plan owners for
        /// users without ACC_MP_LOOK_OTHER_MP. Filter on: bills of the selected media plan only. It
        /// then rebinds, updates the button states and restores the sort order.
        /// </summary>
        private void UpdateAccountsGrid() {
            GetSelectedCovenanteeId();
            // This table, built for id -1, is what gets bound when the filter is on but no media
            // plan is selected.
            DataTable accountsTable = component.DataAccessor.CreateAccountsTableView(-1);

            if (!this.accountsFilter) {
                accountsTable = component.DataAccessor.CreateAccountsTableView();
                if (!component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_MP, true)) {
                    FilterPaymentsAccountsByUser(accountsTable, "mediaplan_id");
                }
            } else {
                MediaPlan plan = GetSelectedMediaPlan();
                if (plan != null) {
                    accountsTable = component.DataAccessor.CreateAccountsTableView(plan);
                }
            }

            bindingSourceAccounts.DataSource = accountsTable;
            UpdateAccountsGridSelection();
            accountsGrid.RestoreSortOrder();
        }

        /// <summary>
        /// Payments are reloaded on account selection only while the payments filter is on.
        /// Otherwise the payments list does not depend on which bill is selected.
        /// </summary>
        private void accountsGrid_SelectionChanged(object sender, System.EventArgs e) {
            UpdateAccountsGridSelection();
            if (this.paymentsFilter) {
                UpdatePaymentsGrid();
            }
        }

        /// <summary>
        /// Colours a bill row with the conflict colour when it is overdue and underpaid. Overdue
        /// means today is past the bill date plus DefaultPeridDelayForBill days; underpaid means
        /// the paid sum is below the bill amount. Rows with an empty date are left as they are.
        /// </summary>
        private void accountsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Rows.Count <= e.RowIndex) {
                return;
            }

            // Если конечно задержку не установили в 0
            // - то всё раскрашивать тогда не надо!
            if (Settings.DefaultPeridDelayForBill == 0) {
                return;
            }

            object toCheckValue = dgv.Rows[e.RowIndex].Cells["billDateColumn"].Value;
            string toCheckString = toCheckValue.ToString();
            if (string.IsNullOrEmpty(toCheckString)) {
                return;
            }

            // Example: bill dated the 10th with a delay of 5 gives a limit of the 15th. On the
            // 15th the method returns with no colour. On the 16th it goes on to compare the sums.
            DateTime dateOfBill = Convert.ToDateTime(toCheckValue);

            //Вычислим разницу в днях между текущим моментом... и днём выставления счёта
            DateTime now = DateTime.Now;

            if (now.Date <= dateOfBill.AddDays(Settings.DefaultPeridDelayForBill).Date) {
                return;
            }

            // Both cells must hold non-null decimals for these casts. A bill whose payments equal
            // or exceed its amount is not coloured, however old it is.
            decimal paidSumm = (decimal)dgv.Rows[e.RowIndex].Cells["paymentsAmountColumn"].Value;
            decimal billSumm = (decimal)dgv.Rows[e.RowIndex].Cells["billAmountColumn"].Value;
            if (paidSumm >= billSumm) {
                return;
            }
            e.CellStyle.BackColor = component.Settings.ConflictColor;
        }

        /// <summary>
        /// Shortcuts act only when no Ctrl, Alt or Shift is held. Home and End move the current
        /// row, while Insert, Delete and Enter call the same handlers as the toolbar buttons and
        /// double-click.
        /// </summary>
        private void accountsGrid_KeyDown(object sender, KeyEventArgs e) {
            if (e.Control == false && e.Alt == false && e.Shift == false) {
                switch (e.KeyValue) {
                case (Int32)Keys.Home:
                    //home
                    SetCurrentGridRow(accountsGrid, 0);
                    break;
                case (Int32)Keys.End:
                    //end
                    SetCurrentGridRow(accountsGrid, accountsGrid.Rows.Count);
                    break;
                case (Int32)Keys.Insert:  //Insert
                    this.button1_Click(null, null);
                    break;
                case (Int32)Keys.Delete:
                    //Delete
                    this.removeBillButton_Click(null, null);
                    break;

                case (Int32)Keys.Enter:
                    //Enter
                    this.changeBillButton_Click(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// A double-click on any cell opens the selected bill exactly as the edit button does.
        /// </summary>
        private void accountsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            changeBillButton_Click(null, null);
        }

        /// <summary>
        /// Toolbar toggle for the bills filter; it always reloads the grid so the new state is
        /// shown at once.
        /// </summary>
        private void acountFilterStrBtn_Click(object sender, EventArgs e) {
            ChangeAccountsFilterState(true);
        }

        /// <summary>
        /// Flips accountsFilter, mirrors it on the toolbar button and optionally rebuilds the
        /// accounts grid.
        /// </summary>
        private void ChangeAccountsFilterState(bool reloadAccounts) {
            this.accountsFilter = !this.accountsFilter;
            this.accountsFilterStrBtn.Checked = this.accountsFilter;

            if (reloadAccounts) {
                UpdateAccountsGrid();
            }
        }

        /// <summary>
        /// Builds a RequestOnAccount report for the selected bill and shows it in the report
        /// viewer. Nothing happens without a selection.
        /// </summary>
        private void ReporttoolStripButton_Click(object sender, EventArgs e) {
            Account acc = GetSelectedAccount();
            if (( acc == null )) {
                return;
            }

            // The parameters object is a RequestOnAccountReportForm created with the bill id. An
            // empty ReportName leaves the name to ReportHelper.GenerateReport.
            ReportSettings reportSett = new ReportSettings() {
                Component = component,
                ReportType = ReportTypes.RequestOnAccount,
                ReportParams = new RequestOnAccountReportForm(component, acc.Id),
                ReportName = string.Empty,
                ShowReportView = true
            };
            ReportHelper.GenerateReport(reportSett);
        }

        /// <summary>
        /// Same modifier-free shortcut scheme as the bills grid, routed to the payment add, remove
        /// and change handlers.
        /// </summary>
        private void paymentGrid_KeyDown(object sender, KeyEventArgs e) {
            if (e.Control == false && e.Alt == false && e.Shift == false) {
                switch (e.KeyValue) {
                case (Int32)Keys.Home:
                    //home
                    SetCurrentGridRow(paymentGrid, 0);
                    break;
                case (Int32)Keys.End:
                    //end
                    SetCurrentGridRow(paymentGrid, paymentGrid.Rows.Count);
                    break;
                case (Int32)Keys.Insert:
                    //Insert
                    addPaymentBtn_Click(null, null);
                    break;
                case (Int32)Keys.Delete:
                    removePaymentBtn_Click(null, null);
                    //Delete
                    break;

                case (int)Keys.Enter:
                    changePaymentBtn_Click(null, null);
                    //Enter
                    break;
                }
            }
        }

        /// <summary>
        /// Only the button states follow payment selection; no other grid depends on it.
        /// </summary>
        private void paymentGrid_SelectionChanged(object sender, EventArgs e) {
            UpdatePaymentsGridSelection();
        }

        /// <summary>
        /// Double-click edits the selected payment through the change handler.
        /// </summary>
        private void paymentGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            changePaymentBtn_Click(null, null);
        }

        /// <summary>
        /// Edit and delete payment buttons are enabled exactly when a payment row is selected.
        /// </summary>
        private void UpdatePaymentsGridSelection() {
            bool commonSelectionFlag = paymentGrid.SelectedRows.Count > 0;

            this.changePaymentStrBtn.Enabled = commonSelectionFlag;
            this.removePaymentStrBtn.Enabled = commonSelectionFlag;
        }

        /// <summary>
        /// Returns the int id from covenanteeIdColumn of the first selected covenantee row without
        /// touching the data accessor, or null with no selection.
        /// </summary>
        private System.Nullable<int> GetSelectedCovenanteeId() {
            if (((System.Windows.Forms.DataGridView)covenanteesGrid).SelectedRows.Count < 1) {
                return null;
            }
            int covId = (int)((System.Windows.Forms.DataGridView)covenanteesGrid).SelectedRows[0].Cells[covenanteeIdColumn.Name].Value;
            return new System.Nullable<int>(covId);
        }

        /// <summary>
        /// Like GetSelectedCovenanteeId, but loads the full Covenantee entity for the selected id.
        /// </summary>
        private MediaPlanner.ObjectModel.Covenantee GetSelectedCovenantee() {
            if (((System.Windows.Forms.DataGridView)covenanteesGrid).SelectedRows.Count < 1) {
                return null;
            }
            int covId = (int)((System.Windows.Forms.DataGridView)covenanteesGrid).SelectedRows[0].Cells[covenanteeIdColumn.Name].Value;
            return component.DataAccessor.GetCovenantee(covId);
        }

        /// <summary>
        /// Linear scan of the covenantees grid for the row holding covId. Returns its index, the
        /// first match if ids repeat, or -1 when absent.
        /// </summary>
        private int GetCovenanteeGridItemById(int covId) {
            for (int i = 0; i < ((System.Windows.Forms.DataGridView)covenanteesGrid).Rows.Count; i++) {
                // Reads the id from the first cell by position, not by covenanteeIdColumn.Name.
                // The column at index 0 must therefore hold the int covenantee id.
                int gridCovId = (int)((System.Windows.Forms.DataGridView)covenanteesGrid).Rows[i].Cells[0].Value;
                if (gridCovId == covId)
                    return i;
            }

            return -1;
        }
    }
}
