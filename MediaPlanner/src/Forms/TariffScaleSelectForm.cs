/*
 * Shows tariff scales from the data accessor in a read-only grid, newest first, filtered by a
 * network combo box whose first entry stands for all networks. Each toolbar action reads the
 * selected row, calls the data accessor, and usually reloads the list through
 * UpdateTariffScalesGrid, which rebinds the grid, reapplies the network filter and greys inactive
 * rows. The tariffScalesList field is replaced on every reload and is the list that the
 * duplicate-name and default-scale lookups search. Load must run first, because it fills the combo
 * box and builds the first list. Create, edit, copy, delete and set-default check the edit
 * permission first; hide, payment type and schedule mapping do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MediaPlanner.Utilities;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using System.Text;

using Solrovan.Sys;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// This dialog lists tariff scales per network and drives creating, editing, copying, deleting,
    /// hiding, default selection, schedule mapping and the default payment type.
    /// </summary>
    public class TariffScaleSelectForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set once in the constructor. It supplies the data accessor, the permission check and log
        /// writing for every action.
        /// </summary>
        private readonly MediaPlannerControl component;

        #region Data

        /// <summary>
        /// A single style instance is shared by every inactive row.
        /// </summary>
        private readonly System.Windows.Forms.DataGridViewCellStyle notActiveTariffCellStyle = new System.Windows.Forms.DataGridViewCellStyle() {
            BackColor = System.Drawing.Color.LightGray,
            ForeColor = System.Drawing.Color.Black,
            SelectionBackColor = System.Drawing.Color.Gray,
            SelectionForeColor = System.Drawing.Color.White
        };

        /// <summary>
        /// Null until Load runs, then replaced by a new view on each reload. It carries the sort
        /// and network filter, and the duplicate-name and default-scale lookups search it.
        /// </summary>
        private JesseJohnston.ObjectListView<TariffScale> tariffScalesList;
        #endregion
        #region Controls entities
        /// <summary>
        /// Holds the tooltip and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView tariffScalesGrid;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Bound at load time to the network list with the "all" entry first. The mapping action
        /// reads the same list back through DataSource.
        /// </summary>
        private System.Windows.Forms.ComboBox channelsComboBox;
        private System.Windows.Forms.Label scheduleLabel;
        private System.Windows.Forms.ToolTip toolTip;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton newScaleToolStripButton;
        private System.Windows.Forms.ToolStripButton editScaleToolStripButton;
        private System.Windows.Forms.ToolStripButton removeScaleToolStripButton;
        private System.Windows.Forms.ToolStripButton defaultScaleToolStripButton;
        /// <summary>
        /// InitializeComponent attaches this menu to the grid and hands it the toolbar strip.
        /// </summary>
        private GridContextMenu tariffScaleContextMenu;
        private System.Windows.Forms.ToolStripButton mappingScheduleStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The copy button, wired to toolStripButton1_Click.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem SetDefaultPaymentTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem GetDefaultPaymentTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton SelectDefaultPaymentTypeToolStripButton;
        private System.Windows.Forms.ToolStripButton HideTariffScaleToolStripButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn tariffScaleIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxDiscountPercentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn exchangeRateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn beginDateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn endDateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tariffScaleTypeColumn;
        /// <summary>
        /// Despite its name, this column is bound to the scale's Network property.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn scheduleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn defaultScaleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn inUseColumn;
        /// <summary>
        /// Bound to DefaultSchedule, the schedule text that the mapping action refreshes through
        /// TariffScale.UpdateScheduleNames.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleMapColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn HiddenScale;
        #endregion

        #region Constructors

        /// <summary>
        /// The data loading waits for the Load event, so the constructor only builds controls and
        /// stores the component.
        /// </summary>
        public TariffScaleSelectForm(MediaPlannerControl component)
        {
            // Must run before the handler below is attached, because the grid is created here.
            this.InitializeComponent();

            this.component = component;

            // Rebinding or re-filtering rebuilds the grid rows, which drops the grey style on
            // inactive rows. Reapplying it after every binding keeps inactive scales greyed.
            this.tariffScalesGrid.DataBindingComplete += (sender, args) =>
            {
                this.ApplyDefaultCellStyle();
            };
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The "all networks" entry is inserted and selected before the first grid load, so the
        /// initial filter shows every scale.
        /// </summary>
        private void RateSheduleSelectForm_Load(object sender, EventArgs e)
        {
            // Get network list
            var networks = this.component.DataAccessor.GetNetworks();

            // Add a separate item to networks list 
            var allItem = new Network() { Name = "(" + Resources.Str_AllItems + ")" };
            // UpdateFilter and createButton_Click recognise this entry only by Id == -1. This
            // relies on a new Network having that Id.
            networks.Insert(0, allItem);
            // DataSource is set before SelectedItem so the "all" entry exists in the bound list.
            // Selecting it from code does not raise SelectionChangeCommitted, so the grid is
            // loaded explicitly next.
            this.channelsComboBox.DataSource = networks;
            this.channelsComboBox.SelectedItem = allItem;

            // Update grid with tariff scales
            this.UpdateTariffScalesGrid();
        }


        /// <summary>
        /// Raised only for user-committed changes. It re-filters the current list without fetching
        /// from the data accessor again.
        /// </summary>
        private void schedulesComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.UpdateFilter();
        }


        private void tariffScalesGrid_SelectionChanged(object sender, EventArgs e)
        {
            // The grid is single-select, so at most one row can be selected.
            this.editScaleToolStripButton.Enabled = !(this.tariffScalesGrid.SelectedRows.Count == 0);
            // Null when no row is selected, which disables both buttons below.
            var tariffScale = this.GetSelectedTariffScale();
            // Removing is allowed only for a scale that is not in use. Making a scale the default
            // is allowed only for an active one.
            this.removeScaleToolStripButton.Enabled = tariffScale != null && !this.component.DataAccessor.IsTariffScaleUsed(tariffScale);
            this.defaultScaleToolStripButton.Enabled = tariffScale != null && tariffScale.IsActive;
        }


        /// <summary>
        /// Edit action, also reached by double-click. The selected instance is passed to the editor
        /// as is, not copied.
        /// </summary>
        private void selectButton_Click(object sender, EventArgs e)
        {
            // Check permission
            if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_TARIF_GRID, false)) return;

            var tariffScale = this.GetSelectedTariffScale();
            if (tariffScale == null) return;

            this.ShowTariffScaleForm(tariffScale);
        }


        /// <summary>
        /// Create action. Nothing is stored here: the create dialog only collects name, network and
        /// dates, and the editor opened afterwards decides whether the new scale is saved.
        /// </summary>
        private void createButton_Click(object sender, EventArgs e)
        {
            // Check permission
            if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_TARIF_GRID, false)) return;

            // The combo box is bound to the network list, so the selected item is always a
            // Network. The "all" entry lets the user pick any network.
            var selectedNetwork = (Network)this.channelsComboBox.SelectedItem;

            // Show Tariff Scale erection form
            var form = selectedNetwork.Id != -1
                            ? new TariffScaleCreateForm(selectedNetwork, this.component)
                            : new TariffScaleCreateForm(this.component);

            // Lets the create dialog ask whether a name is already taken in the currently loaded
            // list.
            form.OnScaleWithNameExists += this.OnScaleWithNameExists;

            // On cancel no scale object is built and only the dialog is disposed.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Create temp tariff scale
                var tariffScale = new TariffScale(this.component.DataAccessor)
                {
                    Name = form.SelectedName,
                    Network = form.SelectedNetwork,
                    BeginDate = form.SelectedBeginDate,
                    EndDate = form.SelectedEndDate
                };

                // Show Tariff Scale Form
                this.ShowTariffScaleForm(tariffScale);
            }

            form.Dispose();
        }

        /// <summary>
        /// Returns true when the loaded list has a scale with the same name. The create and copy
        /// dialogs use it as their duplicate check.
        /// </summary>
        private bool OnScaleWithNameExists(string scaleName)
        {
            // The comparison lowercases both names, so "Prime" and "PRIME" count as the same name.
            return (tariffScalesList.Find(x => x.Name.ToLower() == scaleName.ToLower()) != -1);
        }

        /// <summary>
        /// Shared by the edit and create paths, so the scale passed in may be a stored one or a new
        /// unsaved instance.
        /// </summary>
        private void ShowTariffScaleForm(TariffScale tariffScale)
        {
            // Taken before the dialog opens, because the dialog works on this same instance and
            // may change its BeginDate.
            DateTime oldBegin = tariffScale.BeginDate;
            using (var form = new TariffScaleForm(tariffScale, this.component))
            {
                // The grid is reloaded after the dialog closes, so the list always holds the
                // stored objects.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // On OK the list is refetched, so the grid shows what the editor stored.
                    this.UpdateTariffScalesGrid();
                    // UpdateTariffScalesGrid has already applied the filter; this applies it again
                    // for the same selected network.
                    this.UpdateFilter();
                }
                else
                {
                    // Cancel restores BeginDate and reloads the list, so other changes the dialog
                    // made to this instance are not kept.
                    tariffScale.BeginDate = oldBegin;
                    // Reloading replaces the list, so the edited in-memory instance drops out of
                    // the grid.
                    this.UpdateTariffScalesGrid();
                }
            }
        }


        /// <summary>
        /// Every reload builds a new list view from the data accessor, so any earlier references to
        /// rows or to the old view stop matching the grid.
        /// </summary>
        private void UpdateTariffScalesGrid()
        {
            // Set grid's datasource with tariff scale list
            this.tariffScalesList = new JesseJohnston.ObjectListView<TariffScale>(this.component.DataAccessor.GetTariffScales(true));
            // Newest scales come first.
            this.tariffScalesList.Sort = "BeginDate DESC";

            // A new list view is bound on every reload, so the filter must be reapplied
            // afterwards.
            this.tariffScalesGrid.DataSource = this.tariffScalesList;

            // Without this the new view would show every network, whatever the combo box shows.
            this.UpdateFilter();
        }


        /// <summary>
        /// For a network named Alpha the filter becomes Network.Name == "Alpha". The "all" entry
        /// clears the filter.
        /// </summary>
        private void UpdateFilter()
        {
            // Filter by Network
            var selectedNetwork = (Network)this.channelsComboBox.SelectedItem;
            // -1 marks the "all" entry added at load time.
            if (selectedNetwork.Id != -1)
            {
                // The filter matches on network name, not Id, so networks that share a name show
                // each other's scales.
                this.tariffScalesList.Filter = String.Format("Network.Name == \"{0}\"", selectedNetwork.Name);
            }
            else
            {
                // A null filter shows every loaded scale.
                this.tariffScalesList.Filter = null;
            }

            // Changing the filter rebuilds the visible rows, so the grey style is applied again
            // here as well as in the binding handler.
            this.ApplyDefaultCellStyle();
        }

        /// <summary>
        /// Walks the grid's current rows and skips any row whose bound item is not a TariffScale.
        /// </summary>
        private void ApplyDefaultCellStyle()
        {
            foreach (DataGridViewRow row in this.tariffScalesGrid.Rows)
            {
                var tariffScale = row.DataBoundItem as TariffScale;
                if (tariffScale != null)
                {
                    // Only inactive rows get a style and none is ever reset. Correct colours
                    // depend on rows being recreated after each rebind.
                    if (!tariffScale.IsActive)
                    {
                        // Every inactive row points to the same style object, so changing it would
                        // recolour all of them.
                        row.DefaultCellStyle = this.notActiveTariffCellStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Delete action. The steps run in order: permission, selection, in-use check again, user
        /// confirmation, step entries, the scale itself, reload, then the log entry.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            // Check permission
            if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_TARIF_GRID, false)) return;

            // Kept after the reload so its values can still be written to the log.
            var tariffScale = this.GetSelectedTariffScale();
            if (tariffScale == null) return;

            // Check is tariff scale used
            if (this.component.DataAccessor.IsTariffScaleUsed(tariffScale)) return;

            // Show confirmation
            if (MessageBox.Show(Resources.Str_TariffScaleRemoveConfirmation, Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // Delete gross entries
            this.component.DataAccessor.DeleteStepTariffingScale(tariffScale);

            // Delete tariff scale
            this.component.DataAccessor.DeleteTariffScale(tariffScale);

            // Update grid
            this.UpdateTariffScalesGrid();

            // Write to log
            var strbLog = new StringBuilder();
            // Example text: "@ Delete tariff scale @ Network=3(Alpha), TariffScale=12(Prime),
            // From=<begin>, To=<end>".
            strbLog.Append("@ Delete tariff scale ");
            strbLog.AppendFormat("@ Network={0}({1}), ", tariffScale.Network.Id, tariffScale.Network.Name);
            strbLog.AppendFormat("TariffScale={0}({1}), ", tariffScale.Id, tariffScale.Name);
            strbLog.AppendFormat("From={0}, ", tariffScale.BeginDate.ToString());
            strbLog.AppendFormat("To={0}", tariffScale.EndDate.ToString());

            // Deletion is logged under the same action code as edits.
            this.component.WriteLog(strbLog.ToString(), Actions.EditTariffScale);
        }


        /// <summary>
        /// Returns the bound object of the single selected row, or null when nothing is selected.
        /// </summary>
        private TariffScale GetSelectedTariffScale()
        {
            if (this.tariffScalesGrid.SelectedRows.Count > 0)
            {
                return (TariffScale)this.tariffScalesGrid.SelectedRows[0].DataBoundItem;
            }
            return null;
        }


        /// <summary>
        /// Searches the list for a scale flagged as default with the given network Id. With scales
        /// for networks 3 and 5 and a default only on network 5, networkId 3 gives null.
        /// </summary>
        private TariffScale GetDefaultTariffScale(int networkId)
        {
            // Find returns -1 when no scale matches, and this method returns null in that case.
            var defIndex = this.tariffScalesList.Find(x => x.DefaultScale && x.Network.Id == networkId);
            if (defIndex < 0) return null;
            return this.tariffScalesList[defIndex];
        }

        /// <summary>
        /// Double-click on any cell, header row included, runs the edit path for the selected row.
        /// </summary>
        private void tariffScalesGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-click goes through the edit path, including its permission check.
            this.selectButton_Click(null, null);
        }

        /// <summary>
        /// Set-default action. Two updates are stored: the old default is cleared first, then the
        /// new one is set.
        /// </summary>
        private void defaultScaleToolStripButton_Click(object sender, EventArgs e)
        {
            // Check permission
            if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_TARIF_GRID, false)) return;

            var tariffScale = this.GetSelectedTariffScale();
            if (tariffScale == null) return;
            // Clicking on the scale that is already the default does nothing.
            if (tariffScale.DefaultScale) return;

            // The current default for the network is cleared before the new one is set, so each
            // network keeps at most one default scale.
            var defTariffScale = this.GetDefaultTariffScale(tariffScale.Network.Id);
            // When the network has no default yet, only the selected scale is updated.
            if (defTariffScale != null)
            {
                defTariffScale.DefaultScale = false;
                this.component.DataAccessor.UpdateTariffScale(defTariffScale);
            }

            // The flag is set on the instance from the grid and then stored.
            tariffScale.DefaultScale = true;
            this.component.DataAccessor.UpdateTariffScale(tariffScale);

            // Update grid
            UpdateTariffScalesGrid();

            // Reapplies the filter after the reload, as the other actions do.
            this.UpdateFilter();

            // Write to log
            var strbLog = new StringBuilder();
            // The first two parts join with no space, giving "@ Set tariff scale as Default@
            // Network=...".
            strbLog.Append("@ Set tariff scale as Default");
            strbLog.AppendFormat("@ Network={0}({1}), ", tariffScale.Network.Id, tariffScale.Network.Name);
            strbLog.AppendFormat("TariffScale={0}({1}), ", tariffScale.Id, tariffScale.Name);
            strbLog.AppendFormat("From={0}, ", tariffScale.BeginDate.ToString());
            strbLog.AppendFormat("To={0}", tariffScale.EndDate.ToString());

            this.component.WriteLog(strbLog.ToString(), Actions.EditTariffScale);
        }

        /// <summary>
        /// Builds one map row per schedule: existing schedule-to-scale links plus empty rows for
        /// unlinked schedules. After the map dialog returns OK, each row is turned into a delete,
        /// insert or update call.
        /// </summary>
        private void mappingScheduleStripButton_Click(object sender, EventArgs e)
        {
            // Maps schedule Id to name. ToDictionary throws if two schedules share an Id.
            var schedules_name_map = this.component.DataAccessor.GetSchedules().ToDictionary(x => x.Id, x => x.Name);
            // Each row carries its schedule's network, by which the map form filters its rows.
            var schedule_networks = ((List<Network>)this.channelsComboBox.DataSource).Where(x => x.Id != -1)
                .SelectMany(x => x.GetSchedulesList(this.component.DataAccessor), (network, schedule) => new { schedule.Id, network })
                .ToLookup(x => x.Id, x => x.network);

            // Loaded separately from the grid list, so the grid's network filter does not limit
            // the choices offered.
            var tariff_scales = this.component.DataAccessor.GetTariffScales(false);
            // Hidden scales cannot be chosen in the schedule mapping.
            tariff_scales.RemoveAll(x => x.Hidden == true);

            // For each stored link, the offered scales are the visible ones whose network lists
            // the link's schedule; for example, a schedule of network Alpha offers only Alpha's
            // scales. An Id with no network gets a null network, because the lookup returns an
            // empty sequence.
            var map_entities = this.component.DataAccessor.GetScheduleTariffScale()
                .Select(x => new MapEntitiesForm.MapEntity(
                    left_name_map: schedules_name_map,
                    right_name_map:
                        tariff_scales.Where(y => y.Network.GetSchedulesList(this.component.DataAccessor).Any(z => z.Id == x.ScheduleId))
                        .ToDictionary(q => q.Id, q => q.Name),
                    id: x.Id,
                    left_id: x.ScheduleId,
                    right_id: x.TariffScaleId,
                    network: schedule_networks[x.ScheduleId].FirstOrDefault()))
                .ToList<MapEntitiesForm.MapEntity>();

            // Every schedule without an existing mapping gets a row with Id 0 and no scale. The
            // map form therefore lists every schedule exactly once.
            var addition_entities = schedules_name_map.Keys.Where(x => map_entities.All(y => y.LeftId != x))
                .Select(x => new MapEntitiesForm.MapEntity(
                    left_name_map: schedules_name_map,
                    right_name_map: tariff_scales
                        .Where(y => y.Network.GetSchedulesList(this.component.DataAccessor).Any(z => z.Id == x))
                        .ToDictionary(q => q.Id, q => q.Name),
                    id: 0,
                    left_id: x,
                    right_id: null,
                    network: schedule_networks[x].FirstOrDefault()));

            // Existing links come first, then the unlinked schedules.
            map_entities.AddRange(addition_entities);

            // The Ids of inactive scales are passed to the map form as a separate list.
            var inactive_scales = tariff_scales.Where(x => !x.IsActive).Select(x => x.Id).ToList();

            // The networks passed here include the "all" entry that was inserted at load time.
            var form = new MapEntitiesForm(
                networks: (List<Network>)this.channelsComboBox.DataSource,
                form_title: Resources.ScheduleTariffScalesMapForm_Title,
                left_title: Resources.ScheduleTariffScalesMapForm_LeftColunm,
                right_title: Resources.ScheduleTariffScalesMapForm_RightColunm,
                select_form_title: Resources.ScheduleTariffScalesMapForm_SelectFromTitle,
                map_entities: map_entities,
                obsolete_right_ids: inactive_scales,
                right_side_unique: false);

            // Nothing is written unless the map form returns OK.
            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // The rows as edited in the map dialog, including Id, LeftId, RightId and the
                // Changed flag.
                var result = form.MapEntities;

                // Rows with an Id and no scale are deleted. Rows without an Id but with a scale
                // are inserted. Rows with both that are flagged Changed are updated. Rows with
                // neither Id nor scale are skipped.
                var to_delete = result
                    .Where(x =>
                        x.Id > 0 && !x.RightId.HasValue)
                    .Select(x =>
                        new ScheduleTariffScale()
                        {
                            Id = x.Id,
                            ScheduleId = x.LeftId,
                            TariffScaleId = x.RightId ?? 0
                        }).ToList();

                // Rows with a stored Id whose scale was cleared; TariffScaleId is filled with 0
                // because RightId is null here.
                to_delete.ForEach(this.component.DataAccessor.DeleteScheduleTariffScale);

                var to_insert = result
                    .Where(x =>
                        x.Id <= 0 && x.RightId.HasValue)
                    .Select(x =>
                        new ScheduleTariffScale()
                        {
                            Id = 0,
                            ScheduleId = x.LeftId,
                            TariffScaleId = x.RightId.Value
                        }).ToList();
                // New rows that got a scale are stored with Id 0.
                to_insert.ForEach(x => this.component.DataAccessor.AddScheduleTariffScale(x));

                var to_update = result
                    .Where(x =>
                        (x.Id > 0 && x.RightId.HasValue && x.Changed))
                    .Select(x =>
                        new ScheduleTariffScale()
                        {
                            Id = x.Id,
                            ScheduleId = x.LeftId,
                            TariffScaleId = x.RightId.Value
                        }).ToList();
                // A stored row with a scale that is not flagged Changed gets no call at all.
                to_update.ForEach(x => this.component.DataAccessor.UpdateScheduleTariffScale(x));

                // The cached schedule names are refreshed before the grid reloads, so the mapping
                // column shows the new assignments.
                TariffScale.UpdateScheduleNames();

                // Reloads so the grid shows the new mapping text.
                this.UpdateTariffScalesGrid();
            }
        }

        /// <summary>
        /// Copy action. The copy is made by one data-accessor call using the name, network and
        /// dates from the dialog; the selected scale is only read.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Check permission
            if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_TARIF_GRID, false)) return;

            // A null selection ends the action before any dialog opens.
            var srcTariffScale = GetSelectedTariffScale();
            if (srcTariffScale == null) return;

            // Show Tariff Scale erection form
            var form = new TariffScaleCreateForm(srcTariffScale.Network, 
                                                 this.component,
                                                 srcTariffScale.Name,
                                                 srcTariffScale.BeginDate,
                                                 srcTariffScale.EndDate);
            // The create dialog is reused for copying and prefilled with the source scale's
            // network, name and dates.
            form.Text = Properties.Resources.Str_DialogTitleCopyTariffScale;
            
            // The copy's name is checked against the loaded list, just as when creating.
            form.OnScaleWithNameExists += this.OnScaleWithNameExists;

            // Cancelling returns here, so nothing is copied.
            if (form.ShowDialog() != DialogResult.OK)
                return;

            // Copy selected tariff scale
            this.component.DataAccessor.CopyTariffScaleFast(srcTariffScale, form.SelectedName, form.SelectedNetwork, form.SelectedBeginDate, form.SelectedEndDate);

            // The dialog's selected values have already been read, so it can be disposed here.
            form.Dispose();

            // Update grid with tariff scale
            this.UpdateTariffScalesGrid();

            // Shows the new copy under the current network filter.
            this.UpdateFilter();
        }

        /// <summary>
        /// Default payment type action for the selected scale. It stores the choice at once and
        /// updates the in-memory scale without reloading the grid.
        /// </summary>
        private void SelectDefaultPaymentTypeToolStripButton_Click(object sender, EventArgs e)
        {
            var ts = this.GetSelectedTariffScale();
            if (ts == null) return;

            // Sorting by name fixes the list positions that serve as keys below.
            var payment_types = this.component.DataAccessor.GetPaymentTypes()
                .OrderBy(x => x.Name).ToList<PaymentType>();
            // Keys are positions in the name-sorted list, not payment type Ids. For example, with
            // [A (Id 5), B (Id 1)], key 1 means Id 1.
            var source = payment_types.Select((x, i) => new KeyValuePair<int, string>(i, x.Name)).ToList<KeyValuePair<int, string>>();
            // Null means the selection dialog starts with nothing preselected.
            int? index = null;
            var dpt = payment_types.FirstOrDefault(x => x.Id == ts.DefaultPaymentTypeId);
            // When the scale's own default is not found, Id 1 is preselected. If that is missing
            // as well, nothing is preselected.
            if (dpt == null)
                dpt = payment_types.FirstOrDefault(x => x.Id == 1);
            // Turns the found payment type into its position in the sorted list, the same key the
            // dialog uses.
            if (dpt != null)
                index = payment_types.IndexOf(dpt);

            var form = new SelectStringItemForm(source, index, Properties.Resources.Str_SelectDefaultPaymentTypeTitle);

            // Cancel leaves both the stored value and the scale unchanged.
            if (form.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;

            // The selected position is mapped back to an Id through the same sorted list. With no
            // selection, Id 1 is stored.
            int dptid = form.SelectedItemId == null ? 1 : payment_types[form.SelectedItemId.Value].Id;
            // Stored first, then mirrored onto the scale so the open grid agrees with the store.
            this.component.DataAccessor.SetDefaultPaymentType(ts.Id, dptid);
            ts.DefaultPaymentTypeId = dptid;
        }

        /// <summary>
        /// Hide action. It works on the instance bound to the grid, so the new flag shows without
        /// fetching again.
        /// </summary>
        private void HideTariffScaleToolStripButton_Click(object sender, EventArgs e)
        {
            var ts = this.GetSelectedTariffScale();
            if (ts == null) return;

            // The Hidden flag toggles in place and is saved immediately. Refresh only repaints and
            // does not rebind.
            ts.Hidden = !ts.Hidden;
            // Saves the whole scale with the toggled flag.
            this.component.DataAccessor.UpdateTariffScale(ts);

            this.tariffScalesGrid.Refresh();
        }

        #endregion

        #region Hide, Don't Use

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the component container is disposed here; the base Dispose then releases the
            // form and its controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TariffScaleSelectForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newScaleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editScaleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.removeScaleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.defaultScaleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mappingScheduleStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SelectDefaultPaymentTypeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.HideTariffScaleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.cancelButton = new System.Windows.Forms.Button();
            this.channelsComboBox = new System.Windows.Forms.ComboBox();
            this.scheduleLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tariffScalesGrid = new System.Windows.Forms.DataGridView();
            this.tariffScaleIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxDiscountPercentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.exchangeRateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.beginDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.endDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tariffScaleTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scheduleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.defaultScaleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.inUseColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScheduleMapColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HiddenScale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tariffScaleContextMenu = new MediaPlanner.GridContextMenu();
            this.GetDefaultPaymentTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SetDefaultPaymentTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tariffScalesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newScaleToolStripButton,
            this.editScaleToolStripButton,
            this.toolStripButton1,
            this.removeScaleToolStripButton,
            this.defaultScaleToolStripButton,
            this.toolStripSeparator2,
            this.mappingScheduleStripButton,
            this.toolStripSeparator1,
            this.SelectDefaultPaymentTypeToolStripButton,
            this.HideTariffScaleToolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // newScaleToolStripButton
            // 
            this.newScaleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newScaleToolStripButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
            resources.ApplyResources(this.newScaleToolStripButton, "newScaleToolStripButton");
            this.newScaleToolStripButton.Name = "newScaleToolStripButton";
            this.newScaleToolStripButton.Click += new System.EventHandler(this.createButton_Click);
            // 
            // editScaleToolStripButton
            // 
            this.editScaleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editScaleToolStripButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.editScaleToolStripButton, "editScaleToolStripButton");
            this.editScaleToolStripButton.Name = "editScaleToolStripButton";
            this.editScaleToolStripButton.Click += new System.EventHandler(this.selectButton_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::MediaPlanner.Properties.Resources.copy_mp;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // removeScaleToolStripButton
            // 
            this.removeScaleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeScaleToolStripButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
            resources.ApplyResources(this.removeScaleToolStripButton, "removeScaleToolStripButton");
            this.removeScaleToolStripButton.Name = "removeScaleToolStripButton";
            this.removeScaleToolStripButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // defaultScaleToolStripButton
            // 
            this.defaultScaleToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.defaultScaleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.defaultScaleToolStripButton.Image = global::MediaPlanner.Properties.Resources.mediaplan_spots;
            this.defaultScaleToolStripButton.Name = "defaultScaleToolStripButton";
            resources.ApplyResources(this.defaultScaleToolStripButton, "defaultScaleToolStripButton");
            this.defaultScaleToolStripButton.Click += new System.EventHandler(this.defaultScaleToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // mappingScheduleStripButton
            // 
            this.mappingScheduleStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mappingScheduleStripButton.Image = global::MediaPlanner.Properties.Resources.mp_def_tariff;
            resources.ApplyResources(this.mappingScheduleStripButton, "mappingScheduleStripButton");
            this.mappingScheduleStripButton.Name = "mappingScheduleStripButton";
            this.mappingScheduleStripButton.Click += new System.EventHandler(this.mappingScheduleStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // SelectDefaultPaymentTypeToolStripButton
            // 
            this.SelectDefaultPaymentTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SelectDefaultPaymentTypeToolStripButton.Image = global::MediaPlanner.Properties.Resources._16x16tariff;
            this.SelectDefaultPaymentTypeToolStripButton.Name = "SelectDefaultPaymentTypeToolStripButton";
            resources.ApplyResources(this.SelectDefaultPaymentTypeToolStripButton, "SelectDefaultPaymentTypeToolStripButton");
            this.SelectDefaultPaymentTypeToolStripButton.Click += new System.EventHandler(this.SelectDefaultPaymentTypeToolStripButton_Click);
            // 
            // HideTariffScaleToolStripButton
            // 
            this.HideTariffScaleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.HideTariffScaleToolStripButton, "HideTariffScaleToolStripButton");
            this.HideTariffScaleToolStripButton.Name = "HideTariffScaleToolStripButton";
            this.HideTariffScaleToolStripButton.Click += new System.EventHandler(this.HideTariffScaleToolStripButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // channelsComboBox
            // 
            resources.ApplyResources(this.channelsComboBox, "channelsComboBox");
            this.channelsComboBox.DisplayMember = "Name";
            this.channelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.channelsComboBox.FormattingEnabled = true;
            this.channelsComboBox.Name = "channelsComboBox";
            this.channelsComboBox.ValueMember = "Id";
            this.channelsComboBox.SelectionChangeCommitted += new System.EventHandler(this.schedulesComboBox_SelectionChangeCommitted);
            // 
            // scheduleLabel
            // 
            resources.ApplyResources(this.scheduleLabel, "scheduleLabel");
            this.scheduleLabel.Name = "scheduleLabel";
            // 
            // tariffScalesGrid
            // 
            this.tariffScalesGrid.AllowUserToAddRows = false;
            this.tariffScalesGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.tariffScalesGrid, "tariffScalesGrid");
            this.tariffScalesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.tariffScalesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tariffScalesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tariffScaleIdColumn,
            this.nameColumn,
            this.maxDiscountPercentColumn,
            this.exchangeRateColumn,
            this.beginDateColumn,
            this.endDateColumn,
            this.tariffScaleTypeColumn,
            this.scheduleColumn,
            this.defaultScaleColumn,
            this.inUseColumn,
            this.ScheduleMapColumn,
            this.HiddenScale});
            this.tariffScalesGrid.ContextMenuStrip = this.tariffScaleContextMenu;
            this.tariffScalesGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.tariffScalesGrid.MultiSelect = false;
            this.tariffScalesGrid.Name = "tariffScalesGrid";
            this.tariffScalesGrid.ReadOnly = true;
            this.tariffScalesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tariffScalesGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tariffScalesGrid_CellDoubleClick);
            this.tariffScalesGrid.SelectionChanged += new System.EventHandler(this.tariffScalesGrid_SelectionChanged);
            // 
            // tariffScaleIdColumn
            // 
            this.tariffScaleIdColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.tariffScaleIdColumn, "tariffScaleIdColumn");
            this.tariffScaleIdColumn.Name = "tariffScaleIdColumn";
            this.tariffScaleIdColumn.ReadOnly = true;
            // 
            // nameColumn
            // 
            this.nameColumn.DataPropertyName = "Name";
            this.nameColumn.FillWeight = 24.34747F;
            resources.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            // 
            // maxDiscountPercentColumn
            // 
            this.maxDiscountPercentColumn.DataPropertyName = "MaxDiscountPercent";
            resources.ApplyResources(this.maxDiscountPercentColumn, "maxDiscountPercentColumn");
            this.maxDiscountPercentColumn.Name = "maxDiscountPercentColumn";
            this.maxDiscountPercentColumn.ReadOnly = true;
            // 
            // exchangeRateColumn
            // 
            this.exchangeRateColumn.DataPropertyName = "ExchangeRate";
            resources.ApplyResources(this.exchangeRateColumn, "exchangeRateColumn");
            this.exchangeRateColumn.Name = "exchangeRateColumn";
            this.exchangeRateColumn.ReadOnly = true;
            // 
            // beginDateColumn
            // 
            this.beginDateColumn.DataPropertyName = "BeginDate";
            this.beginDateColumn.FillWeight = 24.34747F;
            resources.ApplyResources(this.beginDateColumn, "beginDateColumn");
            this.beginDateColumn.Name = "beginDateColumn";
            this.beginDateColumn.ReadOnly = true;
            this.beginDateColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // endDateColumn
            // 
            this.endDateColumn.DataPropertyName = "EndDate";
            this.endDateColumn.FillWeight = 24.34747F;
            resources.ApplyResources(this.endDateColumn, "endDateColumn");
            this.endDateColumn.Name = "endDateColumn";
            this.endDateColumn.ReadOnly = true;
            // 
            // tariffScaleTypeColumn
            // 
            this.tariffScaleTypeColumn.DataPropertyName = "Type";
            resources.ApplyResources(this.tariffScaleTypeColumn, "tariffScaleTypeColumn");
            this.tariffScaleTypeColumn.Name = "tariffScaleTypeColumn";
            this.tariffScaleTypeColumn.ReadOnly = true;
            this.tariffScaleTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // scheduleColumn
            // 
            this.scheduleColumn.DataPropertyName = "Network";
            this.scheduleColumn.FillWeight = 24.34747F;
            resources.ApplyResources(this.scheduleColumn, "scheduleColumn");
            this.scheduleColumn.Name = "scheduleColumn";
            this.scheduleColumn.ReadOnly = true;
            this.scheduleColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // defaultScaleColumn
            // 
            this.defaultScaleColumn.DataPropertyName = "DefaultScaleUsed";
            this.defaultScaleColumn.FillWeight = 24.34747F;
            resources.ApplyResources(this.defaultScaleColumn, "defaultScaleColumn");
            this.defaultScaleColumn.Name = "defaultScaleColumn";
            this.defaultScaleColumn.ReadOnly = true;
            // 
            // inUseColumn
            // 
            this.inUseColumn.DataPropertyName = "InUseString";
            this.inUseColumn.FillWeight = 20.20155F;
            resources.ApplyResources(this.inUseColumn, "inUseColumn");
            this.inUseColumn.Name = "inUseColumn";
            this.inUseColumn.ReadOnly = true;
            // 
            // ScheduleMapColumn
            // 
            this.ScheduleMapColumn.DataPropertyName = "DefaultSchedule";
            this.ScheduleMapColumn.FillWeight = 28.50191F;
            resources.ApplyResources(this.ScheduleMapColumn, "ScheduleMapColumn");
            this.ScheduleMapColumn.Name = "ScheduleMapColumn";
            this.ScheduleMapColumn.ReadOnly = true;
            // 
            // HiddenScale
            // 
            this.HiddenScale.DataPropertyName = "HiddenScale";
            this.HiddenScale.FillWeight = 19.25885F;
            resources.ApplyResources(this.HiddenScale, "HiddenScale");
            this.HiddenScale.Name = "HiddenScale";
            this.HiddenScale.ReadOnly = true;
            this.HiddenScale.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tariffScaleContextMenu
            // 
            this.tariffScaleContextMenu.Name = "tariffScaleContextMenu";
            resources.ApplyResources(this.tariffScaleContextMenu, "tariffScaleContextMenu");
            this.tariffScaleContextMenu.ToolStrip = this.toolStrip1;
            // 
            // GetDefaultPaymentTypeToolStripMenuItem
            // 
            this.GetDefaultPaymentTypeToolStripMenuItem.Image = global::MediaPlanner.Properties.Resources._16x16tariff;
            this.GetDefaultPaymentTypeToolStripMenuItem.Name = "GetDefaultPaymentTypeToolStripMenuItem";
            resources.ApplyResources(this.GetDefaultPaymentTypeToolStripMenuItem, "GetDefaultPaymentTypeToolStripMenuItem");
            this.GetDefaultPaymentTypeToolStripMenuItem.Tag = "Get default payment type...";
            // 
            // SetDefaultPaymentTypeToolStripMenuItem
            // 
            this.SetDefaultPaymentTypeToolStripMenuItem.Image = global::MediaPlanner.Properties.Resources._16x16tariff;
            this.SetDefaultPaymentTypeToolStripMenuItem.Name = "SetDefaultPaymentTypeToolStripMenuItem";
            resources.ApplyResources(this.SetDefaultPaymentTypeToolStripMenuItem, "SetDefaultPaymentTypeToolStripMenuItem");
            this.SetDefaultPaymentTypeToolStripMenuItem.Tag = "Set default payment type...";
            // 
            // TariffScaleSelectForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.scheduleLabel);
            this.Controls.Add(this.channelsComboBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.tariffScalesGrid);
            this.Name = "TariffScaleSelectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.RateSheduleSelectForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tariffScalesGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

    }
}
