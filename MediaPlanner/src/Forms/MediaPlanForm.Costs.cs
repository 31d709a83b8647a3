/*
 * Works out and shows the media plan's cost figures, and lets the user edit, toggle and apply
 * discounts on the plan and on single spots. TarifficationBySchedules holds one Tariffication per
 * schedule, keyed by schedule Id, and sends each call to the entry for the plan's current
 * schedule. When that schedule is federal, it instead adds up or repeats the call over every
 * non-federal entry. Each discount change goes through the same sequence: change the data, drop
 * the cached pricing with DiscardGrid where the handler does so, refresh the affected grid, then
 * push UiEvents.UpdateCost so the totals are recomputed. The form's tariffication field is shared
 * by all of these handlers, so CreateTariffication has to run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Solrovan.Sys;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using NetHelpers;
using SourceGrid.Cells.Controllers;
using System.Text;
using System.Windows.Forms;
using storm.controls;
using storm.controls.planningGrid;
using Action = MediaPlanner.Utilities.Actions;
namespace MediaPlanner.Forms
{
    public partial class MediaPlanForm
    {
        /// <summary>
        /// Builds the per-schedule pricing wrapper from the component and the plan. Every cost,
        /// discount and menu method below reads the tariffication field, so this has to run first
        /// and again whenever the plan's schedule set changes.
        /// </summary>
        private void CreateTariffication()
        {
            tariffication = new TarifficationBySchedules(component, MediaPlan);
        }

        /// <summary>
        /// Pure cost of one grid block with no discounts applied. Under a federal schedule it is
        /// the sum of the block's pure cost in each non-federal schedule.
        /// </summary>
        public decimal GetBlockPureCost(GridBlock block)
        {
            return tariffication.GetBlockPureCost(block);
        }

        /// <summary>
        /// Total runtime of the plan's spots, passed to UpdateCost as a number of seconds. A
        /// federal schedule counts TotalSpotsCount and any other schedule counts SpotsCount. For
        /// example, phonograms of 30 s × 4 spots and 15 s × 2 spots give 120 + 30 = 150.
        /// </summary>
        private int GetTotalSpotsRuntime()
        {
            var phonograms = (BindingSet<Phonogram>) trailersSource.DataSource;
            if (mediaPlan.Schedule.IsFederalSchedule)
                return phonograms.Sum(x => x.TotalSpotsCount * x.Duration);
            return phonograms.Sum(x => x.SpotsCount * x.Duration);
        }

        /// <summary>
        /// Recomputes every cost box on the form from the tariffication. It also writes a log entry
        /// when the spot count or the undiscounted total has changed, and sets or clears the
        /// discount-limit warning.
        /// </summary>
        private void UpdateCost(UiEventMeta evtMeta)
        {
            // With no grid or no tariff scale, only the discounted-total box is cleared. The other
            // boxes keep their old values.
            if (mediaGridView == null || mediaPlan.TariffScale == null)
            {
                totalCostWithDiscoutsTextBox.Text = "";
                return;
            }
            // A scale that has no tariff values (see SetTariffScale) leaves every box unchanged,
            // with no warning.
            if (!TariffScaleValuesContains)
                return;
            // Dropping the cached grid pricing first makes the GetCost calls below recompute from
            // the current spots and discounts.
            tariffication.DiscardGrid();
            decimal totalCost = tariffication.GetCost(true, true);
            decimal bonusCost = tariffication.GetBonusCost();
            totalCostWithDiscoutsTextBox.Text = totalCost.ToString("N2");
            bonusReleasesCostTextBox.Text = bonusCost.ToString("N2");
            bonusReleasesCountTextBox.Text = tariffication.BonusCount.ToString();
            // VAT is added by multiplying by (1 + VatCoeff) and then rounding to the configured
            // precision and type. For example, a total of 1000.00 with VatCoeff 0.2 gives 1200.00
            // before rounding.
            decimal withVat = Tariffication.Round(totalCost * (1 + component.VatCoeff),
                                                  component.Settings.RoundPrecission,
                                                  component.Settings.PrecissionType);
            withVatValueTextBox.Text = withVat.ToString("N2");
            withOutVatValueTextBox.Text = totalCost.ToString("N2");
            // Passing false for both the bonus-discount and discount flags gives the plain tariff
            // total, which is compared below to find out whether the cost changed.
            var total_cost_wo_discounts = tariffication.GetCost(false, false).ToString("N2");
            var total_phs = tariffication.GetCount().ToString();
            // Each new value is compared with the text still shown from the last run. That is why
            // the log checks must come before the text boxes are overwritten at the lines below.
            if (total_phs != totalPhonogramsTextBox.Text)
                component.WriteLog(string.Format("@ Change spots count @ Mediaplan={0}({1}), SpotsCount={2}",
                                                 mediaPlan.Id, mediaPlan.Name, total_phs), Action.ChangeSpotsCount);
            if (totalCostWithoutDiscoutsTextBox.Text != total_cost_wo_discounts)
                component.WriteLog(string.Format("@ Change total cost without discounts @ Mediaplan={0}({1}), Cost={2}",
                                                 mediaPlan.Id, mediaPlan.Name, total_cost_wo_discounts), Action.ChangeCost);
            totalCostWithoutDiscoutsTextBox.Text = total_cost_wo_discounts;
            totalPhonogramsTextBox.Text = total_phs;
            totalRuntimeTextBox.Text = TimeSpan.FromSeconds(GetTotalSpotsRuntime()).ToString();
            component.CheckPermission(RIGHTS.ACC_MP_DISCOUNT_LIMIT_PERMISSION, true);
            List<UsedDiscount> usedDiscounts = tariffication.Discounts.ToList();
            // GetCmnDiscountRatio gives the combined multiplier of all used discounts, and one
            // minus it, times 100, is the total discount percent. For example, a ratio of 0.85
            // gives 15, which is then checked against the scale's MaxDiscountPercent.
            decimal totalRatioDiscount = (1 - Tariffication.GetCmnDiscountRatio(usedDiscounts, null, 0, 0)) * 100;
            if (totalRatioDiscount > mediaPlan.TariffScale.MaxDiscountPercent)
            {
                // The warning icon is placed on the tab control at a fixed offset. Setting an
                // empty message in the else branch removes it again.
                warningProvider.SetIconPadding(tabControl1, -105);
                warningProvider.SetIconAlignment(tabControl1, ErrorIconAlignment.TopLeft);
                warningProvider.SetError(tabControl1, String.Format(Resources.Str_TotalDiscountOverflowWarning,
                                                                    Math.Round(totalRatioDiscount), mediaPlan.TariffScale.MaxDiscountPercent));
            }
            else
                warningProvider.SetError(tabControl1, "");
        }

        /// <summary>
        /// Stores whether the scale has tariff values, a flag UpdateCost checks before any
        /// calculation. It then rebinds the discount grid to the current tariffication's discounts
        /// and updates the label, the OK button and the spot-discount menu.
        /// </summary>
        private void SetTariffScale(TariffScale tariffScale)
        {
            TariffScaleValuesContains = component.DataAccessor.ContainsTariffValues(tariffScale);
            discountsSource.DataSource = tariffication.Discounts;
            discountsGrid.Invalidate();
            mediaplanIdColumn.Visible = false;
            if (mediaPlan.TariffScale != null)
            {
                // The label shows the used-discounts caption followed by the scale's name in
                // parentheses when the plan has a scale, and the bare caption otherwise.
                tariffScaleToolStripLabel.Text = string.Format(Resources.Str_UsedDiscounts + " (" + Resources.Str_TariffScaleAbbr + ": {0})", mediaPlan.TariffScale.Name);
            }
            else
            {
                tariffScaleToolStripLabel.Text = Resources.Str_UsedDiscounts;
            }
            // The plan can only be confirmed once it has a tariff scale and the form is not in
            // view-only mode.
            okButton.Enabled = mediaPlan.TariffScale != null && !viewonlyFlag;
            UpdateDiscountContextMenu();
        }

        /// <summary>
        /// Changes the scale only if the dialog returns OK. The change is logged when the plan has
        /// no scale yet or the Id differs. After the change,
        /// cached pricing is dropped, cost is recalculated, and the grid is re-laid over the
        /// current period.
        /// </summary>
        private void TryChangeTariffScale()
        {
            var form = new ChangeTariffScale(component, mediaPlan);
            if (DialogResult.OK != form.ShowDialog())
                return;
            TariffScale scale = form.GetSelectedScale();
            // The log entry is written only when the plan had no scale before or the chosen scale
            // has a different Id. Picking the same scale again still runs the whole refresh below.
            if (mediaPlan.TariffScale == null || mediaPlan.TariffScale.Id != scale.Id)
                component.WriteLog(string.Format("@ Change tariff scale @ Mediaplan={0}({1}), TariffScale={2}({3})",
                                                 mediaPlan.Id, mediaPlan.Name, scale.Id, scale.Name), Action.ChangeTariffScale);
            TariffScale tariffScale = form.GetSelectedScale();
            mediaPlan.TariffScale = tariffScale;
            SetTariffScale(tariffScale);
            // The cache is dropped after the new scale is set, so the UpdateCost event pushed next
            // prices against the new scale.
            tariffication.DiscardGrid();
            uiEvents.PushEvent(UiEvents.UpdateCost);
            planningGrid.RefreshData();
            // The grid is set again to the dates in the period pickers so its blocks are rebuilt
            // under the new scale.
            var begin_date = beginPeriodPicker.Value.Date;
            var end_date = endPeriodPicker.Value.Date;
            mediaGridView.SetPeriod(begin_date, end_date, true);
            UpdateMediaPlanPeriod();
            UpdateDiscountContextMenu();
        }

        /// <summary>
        /// Returns the bound UsedDiscount of the first selected row, or null when no row is
        /// selected.
        /// </summary>
        private UsedDiscount GetSelectedDiscount()
        {
            if (discountsGrid.SelectedRows.Count == 0)
                return null;
            return (UsedDiscount)discountsGrid.SelectedRows[0].DataBoundItem;
        }

        /// <summary>
        /// Opens the editor for the selected discount with its value, its Min/Max bounds and its
        /// enabled flag. The permission check decides whether the value can be edited, and the
        /// enabled flag can only be changed for discounts that are not applied automatically.
        /// </summary>
        private void OnDiscountEditClick(object sender, EventArgs e)
        {
            UsedDiscount discount = GetSelectedDiscount();
            if (discount == null)
                return;
            bool isEditable = component.CheckPermission(RIGHTS.ACC_MP_DISCOUNT_LIMIT_PERMISSION, true);
            EditUsedDiscountForm form = new EditUsedDiscountForm(
                discount.Value,
                discount.Discount.MinValue, discount.Discount.MaxValue,
                discount.Enabled,
                isEditable,
                discount.Discount.ApplyMethod != DiscountApplyMethod.Auto);
            // A cancelled dialog leaves the discount as it was and pushes no update.
            if (form.ShowDialog() != DialogResult.OK)
                return;
            discount.Value = form.Value;
            discount.Enabled = form.DiscountEnabled;
            // After the change, the cached pricing is dropped, the Apply button is enabled and
            // costs are recalculated through the UpdateCost event.
            if (tariffication != null)
                tariffication.DiscardGrid();
            discountsGrid.Refresh();
            SetApplyButtonState(true);
            uiEvents.PushEvent(UiEvents.UpdateCost);
        }

        /// <summary>
        /// Flips the enabled flag of the selected discount. Auto-applied discounts cannot be
        /// toggled, so the handler returns without changing anything.
        /// </summary>
        private void enableDiscountToolStripButton_Click(object sender, EventArgs e)
        {
            UsedDiscount discount = GetSelectedDiscount();
            if (discount == null)
                return;
            if (discount.Discount.ApplyMethod == DiscountApplyMethod.Auto)
                return;
            discount.Enabled = !discount.Enabled;
            discountsGrid.Refresh();
            SetApplyButtonState(true);
            uiEvents.PushEvent(UiEvents.UpdateCost);
        }

        /// <summary>
        /// Keeps the toolbar in step with the selection. Both buttons are off with no selection,
        /// and for an Auto discount the toggle is shown checked but cannot be clicked.
        /// </summary>
        private void OnDiscountGridSelectionChanged(object sender, EventArgs e)
        {
            UsedDiscount discount = GetSelectedDiscount();
            if (discount == null)
            {
                enableDiscountToolStripButton.Enabled = false;
                editDiscountsToolStripButton.Enabled = false;
            }
            else
            {
                enableDiscountToolStripButton.Enabled = true;
                editDiscountsToolStripButton.Enabled = true;
                if (discount.Discount.ApplyMethod == DiscountApplyMethod.Auto)
                {
                    enableDiscountToolStripButton.Enabled = false;
                    enableDiscountToolStripButton.Checked = true;
                }
                else
                {
                    enableDiscountToolStripButton.Checked = discount.Enabled;
                }
            }
        }

        /// <summary>
        /// Rebuilds the spot-discount menu from the current tariffication. Only spot discounts that
        /// are not special get an entry, each with a Set and a Reset item, and the menu is hidden
        /// when there are none.
        /// </summary>
        private void UpdateDiscountContextMenu()
        {
            DiscountMenuItem.DropDownItems.Clear();
            foreach (var discount in tariffication.Discounts)
            {
                if (discount.Discount.Type.BaseDiscountType == BaseDiscountType.SpotDiscount && !discount.Discount.Type.IsSpecialDiscount())
                {
                    var menu_item = new ToolStripMenuItem(discount.Name);
                    menu_item.DropDownItems.Add(
                        CreateAdditionEditSubmenu(discount, Resources.Str_SetDiscount, true));
                    menu_item.DropDownItems.Add(
                        CreateAdditionEditSubmenu(discount, Resources.Str_ResetDiscount, false));
                    DiscountMenuItem.DropDownItems.Add(menu_item);
                }
            }
            DiscountMenuItem.Visible = DiscountMenuItem.DropDownItems.Count > 0;
        }

        /// <summary>
        /// The discount is stored in the item's Tag and read back in the click handler. The state
        /// flag is captured by the closure: true adds the discount to the spots and false removes
        /// it.
        /// </summary>
        private ToolStripMenuItem CreateAdditionEditSubmenu(UsedDiscount discount, string menu_name, bool state)
        {
            var sub_menu = new ToolStripMenuItem(menu_name);
            sub_menu.Tag = discount;
            sub_menu.Click += delegate(object sender, EventArgs e)
                                  {
                                      var item = (ToolStripMenuItem)sender;
                                      ApplyDiscountToSelectedSpots((UsedDiscount)item.Tag, state);
                                  };
            return sub_menu;

        }

        /// <summary>
        /// Applies or removes a discount on spots for the schedule selected in the combo box only.
        /// A selection of more than one cell goes through the multiple-spot dialog, which calls
        /// back once per spot.
        /// </summary>
        private void ApplyDiscountToSelectedSpots(UsedDiscount discount, bool state)
        {
            var schedule = (Schedule)schedulesComboBox.SelectedItem;
            var schedules = new List<Schedule>(new[] { schedule });
            var selection = planningGrid.Selection != null ? new List<CellLocation>(planningGrid.Selection.Cells) : new List<CellLocation>();
            if (selection.Count > 1)
            {
                var ms = new MultiplySpotOperations(new OperationType(Resources.Str_DiscountMultOperation), mediaGridView, GetSelectedSpotsReferences());
                ms.OnApplyCommandToSpot += delegate(ReferenceSet<Phonogram>.ReferenceItem spot)
                                         {
                                             ApplyDiscountToSelectedSpots(new List<ReferenceSet<Phonogram>.ReferenceItem>(new[] { spot }), schedules, discount, state);
                                         };
                ms.ShowDialog();
            }
            else
            {
                // With one cell, only spots of the version shown in showVersions that belong to
                // this plan are affected. A block that is empty or has no such spots ends the call
                // without refreshing anything.
                int version = showVersions.SelectedIndex;
                var location = planningGrid.GetRealLocation(planningGrid.ActiveCell);
                GridBlock block = mediaGridView.GetBlock(location.Column, location.Row);
                if (block == null)
                    return;
                List<ReferenceSet<Phonogram>.ReferenceItem> spots = block.Phonograms.Where(x => x.Version == version && x.Value.MediaPlan == MediaPlan).ToList();
                if (spots.Count == 0)
                    return;
                // When the block holds several matching spots, a context menu lets the user choose
                // one. Each menu choice applies the change, marks the block modified and requests
                // a cost update itself, because the lines at the end of this method run as soon as
                // the menu is shown, before any choice is made.
                if (spots.Count > 1)
                {
                    planningGrid.SpotsContextMenu.Items.Clear();

                    foreach (var spot in spots)
                    {
                        var menuitem = new ToolStripMenuItem(spot.Value.PlanIdentifier);
                        menuitem.Tag = spot;
                        menuitem.Click +=
                            delegate(object sender, EventArgs e)
                                {
                                    var item = (ToolStripMenuItem)sender;
                                    ApplyDiscountToSelectedSpots(new List<ReferenceSet<Phonogram>.ReferenceItem>(new[]{(ReferenceSet<Phonogram>.ReferenceItem)item.Tag}), schedules, discount, state);
                                    mediaGridView.SetBlockModify(location.Row, location.Column);
                                    spotDiscountsGrid.Invalidate();
                                    uiEvents.PushEvent(UiEvents.UpdateCost);
                                };

                        planningGrid.SpotsContextMenu.Items.Add(menuitem);
                    }
                    planningGrid.ShowSpotContextMenu();
                }
                else
                {
                    ApplyDiscountToSelectedSpots(spots, schedules, discount, state);
                    mediaGridView.SetBlockModify(location.Row, location.Column);
                }
            }
            spotDiscountsGrid.Invalidate();
            uiEvents.PushEvent(UiEvents.UpdateCost);
        }

        /// <summary>
        /// Adds or removes the discount's type Id, not the UsedDiscount Id, in each spot's
        /// per-schedule discount list. Federal schedules are skipped, and adding checks
        /// DiscountExists first so an Id is never listed twice for a schedule.
        /// </summary>
        private void ApplyDiscountToSelectedSpots(List<ReferenceSet<Phonogram>.ReferenceItem> spots, List<Schedule> schedules, UsedDiscount discount, bool state)
        {
            var d_id = discount.Discount.Type.Id;
            foreach (var spot in spots)
            {
                foreach (var schedule in schedules)
                    if (!schedule.IsFederalSchedule)
                    {
                        if (state)
                        {
                            if (!spot[schedule.Id].DiscountExists(d_id))
                                spot[schedule.Id].DiscountsIdentifiers.Add(d_id);
                        }
                        else
                        {
                            spot[schedule.Id].DiscountsIdentifiers.Remove(d_id);
                        }
                    }
            }
        }

        /// <summary>
        /// Toggles one spot-discount row: it applies the discount when IsUsed is false and removes
        /// it when it is true. The handler returns without a change if no row is selected, the
        /// index is beyond the bound list, or the active cell has no block.
        /// </summary>
        private void OnSetSelectedDiscountForSpot(object sender, EventArgs e)
        {
            var index = spotDiscountsGrid.GetFirstSelectedRowIndex();
            if (index == -1)
                return;
            var spotDiscounts = (List<SpotDiscountView>)spotDiscountsSource.DataSource;
            if (spotDiscounts.Count <= index)
                return;
            
            var location = planningGrid.GetRealLocation(planningGrid.ActiveCell);
            GridBlock block = mediaGridView.GetBlock(location.Column, location.Row);
            if (block == null)
                return;
            var spot_discount_view = spotDiscounts[index];
            var spots = new List<ReferenceSet<Phonogram>.ReferenceItem>(new[] { spot_discount_view.Spot});
            var schedules = new List<Schedule>(new[] { spot_discount_view.Schedule });

            ApplyDiscountToSelectedSpots(spots, schedules, spot_discount_view.Discount, !spot_discount_view.IsUsed);
            mediaGridView.SetBlockModify(location.Row, location.Column);
            spotDiscountsGrid.Invalidate();
            uiEvents.PushEvent(UiEvents.UpdateCost);
        }

        /// <summary>
        /// Pricing split by schedule. A local plan gets one Tariffication for its own schedule, and
        /// any other plan type gets one for each entry in ScheduleItems. Each public member either
        /// uses the entry for the plan's current schedule or, when that schedule is federal, adds
        /// up or repeats over the non-federal entries.
        /// </summary>
        private class TarifficationBySchedules
        {
            private readonly MediaPlan _mediaPlan;
            private readonly Dictionary<int, Tariffication> _tarifficationBySchedulesDict = new Dictionary<int, Tariffication>();
 
            public TarifficationBySchedules(MediaPlannerControl control, MediaPlan media_plan)
            {
                _mediaPlan = media_plan;
                var schedules = new List<Schedule>();
                if (media_plan.PlanType == MediaPlanType.Local)
                {
                    schedules.Add(media_plan.Schedule);
                }
                else
                {
                    schedules.AddRange(media_plan.ScheduleItems);
                }
                foreach (var schedule in schedules)
                {
                    _tarifficationBySchedulesDict[schedule.Id] = new Tariffication(control)
                                                                     {
                                                                         Schedule = schedule,
                                                                         MediaPlan = media_plan
                                                                     };
                }
            }
            /// <summary>
            /// Entry for the plan's current schedule. The dictionary indexer throws
            /// KeyNotFoundException if that schedule's Id was not among those added in the
            /// constructor.
            /// </summary>
            private Tariffication Tariffication { get { return _tarifficationBySchedulesDict[_mediaPlan.Schedule.Id]; } }

            public IEnumerable<UsedDiscount> Discounts { get { return Tariffication.Discounts; } }

            /// <summary>
            /// Federal view: the sum of the non-federal schedules' costs with the same flags. For
            /// example, regional costs of 500 and 700 give 1200. Any other schedule returns its own
            /// cost.
            /// </summary>
            public decimal GetCost(bool include_bonus_discount, bool with_discounts)
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    decimal cost = 0;
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            cost += t.GetCost(include_bonus_discount, with_discounts);
                    }
                    return cost;
                }
                return Tariffication.GetCost(include_bonus_discount, with_discounts);
            }

            /// <summary>
            /// Same aggregation as GetCost, with false passed as the second argument to each
            /// Tariffication.GetBlockPureCost.
            /// </summary>
            public decimal GetBlockPureCost(GridBlock block)
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    decimal cost = 0;
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            cost += t.GetBlockPureCost(block, false);
                    }
                    return cost;
                }
                return Tariffication.GetBlockPureCost(block, false);
            }
            /// <summary>
            /// Bonus cost, added up over the non-federal schedules under a federal view, or taken
            /// from the current schedule otherwise.
            /// </summary>
            public decimal GetBonusCost()
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    decimal cost = 0;
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            cost += t.GetBonusCost();
                    }
                    return cost;
                }
                return Tariffication.GetBonusCost();
            }

            /// <summary>
            /// Spot count, added up over the non-federal schedules under a federal view. UpdateCost
            /// compares this value with the shown count to decide whether to log a change.
            /// </summary>
            public int GetCount()
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    int count = 0;
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            count += t.GetCount();
                    }
                    return count;
                }
                return Tariffication.GetCount();
            }

            /// <summary>
            /// Drops cached pricing for the schedules whose values the other members would read.
            /// That means every non-federal entry under a federal view, or only the current entry
            /// otherwise.
            /// </summary>
            public void DiscardGrid()
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            t.DiscardGrid();
                    }
                }
                else
                    Tariffication.DiscardGrid();
            }

            /// <summary>
            /// Same scope as DiscardGrid, but only the cached values for the given date are
            /// dropped.
            /// </summary>
            public void DiscardDay(DateTime date_time)
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            t.DiscardDay(date_time);
                    }
                }
                else
                    Tariffication.DiscardDay(date_time);
            }

            /// <summary>
            /// Unlike the other members, this sets the grid view on every entry, federal ones
            /// included.
            /// </summary>
            public void SetMediaGrid(IGridView grid_view)
            {
                foreach (var t in _tarifficationBySchedulesDict.Values)
                {
                    t.MediaGridView = grid_view;
                }
            }

            /// <summary>
            /// Bonus release count, added up over the non-federal entries under a federal view,
            /// otherwise taken from the current entry.
            /// </summary>
            public int BonusCount
            {
                get
                {
                    int count = 0;
                    if (_mediaPlan.Schedule.IsFederalSchedule)
                    {
                        foreach (var t in _tarifficationBySchedulesDict.Values)
                        {
                            if (!t.Schedule.IsFederalSchedule)
                                count += t.BonusCount;
                        }
                        return count;
                    }
                    return Tariffication.BonusCount;
                }
            }
            /// <summary>
            /// Sets the released-only counting mode on the same entries that the cost members read.
            /// </summary>
            public void SetCountReleasedOnly(bool state)
            {
                if (_mediaPlan.Schedule.IsFederalSchedule)
                {
                    foreach (var t in _tarifficationBySchedulesDict.Values)
                    {
                        if (!t.Schedule.IsFederalSchedule)
                            t.CountReleasedOnly = state;
                    }
                }
                else
                    Tariffication.CountReleasedOnly = state;
            }

            /// <summary>
            /// Writes every discount of every non-federal schedule to the log, then stores it. A
            /// new discount is inserted only if it is enabled or required, and the returned Id is
            /// stored on it. An existing discount is always updated.
            /// </summary>
            public void Save(MediaPlannerControl component)
            {
                foreach (var pair_item in _tarifficationBySchedulesDict)
                {
                    var schedule = pair_item.Value.Schedule;
                    if (schedule.IsFederalSchedule)
                        continue;
                    foreach (var discount in pair_item.Value.Discounts)
                    {
                        var sb = new StringBuilder();
                        sb.AppendFormat("@ Change discount @ Mediaplan={0}({1}), ", _mediaPlan.Id, _mediaPlan.Name);
                        sb.AppendFormat("@ Schedule={0}({1}), ", schedule.Id, schedule.Name);
                        sb.AppendFormat("Discount={0}({1}), Value={2}, Enable={3}", discount.Id, discount.Name, discount.Value, discount.Enabled);
                        component.WriteLog(sb.ToString(), Action.ChangeDiscount);

                        // A discount counts as required only when both Discount and its Type are
                        // present and the base discount Id matches CovenanteeDiscount. A missing
                        // Discount or Type makes it non-required.
                        var is_required_discount = discount.Discount != null && discount.Discount.Type != null && discount.Discount.Type.BaseDiscountID == (int)ObjectModel.BaseDiscounts.CovenanteeDiscount;
                        if (discount.IsNew())
                        {
                            if (discount.Enabled || is_required_discount)
                                discount.Id = component.DataAccessor.AddUsedDiscount(discount);
                        }
                        else
                            if (!discount.IsNew())
                                component.DataAccessor.UpdateUsedDiscount(discount);
                    }
                }
            }
        }

        /// <summary>
        /// Row model for the spot-discount grid, linking one spot, one schedule and one used
        /// discount. Its properties are read-only views over those three objects.
        /// </summary>
        private class SpotDiscountView
        {
            private readonly Schedule _schedule;
            private readonly ReferenceSet<Phonogram>.ReferenceItem _spot;
            private readonly UsedDiscount _usedDiscount;

            public SpotDiscountView(Schedule schedule, ReferenceSet<Phonogram>.ReferenceItem ph_ref, UsedDiscount used_discount)
            {
                _schedule = schedule;
                _spot = ph_ref;
                _usedDiscount = used_discount;
            }

            public String SpotName
            {
                get { return _spot.Value.Text; }
            }

            public String DiscountName
            {
                get { return _usedDiscount.Name; }
            }

            public String DiscountType
            {
                get { return _usedDiscount.DiscountType; }
            }

            public Double Value
            {
                get { return _usedDiscount.Value; }
            }

            /// <summary>
            /// Shows IsUsed as the localized Yes or No text.
            /// </summary>
            public String IsUsedText
            {
                get { return IsUsed ? Resources.Str_Yes : Resources.Str_No; }
            }

            /// <summary>
            /// True when the spot's discount list for this schedule holds the discount's type Id.
            /// This is the same Id that ApplyDiscountToSelectedSpots adds or removes.
            /// </summary>
            public Boolean IsUsed
            {
                get { return _spot[_schedule.Id].DiscountsIdentifiers.Contains(_usedDiscount.Discount.Type.Id); }
            }

            public ReferenceSet<Phonogram>.ReferenceItem Spot
            {
                get
                {
                    return _spot;
                }
            }

            public Schedule Schedule
            {
                get
                {
                    return _schedule;
                }
            }

            public UsedDiscount Discount
            {
                get
                {
                    return _usedDiscount;
                }
            }
        }
    }

    public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
    {
        #region MouseActionBinding

        /// <summary>
        /// Yields one MouseActionBinding per button.
        /// </summary>
        private IEnumerable<MouseActionBinding> EnumerateMouseBindings(MouseAction action,
            IEnumerable<MouseButtonInfo> buttons)
        {
            // Deferred iterator: the bindings are created only as the result is enumerated, and
            // each enumeration creates new instances in the order of the buttons.
            foreach (var btn in buttons)
            {
                yield return new MouseActionBinding(action, btn);
            }
        }

        #endregion
    }
}
