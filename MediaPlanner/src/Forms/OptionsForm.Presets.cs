/*
 * Provides the handlers behind the options dialog's editing pages: region presets per network
 * shown as a tree, report templates in a grid, payment types, spot show types, the report folder,
 * the VAT switch and phonogram attribute lists. Most editing handlers first check the current
 * selection, then change an in-memory list (PresetsList, reportTemplates, the payment-type binding
 * source, SpotShowTypesList), then rebuild the view from that list through FillPresets,
 * FillTemplates or UpdateSpotTypesList. Payment types are edited as copies and written to the data
 * accessor by SavePaymentWays, which adds, updates and deletes by name. Removing a report template
 * here marks it with DELETED_TEMPLATE rather than taking it out of reportTemplates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using Utils;
using System.IO;
using System.Xml.Linq;
using Solrovan;
using storm.controls;

namespace MediaPlanner.Forms
{
    public partial class OptionsForm : Form
    {
        /// <summary>
        /// Rebuilds the preset tree for one network: the root node gets one child per RegionItem of
        /// that network, and each region gets one child per schedule. AvailableSchedules is
        /// refilled with the network's schedules that no region of that network uses. Region and
        /// schedule nodes carry their object in Tag, while the root's Tag is not set here;
        /// OnNodeMouseClick and the click handlers use Tag to tell the node kinds apart. A null
        /// network only shows a warning and leaves the tree unchanged.
        /// </summary>
        private void FillPresets(Network net)
        {
            if (net == null)
            {
                MessageBox.Show(Resources.Str_NetworkNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only the root is created on demand; an existing root is reused and only its children
            // are rebuilt below.
            if (RegionsTreeView.Nodes.Count == 0)
                RegionsTreeView.Nodes.Add(Resources.Str_FederalSpot);

            TreeNode fedSpotNode = RegionsTreeView.Nodes[0];
            if (fedSpotNode == null)
                return;

            fedSpotNode.ContextMenuStrip = PresetEditContextMenu;

            // Returning here keeps the old children and the old checklist, because both are
            // cleared only after this check.
            if (PresetsList == null)
                return;

            fedSpotNode.Nodes.Clear();
            AvailableSchedules.Items.Clear();
            // Copies the network's schedules into a new list, so the RemoveAll calls below shrink
            // only this copy.
            List<Schedule> schedules = new List<Schedule>(component.DataAccessor.GetSchedulesByNetwork(net));

            foreach (RegionItem item in PresetsList)
            {
                // Presets of other networks stay in PresetsList but are not shown.
                if (item.NetworkId != net.Id)
                    continue;
                TreeNode region = fedSpotNode.Nodes.Add(item.Name);
                region.Tag = item;
                region.ContextMenuStrip = PresetEditContextMenu;

                if (item.ScheduleItems != null)
                    foreach (Schedule scheduleItem in item.ScheduleItems)
                    {
                        TreeNode schedule = region.Nodes.Add(scheduleItem.Name);
                        schedule.Tag = scheduleItem;
                        schedule.ContextMenuStrip = PresetEditContextMenu;
                        // Used schedules are matched by exact, case-sensitive name. Example: with
                        // network schedules A, B and C and one region holding B, only A and C end
                        // up in the checklist.
                        schedules.RemoveAll(item1 => item1.Name.Equals(scheduleItem.Name));
                    }
            }
            foreach (Schedule item in schedules)
            {
                // Entries are added by name and unchecked; InsertScheduleBtn_Click later looks
                // these names up again.
                AvailableSchedules.Items.Add(item.Name, false);
            }
            fedSpotNode.ExpandAll();
        }

        /// <summary>
        /// Case-insensitive lookup of a region name within one network: "North" and "north" collide
        /// under the same network id but not under different ids. A null PresetsList counts as no
        /// match.
        /// </summary>
        private bool PresetElementContains(int netId, string elementName)
        {
            if (PresetsList == null)
                return false;
            string elem = elementName.ToLower();
            return PresetsList.Exists(item => item.Name.ToLower() == elem && item.NetworkId == netId);
        }

        private void AddRegionMenuItem_Click(object sender, EventArgs e)
        {
            object selection = NetworksList.SelectedItem;
            if (selection == null)
            {
                MessageBox.Show(Resources.Str_NetworkNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Network net = (Network)selection;

            EditStringItemForm form = new EditStringItemForm();
            if (DialogResult.OK != form.ShowDialog())
                return;

            if (PresetElementContains(net.Id, form.StringName))
            {
                MessageBox.Show(Resources.Str_ElemWithNameExists, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The list is created on demand so the first region can be added. With the list now
            // present, FillPresets does not return early at its PresetsList check.
            if (PresetsList == null)
                PresetsList = new List<RegionItem>();

            PresetsList.Add(new RegionItem(net.Id, form.StringName));
            FillPresets(net);
        }

        private void RemoveRegionMenuItem_Click(object sender, EventArgs e)
        {
            object selection = NetworksList.SelectedItem;
            if (selection == null)
            {
                MessageBox.Show(Resources.Str_NetworkNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Network net = (Network)selection;

            TreeNode selectedNode = RegionsTreeView.SelectedNode;
            if (selectedNode == null)
                return;

            // Schedule nodes stop here. The root node has a null Tag and passes this check, but
            // the cast below then yields null and the method returns.
            if (selectedNode.Tag != null && !(selectedNode.Tag is RegionItem))
                return;

            RegionItem currentItem = (RegionItem)selectedNode.Tag;

            if (currentItem == null)
                return;

            // Removing a region also drops its schedules from the preset, because they live in its
            // ScheduleItems. The FillPresets call below then lists them as available again.
            if (!PresetsList.Remove(currentItem)) {
                MessageBox.Show(Resources.Str_ElemNotRemoved, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FillPresets(net);
        }

        /// <summary>
        /// Enables the context-menu items and buttons that fit the clicked node's kind. Menu item 0
        /// is enabled only for a node with no Tag, item 1 only for a region node, and a schedule
        /// node has both disabled.
        /// </summary>
        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode clickedNode = e.Node;
            RemoveScheduleBtn.Enabled = false;
            InsertScheduleBtn.Enabled = false;

            // The root returns before selection is set, so both buttons stay disabled.
            if (clickedNode.Tag == null)
            {
                PresetEditContextMenu.Items[0].Enabled = true;
                PresetEditContextMenu.Items[1].Enabled = false;
                return;
            }

            if (clickedNode.Tag is RegionItem)
            {
                PresetEditContextMenu.Items[0].Enabled = false;
                PresetEditContextMenu.Items[1].Enabled = true;
            }
            if (clickedNode.Tag is Schedule)
            {
                PresetEditContextMenu.Items[0].Enabled = false;
                PresetEditContextMenu.Items[1].Enabled = false;
            }

            // The clicked node is selected explicitly, so the handlers that read SelectedNode act
            // on it.
            RegionsTreeView.SelectedNode = clickedNode;
            InsertScheduleBtn.Enabled = (AvailableSchedules.CheckedItems.Count > 0);
            // The remove button is enabled for every tagged node except a region, so in practice
            // for schedule nodes.
            RemoveScheduleBtn.Enabled = !(clickedNode.Tag is RegionItem);
        }

        /// <summary>
        /// Keeps the insert button in step with whether any schedule is checked.
        /// </summary>
        private void OnAvailableSchedulesChecked(object sender, EventArgs e)
        {
            InsertScheduleBtn.Enabled = (AvailableSchedules.CheckedItems.Count > 0);
        }

        /// <summary>
        /// Appends every checked schedule to the selected region. Each checked name is looked up in
        /// a fresh schedule list for the network, and names with no match are skipped. FillPresets
        /// then drops the added schedules from the checklist, so they cannot be checked again for
        /// any region of this network.
        /// </summary>
        private void InsertScheduleBtn_Click(object sender, EventArgs e)
        {
            object selection = NetworksList.SelectedItem;
            if (selection == null)
            {
                MessageBox.Show(Resources.Str_NetworkNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Network net = (Network)selection;

            TreeNode selectedNode = RegionsTreeView.SelectedNode;
            if (selectedNode == null)
                return;

            // Only region nodes accept schedules; with the root or a schedule selected, nothing
            // happens.
            if (!(selectedNode.Tag is RegionItem))
                return;

            RegionItem currentItem = (RegionItem)selectedNode.Tag;
            if (currentItem == null)
                return;

            if (currentItem.ScheduleItems == null)
                currentItem.ScheduleItems = new List<Schedule>();

            List<Schedule> listOfSchedules = component.DataAccessor.GetSchedulesByNetwork(net);

            foreach (object schedule1 in AvailableSchedules.CheckedItems)
            {
                string schedName = Convert.ToString(schedule1);
                // Find returns the first schedule whose name matches exactly, so if two schedules
                // share a name, the first one is used.
                Schedule selectedSchedule = listOfSchedules.Find(
                    sched => sched.Name == schedName
                    );

                if (selectedSchedule == null)
                    continue;
                currentItem.ScheduleItems.Add(selectedSchedule);
            }
            FillPresets(net);
        }

        /// <summary>
        /// Removes the selected schedule from the region of its parent node. The Tag instance is
        /// the object FillPresets took from that region's ScheduleItems, so it is the instance
        /// passed to Remove.
        /// </summary>
        private void RemoveScheduleBtn_Click(object sender, EventArgs e)
        {
            object selection = NetworksList.SelectedItem;
            if (selection == null)
            {
                MessageBox.Show(Resources.Str_NetworkNotSelected, Resources.Str_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Network net = (Network)selection;

            TreeNode selectedNode = RegionsTreeView.SelectedNode;
            if (selectedNode == null)
                return;

            if (!(selectedNode.Tag is Schedule))
                return;

            Schedule selectedSchedule = (Schedule)selectedNode.Tag;
            if (selectedSchedule == null)
                return;

            TreeNode parentNode = selectedNode.Parent;
            if (parentNode == null)
                return;

            if (!(parentNode.Tag is RegionItem))
                return;

            RegionItem currentItem = (RegionItem)parentNode.Tag;
            if (currentItem == null)
                return;

            if (currentItem.ScheduleItems != null)
                currentItem.ScheduleItems.Remove(selectedSchedule);
            FillPresets(net);
        }

        /// <summary>
        /// Creates a custom report template whose name comes from ReportEditor. A name already
        /// returned by AvailableReports.GetReports() is rejected, by exact match. The new template
        /// is marked NEW_TEMPLATE, receives every application from Applications.GetApplications()
        /// and is added to reportTemplates.
        /// </summary>
        private void AddNewReport_Click(object sender, EventArgs e)
        {
            ReportEditor editor = new ReportEditor(reportTemplates);
            if (editor.ShowDialog() != DialogResult.OK)
                return;

            var templates = AvailableReports.GetReports();
            bool isAlreadyExist = templates.Exists(template => template.Name == editor.ReportName);
            if (isAlreadyExist)
            {
                MessageBox.Show(
                    Resources.Str_ReportWithNameExists,
                    Resources.Str_Warning,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                return;
            }

            ReportTemplate rt = new ReportTemplate(editor.ReportName, ReportTypes.CustomReport);
            rt.TemplateStatus = ReportTemplate.ReportTemplateStatus.NEW_TEMPLATE;
            
            var reportApps = Applications.GetApplications();
            foreach(var app in reportApps)
            {
                rt.ReportApplications.Add(app);
            }
            reportTemplates.Add(rt);
            // The grid is bound to a filtered copy, so templates marked deleted are hidden but
            // stay in reportTemplates with their status.
            reportTemplatesGrid.DataSource = new BindingList<ReportTemplate>(reportTemplates.Where(t => t.TemplateStatus != ReportTemplate.ReportTemplateStatus.DELETED_TEMPLATE).ToList());
            xsltTemplateTextBox.Clear();
            FillTemplates();
        }

        /// <summary>
        /// Renames a custom report chosen from the current grid row. The first template whose name
        /// matches is handled, after which the loop ends through return or break. Cancelling, or
        /// keeping the same name, changes nothing.
        /// </summary>
        private void EditReportButton_Click(object sender, EventArgs e)
        {
            // The report name is read from the cell of the name column.
            string reportName = (string)reportTemplatesGrid.CurrentRow.Cells[reportTemplateNameColumn.Name].Value;
            foreach (ReportTemplate template in reportTemplates)
            {
                if (template.Name != reportName) continue;

                if(template.ReportType != ReportTypes.CustomReport)
                {
                    MessageBox.Show(
                    Resources.Str_CantRenameReport,
                    Resources.Str_Warning,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                    return;
                }

                ReportEditor editor = new ReportEditor(reportName, reportTemplates);
                if (editor.ShowDialog() != DialogResult.OK)
                    return;

                if (editor.ReportName == reportName)
                    return;

                template.Name = editor.ReportName;
                reportTemplatesGrid.CurrentRow.Cells[reportTemplateNameColumn.Name].Value = editor.ReportName;
                // A template still marked NEW_TEMPLATE keeps that status after a rename; any other
                // template becomes EDIT_TEMPLATE_NAME.
                if (template.TemplateStatus != ReportTemplate.ReportTemplateStatus.NEW_TEMPLATE)
                    template.TemplateStatus = ReportTemplate.ReportTemplateStatus.EDIT_TEMPLATE_NAME;
                // The cell is written and invalidated directly, so the grid shows the new name
                // without rebinding.
                reportTemplatesGrid.InvalidateCell(reportTemplatesGrid.CurrentRow.Cells[reportTemplateNameColumn.Name]);
                break;
            }
        }

        /// <summary>
        /// Marks the templates named in the current row with DELETED_TEMPLATE, as long as each one
        /// is a custom report; a non-custom match shows a warning and returns. Every other template
        /// that is not already deleted goes into a new BindingList. That list becomes the grid
        /// source, so deleted templates leave the grid but stay in reportTemplates.
        /// </summary>
        private void RemoveReport_Click(object sender, EventArgs e)
        {
            string reportName = (string)reportTemplatesGrid.CurrentRow.Cells[reportTemplateNameColumn.Name].Value;
            BindingList<ReportTemplate> listOfUsedReports = new BindingList<ReportTemplate>();
            foreach (ReportTemplate template in reportTemplates)
            {
                if (template.Name == reportName)
                {
                    if(template.ReportType != ReportTypes.CustomReport)
                    {
                        MessageBox.Show(
                        Resources.Str_CantDeleteReport,
                        Resources.Str_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );
                        return;
                    }

                    template.TemplateStatus = ReportTemplate.ReportTemplateStatus.DELETED_TEMPLATE;
                }
                else if (template.TemplateStatus != ReportTemplate.ReportTemplateStatus.DELETED_TEMPLATE)
                    listOfUsedReports.Add(template);
            }
            reportTemplatesGrid.DataSource = listOfUsedReports;
            xsltTemplateTextBox.Clear();
            FillTemplates();
        }
        /// <summary>
        /// Binds the payment-type grid to the list read from the data accessor. ColorColumnName
        /// names ColorTypeColumn as the color column for PaymentTypeColumn.
        /// </summary>
        private void LoadPaymentWaysList()
        {
            PaymentTypeColumn.ColorColumnName = "ColorTypeColumn";
            PaymentTypesBindingSource.DataSource = component.DataAccessor.GetPaymentTypes();
        }

        /// <summary>
        /// Syncs the edited payment types into storage by exact name. Example: stored {Cash, Card}
        /// and edited {Card, Barter} give AddPaymentType(Barter), UpdatePaymentType(Card) and
        /// DeletePaymentType(Cash).
        /// </summary>
        private void SavePaymentWays()
        {
            List<PaymentType> rcvSpotTypesList = component.DataAccessor.GetPaymentTypes();
            // The data source is always assigned a List<PaymentType> in this file, either the
            // accessor's list or a CpyPaymentTypes result, which is what makes this cast valid.
            List<PaymentType> cpListSpotTypes = (List<PaymentType>)PaymentTypesBindingSource.DataSource;

            foreach (PaymentType spType in cpListSpotTypes)
            {
                if (!rcvSpotTypesList.Exists(paymentType => paymentType.Name == spType.Name))
                    component.DataAccessor.AddPaymentType(spType);
                else
                    component.DataAccessor.UpdatePaymentType(spType);
            }

            foreach (PaymentType paymentType in rcvSpotTypesList)
            {
                if (!cpListSpotTypes.Exists(spType => paymentType.Name == spType.Name))
                    component.DataAccessor.DeletePaymentType(paymentType);
            }
        }

        /// <summary>
        /// Adds a payment type named by the trimmed text, with a white color. Empty input is
        /// ignored and an exact-name duplicate is rejected. The change is made on a copy, which is
        /// then assigned as the new data source so the grid rebinds.
        /// </summary>
        private void AddSpotType_Click(object sender, EventArgs e)
        {
            string spotType = SpotsType.Text.Trim();
            if (string.IsNullOrEmpty(spotType)) return;
            List<PaymentType> cpListSpotTypes = CpyPaymentTypes((List<PaymentType>)PaymentTypesBindingSource.DataSource);

            bool isContain = cpListSpotTypes.Exists(paymentType => paymentType.Name == spotType);
            if (isContain)
            {
                MessageBox.Show(
                        Resources.Str_AdvertsimentTypeExists,
                        Resources.Str_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                return;
            }



            cpListSpotTypes.Add(new PaymentType(spotType, Color.White));

            PaymentTypesBindingSource.DataSource = cpListSpotTypes;
            SpotsType.Text = "";
        }

        /// <summary>
        /// Builds new PaymentType objects with the same Id, Name and Color, so edits to the copies
        /// leave the original objects alone; other properties are not carried over.
        /// </summary>
        private List<PaymentType> CpyPaymentTypes(List<PaymentType> paymentTypes)
        {
            List<PaymentType> retList = new List<PaymentType>();
            foreach (PaymentType item in paymentTypes)
            {
                PaymentType paymentType = new PaymentType();
                paymentType.Id = item.Id;
                paymentType.Name = item.Name;
                paymentType.Color = item.Color;
                retList.Add(paymentType);
            }
            return retList;
        }

        /// <summary>
        /// Returns the first entry in the current data source whose name matches exactly, or null
        /// if none does.
        /// </summary>
        private PaymentType GetTypeByName(string typeName)
        {
            List<PaymentType> paymentTypes = (List<PaymentType>)PaymentTypesBindingSource.DataSource;
            return paymentTypes.Find(currentItem => currentItem.Name == typeName);
        }

        /// <summary>
        /// Removes the selected row's payment type, provided the data accessor reports it unused
        /// and the user confirms with OK. The removal is done by name on a copy that becomes the
        /// new data source; storage changes only when SavePaymentWays runs.
        /// </summary>
        private void RemoveSpotType_Click(object sender, EventArgs e)
        {
            if (PaymentTypesDataGridView.SelectedRows.Count == 0) return;
            string typeName = Convert.ToString(PaymentTypesDataGridView.SelectedRows[0].Cells["PaymentTypeColumn"].Value);

            PaymentType selectedPaymentType = GetTypeByName(typeName);
            List<PaymentType> cpListSpotTypes = CpyPaymentTypes((List<PaymentType>)PaymentTypesBindingSource.DataSource);
            if (component.DataAccessor.IsPaymentTypeUsed(selectedPaymentType))
            {
                MessageBox.Show(
                        Resources.Str_CantDeletePaymentType,
                        Resources.Str_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                return;
            }


            if (DialogResult.OK != MessageBox.Show(Resources.Str_PaymentTypeDeleteQuest, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;

            // RemoveAll drops every entry with that name, not just the first.
            cpListSpotTypes.RemoveAll(paymentType => paymentType.Name == selectedPaymentType.Name);
            PaymentTypesBindingSource.DataSource = cpListSpotTypes;
        }

        /// <summary>
        /// Disables the remove button when the name equals the display string of any PaymentWay
        /// value and enables it for other names. An empty name leaves the button as it is.
        /// </summary>
        private void PaymentTypeSelectChanged(string selectedPaymentName)
        {
            if (string.IsNullOrEmpty(selectedPaymentName)) return;

            foreach (PaymentWay paymentWayItem in Enum.GetValues(typeof(PaymentWay)))
            {
                string paymentName = MediaPlannerUtils.PaymentWayToString(paymentWayItem);

                if (selectedPaymentName == paymentName)
                {
                    RemoveSpotType.Enabled = false;
                    return;
                }
            }
            RemoveSpotType.Enabled = true;
        }

        /// <summary>
        /// Clicks on headers (row or column index -1) are ignored. Any other click reads the name
        /// from PaymentTypeColumn and updates the remove button. A click in column 1 also opens the
        /// color dialog, preset to the type's current color.
        /// </summary>
        private void OnSpotTypesGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            DataGridViewRow dataGridViewRow = PaymentTypesDataGridView.Rows[e.RowIndex];
            if (dataGridViewRow == null) return;

            DataGridViewColoredCell cell = (DataGridViewColoredCell)dataGridViewRow.Cells["PaymentTypeColumn"];
            if (cell == null) return;

            string selectedPaymentName = Convert.ToString(cell.Value);
            PaymentTypeSelectChanged(selectedPaymentName);
            if (e.ColumnIndex != 1) return; // Colors column

            // This is the object held in the binding source, so a new color set on it is what
            // SavePaymentWays later writes.
            PaymentType selectedPaymentType = GetTypeByName(selectedPaymentName);

            colorDialog.Color = selectedPaymentType.Color;
            if (DialogResult.OK == colorDialog.ShowDialog())
            {
                selectedPaymentType.Color = colorDialog.Color;
                // The color is written in three places: the PaymentType, the colored name cell and
                // the ColorTypeColumn cell. A Refresh then redraws the grid.
                cell.Color = colorDialog.Color;

                DataGridViewCell colorCell = dataGridViewRow.Cells["ColorTypeColumn"];
                if (colorCell != null) colorCell.Value = colorDialog.Color;
                PaymentTypesDataGridView.Refresh();
            }
        }

        /// <summary>
        /// The folder dialog starts at the current text. A chosen path is accepted only if the
        /// directory exists; otherwise an error shows the path and the text is left unchanged.
        /// </summary>
        private void SelectCatalogButton_Click(object sender, EventArgs e)
        {
            FolderBrowser.SelectedPath = ReportCatalogTextBox.Text;
            if (DialogResult.OK != FolderBrowser.ShowDialog())
                return;

            if (!Directory.Exists(FolderBrowser.SelectedPath))
            {
                MessageBox.Show(
                                    string.Format(Resources.Str_PathIsNotExist, FolderBrowser.SelectedPath),
                                    Resources.Str_Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error
                                );
                return;
            }

            ReportCatalogTextBox.Text = FolderBrowser.SelectedPath;
        }

        /// <summary>
        /// Returns one above the largest ShowType in the list, e.g. 1, 2 and 5 give 6. Requires a
        /// non-empty list, since Max throws on an empty sequence.
        /// </summary>
        int GetNextSpotShowType()
        {
            int nextInternalId = SpotShowTypesList.Max(x => x.ShowType);
            nextInternalId++;
            return nextInternalId;
        }

        /// <summary>
        /// Maps the selected row's bound item back to the instance in SpotShowTypesList by exact
        /// name, so edits change the list's own object. Returns null when no row is selected or no
        /// name matches.
        /// </summary>
        SpotShowType GetSelectedSpotShowType()
        {
            if (SpotTypesDataGridView.SelectedRows.Count == 0)
                return null;

            SpotShowType boundItem = (SpotShowType)SpotTypesDataGridView.SelectedRows[0].DataBoundItem;
            return SpotShowTypesList.FirstOrDefault(x => x.Name == boundItem.Name);
        }

        private void addSpotTypeButton_Click(object sender, EventArgs e)
        {
            EditSpotTypeForm editSpotTypeForm = new EditSpotTypeForm(SpotType.ShowSpot);
            editSpotTypeForm.OnCheckString += OnAddSpotTypeCheckName;

            if (DialogResult.Cancel == editSpotTypeForm.ShowDialog())
                return;

            // New types get id -1, the next ShowType, SystemType false and the template chosen in
            // the dialog.
            SpotShowType newStype = new SpotShowType(-1, GetNextSpotShowType(), editSpotTypeForm.StringName, false, editSpotTypeForm.SpotType);
            SpotShowTypesList.Add(newStype);
            UpdateSpotTypesList(SpotShowTypesList);
        }

        private void editSpotTypeButton_Click(object sender, EventArgs e)
        {
            SpotShowType selectedSpotType = GetSelectedSpotShowType();
            if (selectedSpotType == null)
                return;

            if (selectedSpotType.SystemType)
                return;

            // ParentObject tells OnEditSpotTypeCheckName which type is being edited, so that type
            // may keep its own name.
            EditSpotTypeForm editSpotTypeForm = new EditSpotTypeForm(selectedSpotType.Template) { ParentObject = selectedSpotType, StringName = selectedSpotType.Name };
            editSpotTypeForm.OnCheckString += OnEditSpotTypeCheckName;

            if (DialogResult.Cancel == editSpotTypeForm.ShowDialog())
                return;

            selectedSpotType.Name = editSpotTypeForm.StringName;
            selectedSpotType.ChangeTemplate(editSpotTypeForm.SpotType);

            UpdateSpotTypesList(SpotShowTypesList);
        }

        /// <summary>
        /// Name check for a new spot type: the name is trimmed, then an empty name or a
        /// case-insensitive match with any existing type shows a warning and returns false.
        /// </summary>
        private bool OnAddSpotTypeCheckName(object parent, string sString)
        {
            sString = sString.Trim();
            if (string.IsNullOrEmpty(sString))
            {
                MessageBox.Show(Resources.Str_EmptyInputValue, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            SpotShowType existedType = SpotShowTypesList.FirstOrDefault(x => x.Name.ToLower() == sString.ToLower());
            if(existedType != null)
            {
                MessageBox.Show(
                    Resources.Str_SpotTypeWithNameExists,
                    Resources.Str_Warning,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Name check for an edited spot type. It works like the check for a new type, except that
        /// a match which is the edited type itself is allowed. So renaming "Spot" to "SPOT", or
        /// changing only the template, passes.
        /// </summary>
        private bool OnEditSpotTypeCheckName(object parent, string sString)
        {
            sString = sString.Trim();
            if (string.IsNullOrEmpty(sString))
            {
                MessageBox.Show(Resources.Str_EmptyInputValue, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            SpotShowType checkStype = SpotShowTypesList.FirstOrDefault(x => x.Name.ToLower() == sString.ToLower());
            if (checkStype != null)
            {
                if((SpotShowType)parent != checkStype)
                {
                    MessageBox.Show(
                        Resources.Str_SpotTypeWithNameExists,
                        Resources.Str_Warning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// System types are never removed. Otherwise removal is refused if the type is used in
        /// media plans, and then if it is used in base costs; each check shows its own warning.
        /// </summary>
        private void removeSpotTypeButton_Click(object sender, EventArgs e)
        {
            SpotShowType selectedSpotType = GetSelectedSpotShowType();
            if (selectedSpotType == null)
                return;

            if (selectedSpotType.SystemType)
                return;

            if(component.DataAccessor.SpotTypeUsedInMediaplans(selectedSpotType))
            {
                MessageBox.Show(Resources.Str_SpotTypeUsed, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if(component.DataAccessor.SpotTypeUsedInBaseCosts(selectedSpotType))
            {
                MessageBox.Show(Resources.Str_SpotTypeUsedInBaseCosts, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SpotShowTypesList.Remove(selectedSpotType);
            UpdateSpotTypesList(SpotShowTypesList);
        }

        private void OnSpotTypeSelectionChanged(object sender, EventArgs e)
        {
            SpotShowType selectedSpotType = GetSelectedSpotShowType();
            // Edit and remove are enabled only for a selected type that is not a system type.
            editSpotTypeButton.Enabled = selectedSpotType != null && !selectedSpotType.SystemType;
            removeSpotTypeButton.Enabled = selectedSpotType != null && !selectedSpotType.SystemType;
        }

        private void OnVatEnabled(object sender, EventArgs e)
        {
            vatValueTextBox.Enabled = vatEnableCheckBox.Checked;
        }

        /// <summary>
        /// Shared handler for radio buttons whose Tag is a MediaType. The event from the button
        /// being unchecked is ignored, so only the newly checked one acts. The attribute grid is
        /// bound to a new BindingList over that media type's list, and a media type with no entry
        /// leaves the binding as it is.
        /// </summary>
        private void OnChangeAttributeType(object sender, EventArgs e)
        {
            RadioButton b = (RadioButton)sender;
            if (!b.Checked) return;

            var mt = (MediaType)b.Tag;

            if (!attributesInfo.ContainsKey(mt))
                return;

            attrSource.DataSource = new BindingList<PhonogramAttributeInfo>(attributesInfo[mt]);
        }
    }
}
