/*
 * Event handlers for the media planning control. They rebuild media grid views for each media plan
 * inside progress dialogs, then arrange or rebind spots and save each plan. Other handlers open
 * dialogs, keep the grid filter buttons current, react to contractor sync events and set up the
 * control on load. All of them share the component, its DataAccessor and the covenantee and media
 * plan grids. Load calls OnDataAccessorChange before it creates GridSettings and refreshes the
 * grids, and a user change runs the whole load sequence again.
 */
#region Using derectives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using D3API;

using Solrovan.Events;
using Solrovan.Helpers;
using Solrovan.Sys;

using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;


using storm.controls;


#endregion Using derectives

namespace MediaPlanner
{
    /// <summary> Управление медиапланированием.
    /// </summary>
    public partial class MediaPlannerControl : UserControl, IMediaPlannerComponent
    {
        #region Events

        /// <summary>
        /// Progress step callback that processes a batch of plans, skipping null entries. For each
        /// plan it clears the network's grid blocks, builds a view over the plan's date range,
        /// arranges invalid blocks, saves the view and updates the plan. It then replaces
        /// progress.UserObject with the collected messages.
        /// </summary>
        private void progressDlg_OnUpdateStep(object sender, object userObject)
        {
            Progress progress = (Progress)sender;
            if (progress == null)
            {
                return;
            }

            ProgressBar progressLine = progress.ProgressLine;
            if (progressLine == null)
            {
                return;
            }

            // An unboxing cast, so userObject must be exactly this pair type; any other object
            // throws, and so does null.
            KeyValuePair<PhonogramArrangeType, List<MediaPlan>> valuePair = (KeyValuePair<PhonogramArrangeType, List<MediaPlan>>)userObject;
            PhonogramArrangeType arrangeType = valuePair.Key;
            List<MediaPlan> mediaPlans = valuePair.Value;
            if (mediaPlans == null)
            {
                return;
            }

            List<String> messages = new List<String>();

            // Обновим шаги прогресс-бара.
            Progress.SafeUpdateMaximum(progress, mediaPlans.Count);

            for (int i = 0; i < mediaPlans.Count; i++)
            {
                MediaPlan mediaPlan = mediaPlans[i];

                if (mediaPlan != null)
                {
                    MediaGrid mediaGrid = GetMediaGrid(mediaPlan.Network);
                    
                    // Clears blocks left on the network's grid so the view built next starts
                    // without them.
                    mediaGrid.ClearBlocks();

                    MediaGridView mediaGridView = MediaGridView.Build(mediaGrid, mediaPlan, null, mediaPlan.BeginDate, mediaPlan.EndDate);

                    // Messages from every plan go into the one shared list.
                    mediaGridView.ArrangeInvalidBlocks(arrangeType, ref messages);

                    // One-based step: with 3 plans the text reads 1/3, 2/3 and 3/3, and the bar
                    // ends at its maximum of 3.
                    int step = i + 1;

                    Progress.SafeUpdateText(progress, String.Format(Resources.Str_ProgressDone, step.ToString(), mediaPlans.Count.ToString()));
                    Progress.SafeUpdateStep(progress, step);

                    // Progress is reported before the save and the store update, so a failure
                    // there leaves the bar one step ahead.
                    mediaGridView.SaveChanges(true);

                    component.DataAccessor.UpdateMediaPlan(mediaPlan);
                }
            }
            progress.UserObject = messages;
        }

        /// <summary>
        /// Assigns Value directly; ProgressBar throws ArgumentOutOfRangeException if step is
        /// outside Minimum..Maximum.
        /// </summary>
        private void UpdateStep(ProgressBar progress, int step)
        {
            progress.Value = step;
        }

        /// <summary>
        /// Name validation callback. It rejects the name when no plan is selected, when the name
        /// equals the current name, or when MediaplanNameExists reports it for this plan id. Only
        /// the last two cases show an error box.
        /// </summary>
        private bool EditStringForm_OnCheckString(Object parent, string sString)
        {
            MediaPlan mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                return false;
            }

            if (sString == mediaPlan.Name || component.DataAccessor.MediaplanNameExists(mediaPlan.Id, sString))
            {
                MessageBox.Show(Resources.Str_EqualsMediaPlanName, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private void FilesControlMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the period files dialog modally for the current component.
            SetPeriodFilesControl filesControl = new SetPeriodFilesControl(this.component);
            filesControl.ShowDialog();
        }

        /// <summary>
        /// Only ContractorSync is acted on; every such event in the list reloads the covenantee
        /// grid again.
        /// </summary>
        private void OnSyncEventsAppear(List<SyncEvent> syncEvents)
        {
            foreach (SyncEvent syncEvent in syncEvents)
            {
                switch (syncEvent.SyncEventType)
                {
                    case SyncEventType.ContractorSync:
                        int? selectedCovenanteeId = this.GetSelectedCovenanteeId();
                        // Keeps the current covenantee selected after the reload, or passes -1
                        // when none is selected.
                        this.UpdateCovenanteeGrid(selectedCovenanteeId.HasValue ? (int)selectedCovenanteeId : -1);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the add-trailer drop-down from the distinct show types in the base costs of the
        /// selected plan's tariff scale, sorted by name. With no selected plan it returns before
        /// clearing, so the old items stay.
        /// </summary>
        private void UpdateSpotTypesDropDown()
        {
            MediaPlan mediaPlan = this.GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                return;
            }

            this.addTrailerBtn.DropDownItems.Clear();

            List<BaseCost> baseCosts = this.component.DataAccessor.GetBaseCosts(mediaPlan.TariffScale);

            List<SpotShowType> spotShowTypes = baseCosts.Select(x => x.ShowType).Distinct().OrderBy(x => x.Name).ToList();
            if (spotShowTypes.Count == 0)
            {
                // Falls back to all known show types when the tariff scale has no base costs.
                spotShowTypes = this.SpotShowTypes.OrderBy(x => x.Name).ToList();
            }

            foreach (SpotShowType spotShowType in spotShowTypes)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = spotShowType.Name;
                // The Tag holds the show type so SpotTypeToolStripItemClick can tell which item
                // was clicked.
                item.Tag = spotShowType;
                item.Click += new EventHandler(SpotTypeToolStripItemClick);
                addTrailerBtn.DropDownItems.Add(item);
            }
        }

        private void MediaPlannerControl_Load(object sender, EventArgs e)
        {
            this.OnDataAccessorChange();

            // GridSettings is created after OnDataAccessorChange, so it is built against the
            // current accessor.
            gridSettings = new GridSettings(component, this);

            // Called directly so the dependent grids follow the covenantee selection that exists
            // at load time.
            covenanteesGrid_SelectionChanged(covenanteesGrid, EventArgs.Empty);

            // When unselectContractorBtn is checked, the media plan grid is not refreshed here.
            if (!this.unselectContractorBtn.Checked)
            {
                UpdateMediaPlanGrid();
            }

            // The filter handlers ignore their sender; they only recompute whether the
            // clear-filter buttons are shown.
            contractorColumn_FilterChanged(null, EventArgs.Empty);

            column_FilterChanged(null, EventArgs.Empty);

            this.UpdateSpotTypesDropDown();
        }

        /// <summary>
        /// Creates a bill after checking the edit-payments permission and that at least one
        /// covenantee exists. The selected covenantee and plan may be null when passed to BillForm.
        /// Accounts, payments and the current plan row are refreshed only on OK.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST, false))
            {
                return;
            }

            if (component.DataAccessor.GetCovenantees().Count == 0)
            {
                MessageBox.Show(Resources.Str_CovenanteeNotCreated);
                return;
            }
            Covenantee covenantee = GetSelectedCovenantee();
            MediaPlan mediaPlan = GetSelectedMediaPlan();

            using (BillForm account = new BillForm(component, covenantee, mediaPlan, null, this))
            {
                if (DialogResult.OK == account.ShowDialog())
                {
                    UpdateAccountsGrid();
                    UpdatePaymentsGrid();
                    RefreshCurrentMediaPlanRow();
                }
            }
        }

        private void component_UserChanged(object sender, EventArgs e)
        {
            if (dataAccessor == null)
            {
                return;
            }
            // A full reload runs only when an accessor exists and has a non-empty connection
            // string.
            if (String.IsNullOrEmpty(dataAccessor.ConnectionString))
            {
                return;
            }

            MediaPlannerControl_Load(sender, e);
        }

        private void clearFiltersBtn_Click(object sender, EventArgs e)
        {
            foreach (string columnStr in _mediaplanGridColumns)
            {
                // Each listed name must match a DataGridViewTextBoxColumnEx column; otherwise the
                // cast or ClearFilter throws.
                DataGridViewTextBoxColumnEx column = (DataGridViewTextBoxColumnEx)mediaplansGrid.Columns[columnStr];
                column.ClearFilter();
            }
        }

        /// <summary>
        /// Shows the clear button as soon as one listed column has an active filter, and hides it
        /// otherwise.
        /// </summary>
        private void column_FilterChanged(object sender, EventArgs e)
        {
            this.clearFiltersBtn.Visible = false;
            foreach (string columnStr in _mediaplanGridColumns)
            {
                DataGridViewTextBoxColumnEx column = (DataGridViewTextBoxColumnEx)mediaplansGrid.Columns[columnStr];
                if (column.IsFilter)
                {
                    this.clearFiltersBtn.Visible = true;
                    break;
                }
            }
        }

        private void lockEditor_OnError(object sender, EventArgs e)
        {
            LockEditor lockEditor = (LockEditor)sender;
            // Joins the generic failure text and the editor's ErrorText on two lines.
            MessageBox.Show(String.Format("{0}\n{1}", Resources.Str_OperationCantComplete, lockEditor.ErrorText), 
                Resources.Str_Alert, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary> Выполняет привязку роликов к блокам по дате. Проходит по всем РП и если у ролика не проставлен блок - пытается привязать.
        /// </summary>
        private void DoReferentialIntegrity(object sender, EventArgs e)
        {
            // Counts positions without a grid block across all plans; with none, no dialog opens.
            int unboundSpots = (int)DataAccessor.SelectScalar(
                "SELECT count(*) from mp_positions where grid_block_id is NULL", 
                null);

            if (unboundSpots == 0)
            {
                return;
            }

            DateRangeSelectForm selectForm = new DateRangeSelectForm();
            if (DialogResult.Cancel == selectForm.ShowDialog())
            {
                return;
            }

            // Only the dates of the chosen range are used; times are dropped.
            List<MediaPlan> mediaPlans = DataAccessor.GetMediaPlansBySpotPositionsRange(selectForm.Begin.Date, selectForm.End.Date, true);

            Progress progressDlg = new Progress();
            progressDlg.Culture = Thread.CurrentThread.CurrentCulture;
            progressDlg.CultureUI = Thread.CurrentThread.CurrentUICulture;
            progressDlg.Title = "Привязка роликов к блоку";
            progressDlg.ProgressText = "Прогресс выполнения операции...";
            progressDlg.ProgressLine.Minimum = 0;
            progressDlg.ProgressLine.Maximum = mediaPlans.Count;
            progressDlg.ProgressLine.Step = 1;
            progressDlg.UserObject = mediaPlans;
            // The bar maximum is the plan count, but OnReferentialIntegrityStep reports the
            // zero-based index, so with 4 plans it shows 0/4 through 3/4.
            progressDlg.OnUpdateStep += new Progress.UpdateStep(OnReferentialIntegrityStep);

            progressDlg.ShowDialog();

            // The cache is cleared once the dialog closes, whether it finished or was cancelled.
            DataAccessor.ClearMediaPlanCache();
        }

        /// <summary>
        /// Rebinds spots plan by plan and stops at the next plan once cancel is requested. The
        /// network is fetched again only when its id differs from the previous plan's, so
        /// consecutive plans on one network share a fetch.
        /// </summary>
        private void OnReferentialIntegrityStep(object sender, object userObject)
        {
            Progress progress = (Progress)sender;
            if (progress == null)
            {
                return;
            }
            
            Network network = null;

            List<MediaPlan> mediaPlans = (List<MediaPlan>)userObject;
            for (int i = 0; i < mediaPlans.Count; i++)
            {
                if (progress.IsProgressCancel)
                {
                    return;
                }

                MediaPlan mediaPlan = mediaPlans[i];

                if (network == null || network.Id != mediaPlan.Network.Id)
                {
                    network = DataAccessor.GetNetwork(mediaPlan.Network.Id);
                }

                MediaGrid mediaGrid = GetMediaGrid(network);
                    
                mediaGrid.SpotSimpleLoad = true;

                MediaGridView mediaGridView = MediaGridView.Build(mediaGrid, mediaPlan, null, mediaPlan.BeginDate, mediaPlan.EndDate);
                
                // Marks everything as modified so the following SaveChanges writes the whole view
                // back, not just edits.
                mediaGridView.SetAllModified();

                mediaGridView.SaveChanges(false);

                Progress.SafeUpdateText(progress, String.Format(Resources.Str_ProgressDone, i.ToString(), mediaPlans.Count.ToString()));
                Progress.SafeUpdateStep(progress, i);
            }
        }
        #endregion Events

        /// <summary> Очистка неуправляемых ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from UserChanged before disposal so the component no longer calls back
            // into this control.
            component.UserChanged -= new EventHandler(component_UserChanged);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
