using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Solrovan.Plugins;
using Solrovan.Helpers;
using System.ComponentModel;
using System.Drawing;
using D23API;
using Utils;
using NetHelpers;
using D3API;
using NetHelpers.Localized;
using MediaPlanner.Properties;
using SourceGrid;
using SourceGrid.Cells.Models;
using SourceGrid.Cells;

namespace MediaPlanner
{
    /// <summary>
    /// Визуальный плагин управления медиапланами
    /// </summary>
    public partial class MediaPlannerControl : UserControl, IMediaPlannerComponent
    {
        /// <summary>
        /// Layout is suspended on every container before properties are set and resumed only at the
        /// end, so resource-applied sizes and docking are computed once; grids and binding sources
        /// sit inside BeginInit/EndInit for the same reason.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaPlannerControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.topBottomSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mediaplansPanel = new System.Windows.Forms.Panel();
            this.mediaplansGrid = new storm.controls.DataGridViewEx();
            this.gridContextMenu2 = new MediaPlanner.GridContextMenu();
            this.mediaplanToolStrip = new System.Windows.Forms.ToolStrip();
            this.unselectContractorBtn = new System.Windows.Forms.ToolStripButton();
            this.mediaplanToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.mediaplanFilterLabel = new System.Windows.Forms.ToolStripLabel();
            this.copyMediaplanButton = new System.Windows.Forms.ToolStripButton();
            this.editMpOwnersButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveMediaPlanButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mediaPlanAirCertificateReportBtn = new System.Windows.Forms.ToolStripButton();
            this.mediaPlanReportToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.newMediaPlanBillToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeMediaplanToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeMediaplanCardToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeMediaplanToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.addMediaplanToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.clearFiltersBtn = new System.Windows.Forms.ToolStripButton();
            this.bindingSourceMediaPlans = new System.Windows.Forms.BindingSource(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.counterpartiesPanel = new System.Windows.Forms.Panel();
            this.covenanteesGrid = new storm.controls.DataGridViewEx();
            this.covenanteeIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.covenanteeNameColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.ResponsibleManagerIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.responsibleManagerColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.covenanteeContactsColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.InsertionTime = new storm.controls.DataGridViewTextBoxColumnEx();
            this.ModificationTime = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Organization1 = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Organization2 = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Organization3 = new storm.controls.DataGridViewTextBoxColumnEx();
            this.gridContextMenu1 = new MediaPlanner.GridContextMenu();
            this.covenanteesToolStrip = new System.Windows.Forms.ToolStrip();
            this.covenanteeToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.covenanteeFilteredLabel = new System.Windows.Forms.ToolStripLabel();
            this.removeCovenanteeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeCovenanteesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.addCovenanteeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.clearContractorFiltersBtn = new System.Windows.Forms.ToolStripButton();
            this.lastActivityFilterButton = new System.Windows.Forms.ToolStripButton();
            this.bindingSourceCovenantees = new System.Windows.Forms.BindingSource(this.components);
            this.trailersTabControl = new System.Windows.Forms.TabControl();
            this.trailersTabPage = new System.Windows.Forms.TabPage();
            this.trailersGrid = new storm.controls.DataGridViewEx();
            this.trailerIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CovenanteeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CovenanteeColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailerNumberColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailerNameColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaPlanNamePropertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trailerTypeColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailerTemplateTypeColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.phMediaPlanColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.phInnerPhonogramsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.phDurationColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.MediaPlanName = new storm.controls.DataGridViewTextBoxColumnEx();
            this.phDDB_IDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.phID_NumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.phCategoryColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.phCastColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.phVoiceColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.gridContextMenu3 = new MediaPlanner.GridContextMenu();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.unselectMediaplanBtn = new System.Windows.Forms.ToolStripButton();
            this.trailersFilterLabel = new System.Windows.Forms.ToolStripLabel();
            this.playTrailerBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteTrailerBtn = new System.Windows.Forms.ToolStripButton();
            this.editTrailerBtn = new System.Windows.Forms.ToolStripButton();
            this.addTrailerBtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.addTrailerMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.trailersBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.paymentsTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.accountsGrid = new storm.controls.DataGridViewEx();
            this.accountIdColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.billNumberColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.billArtificialPersonColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.acountsMPColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.billDateColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.billAmountColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.paymentsAmountColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaplan_id = new storm.controls.DataGridViewTextBoxColumnEx();
            this.organization_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridContextMenu4 = new MediaPlanner.GridContextMenu();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.accountsFilterStrBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.ReporttoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeAccountStrBtn = new System.Windows.Forms.ToolStripButton();
            this.changeAccountStrBtn = new System.Windows.Forms.ToolStripButton();
            this.addAccountStrBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel7 = new System.Windows.Forms.ToolStripLabel();
            this.bindingSourceAccounts = new System.Windows.Forms.BindingSource(this.components);
            this.paymentGrid = new storm.controls.DataGridViewEx();
            this.paymentIdColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.accountNumber = new storm.controls.DataGridViewTextBoxColumnEx();
            this.payment_date = new storm.controls.DataGridViewTextBoxColumnEx();
            this.price = new storm.controls.DataGridViewTextBoxColumnEx();
            this.order_number = new storm.controls.DataGridViewTextBoxColumnEx();
            this.gridContextMenu5 = new MediaPlanner.GridContextMenu();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.paymentFilterStrToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.removePaymentStrBtn = new System.Windows.Forms.ToolStripButton();
            this.changePaymentStrBtn = new System.Windows.Forms.ToolStripButton();
            this.addPaymentStrBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.bindingSourcePayments = new System.Windows.Forms.BindingSource(this.components);
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.contactInfoBox = new System.Windows.Forms.GroupBox();
            this.contactsTextBox = new System.Windows.Forms.TextBox();
            this.popupMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.frequencesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewingGridsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rateShedulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.managersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.localSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.addScheduleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extractScheduleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeSchedulesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mpTransformMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.closeDayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.releaseControlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.relocatingSpotsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkMediaplansMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FilesControlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.ReferentialIntegrityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.topPanel = new System.Windows.Forms.Panel();
            this.dateTimeLabel = new System.Windows.Forms.Label();
            this.popupMenuButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.mediaPlanIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplanNameColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.nameDetailedColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.dateBeginColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.dateEndColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.dateCreationColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.dateModificationColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaPlanFrequencyColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Schedules = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaPlanStatusColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaPlanCostColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.ReleasedCost = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Bills = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Payments = new storm.controls.DataGridViewTextBoxColumnEx();
            this.PaymentWay = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Covenantee = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Balance = new storm.controls.DataGridViewTextBoxColumnEx();
            this.User = new storm.controls.DataGridViewTextBoxColumnEx();
            this.MediaplanType = new storm.controls.DataGridViewTextBoxColumnEx();
            this.description = new storm.controls.DataGridViewTextBoxColumnEx();
            this.spots_count = new storm.controls.DataGridViewTextBoxColumnEx();
            this.TariffScale = new storm.controls.DataGridViewTextBoxColumnEx();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.topBottomSplitContainer)).BeginInit();
            this.topBottomSplitContainer.Panel1.SuspendLayout();
            this.topBottomSplitContainer.Panel2.SuspendLayout();
            this.topBottomSplitContainer.SuspendLayout();
            this.mediaplansPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mediaplansGrid)).BeginInit();
            this.mediaplanToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMediaPlans)).BeginInit();
            this.counterpartiesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.covenanteesGrid)).BeginInit();
            this.covenanteesToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceCovenantees)).BeginInit();
            this.trailersTabControl.SuspendLayout();
            this.trailersTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersBindingSource)).BeginInit();
            this.paymentsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accountsGrid)).BeginInit();
            this.toolStrip3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGrid)).BeginInit();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePayments)).BeginInit();
            this.contactInfoBox.SuspendLayout();
            this.popupMenuStrip.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // topBottomSplitContainer
            // 
            resources.ApplyResources(this.topBottomSplitContainer, "topBottomSplitContainer");
            this.topBottomSplitContainer.BackColor = System.Drawing.SystemColors.Control;
            this.topBottomSplitContainer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.topBottomSplitContainer.Name = "topBottomSplitContainer";
            // 
            // topBottomSplitContainer.Panel1
            // 
            resources.ApplyResources(this.topBottomSplitContainer.Panel1, "topBottomSplitContainer.Panel1");
            this.topBottomSplitContainer.Panel1.Controls.Add(this.mediaplansPanel);
            this.topBottomSplitContainer.Panel1.Controls.Add(this.splitter1);
            this.topBottomSplitContainer.Panel1.Controls.Add(this.counterpartiesPanel);
            this.toolTip.SetToolTip(this.topBottomSplitContainer.Panel1, resources.GetString("topBottomSplitContainer.Panel1.ToolTip"));
            // 
            // topBottomSplitContainer.Panel2
            // 
            resources.ApplyResources(this.topBottomSplitContainer.Panel2, "topBottomSplitContainer.Panel2");
            this.topBottomSplitContainer.Panel2.Controls.Add(this.trailersTabControl);
            this.topBottomSplitContainer.Panel2.Controls.Add(this.splitter2);
            this.topBottomSplitContainer.Panel2.Controls.Add(this.contactInfoBox);
            this.toolTip.SetToolTip(this.topBottomSplitContainer.Panel2, resources.GetString("topBottomSplitContainer.Panel2.ToolTip"));
            this.toolTip.SetToolTip(this.topBottomSplitContainer, resources.GetString("topBottomSplitContainer.ToolTip"));
            // 
            // mediaplansPanel
            // 
            resources.ApplyResources(this.mediaplansPanel, "mediaplansPanel");
            this.mediaplansPanel.Controls.Add(this.mediaplansGrid);
            this.mediaplansPanel.Controls.Add(this.mediaplanToolStrip);
            this.mediaplansPanel.Name = "mediaplansPanel";
            this.toolTip.SetToolTip(this.mediaplansPanel, resources.GetString("mediaplansPanel.ToolTip"));
            // 
            // mediaplansGrid
            // 
            resources.ApplyResources(this.mediaplansGrid, "mediaplansGrid");
            this.mediaplansGrid.AllowDrop = true;
            this.mediaplansGrid.AllowUserToAddRows = false;
            this.mediaplansGrid.AllowUserToDeleteRows = false;
            this.mediaplansGrid.AllowUserToOrderColumns = true;
            this.mediaplansGrid.AutoGenerateColumns = false;
            this.mediaplansGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mediaplansGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mediaPlanIdColumn,
            this.mediaplanNameColumn,
            this.nameDetailedColumn,
            this.dateBeginColumn,
            this.dateEndColumn,
            this.dateCreationColumn,
            this.dateModificationColumn,
            this.mediaPlanFrequencyColumn,
            this.Schedules,
            this.mediaPlanStatusColumn,
            this.mediaPlanCostColumn,
            this.ReleasedCost,
            this.Bills,
            this.Payments,
            this.PaymentWay,
            this.Covenantee,
            this.Balance,
            this.User,
            this.MediaplanType,
            this.description,
            this.spots_count,
            this.TariffScale});
            this.mediaplansGrid.ContextMenuStrip = this.gridContextMenu2;
            this.mediaplansGrid.DataSource = this.bindingSourceMediaPlans;
            this.mediaplansGrid.DefaultSortedColumn = "";
            this.mediaplansGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.mediaplansGrid.MultiSelect = false;
            this.mediaplansGrid.Name = "mediaplansGrid";
            this.mediaplansGrid.ReadOnly = true;
            this.mediaplansGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip.SetToolTip(this.mediaplansGrid, resources.GetString("mediaplansGrid.ToolTip"));
            this.mediaplansGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.mediaplansGrid_CellDoubleClick);
            this.mediaplansGrid.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mideaplansGrid_CellMouseMove);
            this.mediaplansGrid.SelectionChanged += new System.EventHandler(this.mediaplansGrid_SelectionChanged);
            this.mediaplansGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mediaplansGrid_KeyDown);
            this.mediaplansGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mediaplansGrid_KeyPress);
            // 
            // gridContextMenu2
            // 
            resources.ApplyResources(this.gridContextMenu2, "gridContextMenu2");
            this.gridContextMenu2.Name = "gridContextMenu2";
            this.gridContextMenu2.ToolStrip = this.mediaplanToolStrip;
            this.toolTip.SetToolTip(this.gridContextMenu2, resources.GetString("gridContextMenu2.ToolTip"));
            // 
            // mediaplanToolStrip
            // 
            resources.ApplyResources(this.mediaplanToolStrip, "mediaplanToolStrip");
            this.mediaplanToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.mediaplanToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mediaplanToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unselectContractorBtn,
            this.mediaplanToolStripLabel,
            this.mediaplanFilterLabel,
            this.copyMediaplanButton,
            this.editMpOwnersButton,
            this.toolStripSeparator1,
            this.moveMediaPlanButton,
            this.toolStripSeparator5,
            this.mediaPlanAirCertificateReportBtn,
            this.mediaPlanReportToolStripBtn,
            this.newMediaPlanBillToolStripButton,
            toolStripSeparator2,
            this.removeMediaplanToolStripButton,
            this.changeMediaplanCardToolStripButton,
            this.changeMediaplanToolStripButton,
            this.addMediaplanToolStripButton,
            this.clearFiltersBtn});
            this.mediaplanToolStrip.Name = "mediaplanToolStrip";
            this.mediaplanToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip.SetToolTip(this.mediaplanToolStrip, resources.GetString("mediaplanToolStrip.ToolTip"));
            // 
            // unselectContractorBtn
            // 
            resources.ApplyResources(this.unselectContractorBtn, "unselectContractorBtn");
            this.unselectContractorBtn.Checked = true;
            this.unselectContractorBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.unselectContractorBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.unselectContractorBtn.Image = global::MediaPlanner.Properties.Resources.mp;
            this.unselectContractorBtn.Name = "unselectContractorBtn";
            this.unselectContractorBtn.Click += new System.EventHandler(this.unselectContractorBtn_Click);
            // 
            // mediaplanToolStripLabel
            // 
            resources.ApplyResources(this.mediaplanToolStripLabel, "mediaplanToolStripLabel");
            this.mediaplanToolStripLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mediaplanToolStripLabel.Name = "mediaplanToolStripLabel";
            // 
            // mediaplanFilterLabel
            // 
            resources.ApplyResources(this.mediaplanFilterLabel, "mediaplanFilterLabel");
            this.mediaplanFilterLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.mediaplanFilterLabel.Name = "mediaplanFilterLabel";
            // 
            // copyMediaplanButton
            // 
            resources.ApplyResources(this.copyMediaplanButton, "copyMediaplanButton");
            this.copyMediaplanButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.copyMediaplanButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyMediaplanButton.Name = "copyMediaplanButton";
            this.copyMediaplanButton.Click += new System.EventHandler(this.copyMediaplanButton_Click);
            // 
            // editMpOwnersButton
            // 
            resources.ApplyResources(this.editMpOwnersButton, "editMpOwnersButton");
            this.editMpOwnersButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.editMpOwnersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editMpOwnersButton.Image = global::MediaPlanner.Properties.Resources.group_management;
            this.editMpOwnersButton.Name = "editMpOwnersButton";
            this.editMpOwnersButton.Click += new System.EventHandler(this.editMpOwnersButton_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // moveMediaPlanButton
            // 
            resources.ApplyResources(this.moveMediaPlanButton, "moveMediaPlanButton");
            this.moveMediaPlanButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.moveMediaPlanButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.moveMediaPlanButton.Name = "moveMediaPlanButton";
            this.moveMediaPlanButton.Click += new System.EventHandler(this.moveMediaPlanButton_Click);
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // mediaPlanAirCertificateReportBtn
            // 
            resources.ApplyResources(this.mediaPlanAirCertificateReportBtn, "mediaPlanAirCertificateReportBtn");
            this.mediaPlanAirCertificateReportBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mediaPlanAirCertificateReportBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mediaPlanAirCertificateReportBtn.Image = global::MediaPlanner.Properties.Resources.air_refrence;
            this.mediaPlanAirCertificateReportBtn.Name = "mediaPlanAirCertificateReportBtn";
            this.mediaPlanAirCertificateReportBtn.Click += new System.EventHandler(this.mediaPlanAirCertificateReportBtn_Click);
            // 
            // mediaPlanReportToolStripBtn
            // 
            resources.ApplyResources(this.mediaPlanReportToolStripBtn, "mediaPlanReportToolStripBtn");
            this.mediaPlanReportToolStripBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mediaPlanReportToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mediaPlanReportToolStripBtn.Name = "mediaPlanReportToolStripBtn";
            this.mediaPlanReportToolStripBtn.Click += new System.EventHandler(this.mediaPlanReportBtn_Click_1);
            // 
            // newMediaPlanBillToolStripButton
            // 
            resources.ApplyResources(this.newMediaPlanBillToolStripButton, "newMediaPlanBillToolStripButton");
            this.newMediaPlanBillToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.newMediaPlanBillToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newMediaPlanBillToolStripButton.Name = "newMediaPlanBillToolStripButton";
            this.newMediaPlanBillToolStripButton.Click += new System.EventHandler(this.newMediaPlanBillToolStripButton_Click);
            // 
            // removeMediaplanToolStripButton
            // 
            resources.ApplyResources(this.removeMediaplanToolStripButton, "removeMediaplanToolStripButton");
            this.removeMediaplanToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removeMediaplanToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeMediaplanToolStripButton.Name = "removeMediaplanToolStripButton";
            this.removeMediaplanToolStripButton.Click += new System.EventHandler(this.removeMediaplanToolStripButton_Click);
            // 
            // changeMediaplanCardToolStripButton
            // 
            resources.ApplyResources(this.changeMediaplanCardToolStripButton, "changeMediaplanCardToolStripButton");
            this.changeMediaplanCardToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeMediaplanCardToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeMediaplanCardToolStripButton.Image = global::MediaPlanner.Properties.Resources.fast_edit;
            this.changeMediaplanCardToolStripButton.Name = "changeMediaplanCardToolStripButton";
            this.changeMediaplanCardToolStripButton.Click += new System.EventHandler(this.changeMediaplanCardToolStripButton_Click);
            // 
            // changeMediaplanToolStripButton
            // 
            resources.ApplyResources(this.changeMediaplanToolStripButton, "changeMediaplanToolStripButton");
            this.changeMediaplanToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeMediaplanToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeMediaplanToolStripButton.Name = "changeMediaplanToolStripButton";
            this.changeMediaplanToolStripButton.Click += new System.EventHandler(this.changeMediaPlanToolStripButton_Click);
            // 
            // addMediaplanToolStripButton
            // 
            resources.ApplyResources(this.addMediaplanToolStripButton, "addMediaplanToolStripButton");
            this.addMediaplanToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addMediaplanToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addMediaplanToolStripButton.Name = "addMediaplanToolStripButton";
            this.addMediaplanToolStripButton.Click += new System.EventHandler(this.addMediaPlanToolStripButton_Click);
            // 
            // clearFiltersBtn
            // 
            resources.ApplyResources(this.clearFiltersBtn, "clearFiltersBtn");
            this.clearFiltersBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearFiltersBtn.Name = "clearFiltersBtn";
            this.clearFiltersBtn.Click += new System.EventHandler(this.clearFiltersBtn_Click);
            // 
            // bindingSourceMediaPlans
            // 
            this.bindingSourceMediaPlans.CurrentChanged += new System.EventHandler(this.mediaPlansBindingSource_CurrentChanged);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.toolTip.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip"));
            // 
            // counterpartiesPanel
            // 
            resources.ApplyResources(this.counterpartiesPanel, "counterpartiesPanel");
            this.counterpartiesPanel.Controls.Add(this.covenanteesGrid);
            this.counterpartiesPanel.Controls.Add(this.covenanteesToolStrip);
            this.counterpartiesPanel.Name = "counterpartiesPanel";
            this.toolTip.SetToolTip(this.counterpartiesPanel, resources.GetString("counterpartiesPanel.ToolTip"));
            // 
            // covenanteesGrid
            // 
            resources.ApplyResources(this.covenanteesGrid, "covenanteesGrid");
            this.covenanteesGrid.AllowDrop = true;
            this.covenanteesGrid.AllowUserToAddRows = false;
            this.covenanteesGrid.AllowUserToDeleteRows = false;
            this.covenanteesGrid.AllowUserToOrderColumns = true;
            this.covenanteesGrid.AutoGenerateColumns = false;
            this.covenanteesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.covenanteesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.covenanteeIdColumn,
            this.covenanteeNameColumn,
            this.ResponsibleManagerIdColumn,
            this.responsibleManagerColumn,
            this.covenanteeContactsColumn,
            this.InsertionTime,
            this.ModificationTime,
            this.Organization1,
            this.Organization2,
            this.Organization3});
            this.covenanteesGrid.ContextMenuStrip = this.gridContextMenu1;
            this.covenanteesGrid.DataSource = this.bindingSourceCovenantees;
            this.covenanteesGrid.DefaultSortedColumn = "";
            this.covenanteesGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.covenanteesGrid.MultiSelect = false;
            this.covenanteesGrid.Name = "covenanteesGrid";
            this.covenanteesGrid.ReadOnly = true;
            this.covenanteesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip.SetToolTip(this.covenanteesGrid, resources.GetString("covenanteesGrid.ToolTip"));
            this.covenanteesGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.covenanteesGrid_CellDoubleClick);
            this.covenanteesGrid.SelectionChanged += new System.EventHandler(this.covenanteesGrid_SelectionChanged);
            this.covenanteesGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.covenanteesGrid_KeyDown);
            // 
            // covenanteeIdColumn
            // 
            this.covenanteeIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.covenanteeIdColumn, "covenanteeIdColumn");
            this.covenanteeIdColumn.Name = "covenanteeIdColumn";
            this.covenanteeIdColumn.ReadOnly = true;
            this.covenanteeIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.covenanteeIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // covenanteeNameColumn
            // 
            this.covenanteeNameColumn.DataPropertyName = "name";
            this.covenanteeNameColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.covenanteeNameColumn, "covenanteeNameColumn");
            this.covenanteeNameColumn.Name = "covenanteeNameColumn";
            this.covenanteeNameColumn.ReadOnly = true;
            this.covenanteeNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // ResponsibleManagerIdColumn
            // 
            this.ResponsibleManagerIdColumn.DataPropertyName = "usersId";
            resources.ApplyResources(this.ResponsibleManagerIdColumn, "ResponsibleManagerIdColumn");
            this.ResponsibleManagerIdColumn.Name = "ResponsibleManagerIdColumn";
            this.ResponsibleManagerIdColumn.ReadOnly = true;
            this.ResponsibleManagerIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ResponsibleManagerIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // responsibleManagerColumn
            // 
            this.responsibleManagerColumn.DataPropertyName = "userFullName";
            this.responsibleManagerColumn.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.responsibleManagerColumn, "responsibleManagerColumn");
            this.responsibleManagerColumn.Name = "responsibleManagerColumn";
            this.responsibleManagerColumn.ReadOnly = true;
            this.responsibleManagerColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // covenanteeContactsColumn
            // 
            this.covenanteeContactsColumn.DataPropertyName = "contacts";
            this.covenanteeContactsColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.covenanteeContactsColumn, "covenanteeContactsColumn");
            this.covenanteeContactsColumn.Name = "covenanteeContactsColumn";
            this.covenanteeContactsColumn.ReadOnly = true;
            this.covenanteeContactsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // InsertionTime
            // 
            this.InsertionTime.DataPropertyName = "InsertionTime";
            this.InsertionTime.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.InsertionTime, "InsertionTime");
            this.InsertionTime.Name = "InsertionTime";
            this.InsertionTime.ReadOnly = true;
            this.InsertionTime.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.InsertionTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // ModificationTime
            // 
            this.ModificationTime.DataPropertyName = "ModificationTime";
            this.ModificationTime.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.ModificationTime, "ModificationTime");
            this.ModificationTime.Name = "ModificationTime";
            this.ModificationTime.ReadOnly = true;
            this.ModificationTime.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ModificationTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Organization1
            // 
            this.Organization1.DataPropertyName = "Organization1";
            this.Organization1.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.Organization1, "Organization1");
            this.Organization1.Name = "Organization1";
            this.Organization1.ReadOnly = true;
            this.Organization1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Organization2
            // 
            this.Organization2.DataPropertyName = "Organization2";
            this.Organization2.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.Organization2, "Organization2");
            this.Organization2.Name = "Organization2";
            this.Organization2.ReadOnly = true;
            this.Organization2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Organization3
            // 
            this.Organization3.DataPropertyName = "Organization3";
            this.Organization3.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.Organization3, "Organization3");
            this.Organization3.Name = "Organization3";
            this.Organization3.ReadOnly = true;
            this.Organization3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // gridContextMenu1
            // 
            resources.ApplyResources(this.gridContextMenu1, "gridContextMenu1");
            this.gridContextMenu1.Name = "gridContextMenu1";
            this.gridContextMenu1.ToolStrip = this.covenanteesToolStrip;
            this.toolTip.SetToolTip(this.gridContextMenu1, resources.GetString("gridContextMenu1.ToolTip"));
            // 
            // covenanteesToolStrip
            // 
            resources.ApplyResources(this.covenanteesToolStrip, "covenanteesToolStrip");
            this.covenanteesToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.covenanteesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.covenanteesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.covenanteeToolStripLabel,
            this.covenanteeFilteredLabel,
            this.removeCovenanteeToolStripButton,
            this.changeCovenanteesToolStripButton,
            this.addCovenanteeToolStripButton,
            this.clearContractorFiltersBtn,
            this.lastActivityFilterButton});
            this.covenanteesToolStrip.Name = "covenanteesToolStrip";
            this.covenanteesToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip.SetToolTip(this.covenanteesToolStrip, resources.GetString("covenanteesToolStrip.ToolTip"));
            // 
            // covenanteeToolStripLabel
            // 
            resources.ApplyResources(this.covenanteeToolStripLabel, "covenanteeToolStripLabel");
            this.covenanteeToolStripLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.covenanteeToolStripLabel.Name = "covenanteeToolStripLabel";
            // 
            // covenanteeFilteredLabel
            // 
            resources.ApplyResources(this.covenanteeFilteredLabel, "covenanteeFilteredLabel");
            this.covenanteeFilteredLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.covenanteeFilteredLabel.Name = "covenanteeFilteredLabel";
            // 
            // removeCovenanteeToolStripButton
            // 
            resources.ApplyResources(this.removeCovenanteeToolStripButton, "removeCovenanteeToolStripButton");
            this.removeCovenanteeToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removeCovenanteeToolStripButton.BackColor = System.Drawing.SystemColors.Control;
            this.removeCovenanteeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeCovenanteeToolStripButton.Name = "removeCovenanteeToolStripButton";
            this.removeCovenanteeToolStripButton.Click += new System.EventHandler(this.removeCovenanteeToolStripButton_Click);
            // 
            // changeCovenanteesToolStripButton
            // 
            resources.ApplyResources(this.changeCovenanteesToolStripButton, "changeCovenanteesToolStripButton");
            this.changeCovenanteesToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeCovenanteesToolStripButton.BackColor = System.Drawing.SystemColors.Control;
            this.changeCovenanteesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeCovenanteesToolStripButton.Name = "changeCovenanteesToolStripButton";
            this.changeCovenanteesToolStripButton.Click += new System.EventHandler(this.changeCovenanteeToolStripButton_Click);
            // 
            // addCovenanteeToolStripButton
            // 
            resources.ApplyResources(this.addCovenanteeToolStripButton, "addCovenanteeToolStripButton");
            this.addCovenanteeToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addCovenanteeToolStripButton.BackColor = System.Drawing.SystemColors.Control;
            this.addCovenanteeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addCovenanteeToolStripButton.Name = "addCovenanteeToolStripButton";
            this.addCovenanteeToolStripButton.Click += new System.EventHandler(this.addCovenanteeToolStripButton_Click);
            // 
            // clearContractorFiltersBtn
            // 
            resources.ApplyResources(this.clearContractorFiltersBtn, "clearContractorFiltersBtn");
            this.clearContractorFiltersBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearContractorFiltersBtn.Image = global::MediaPlanner.Properties.Resources.filter2;
            this.clearContractorFiltersBtn.Name = "clearContractorFiltersBtn";
            this.clearContractorFiltersBtn.Click += new System.EventHandler(this.clearContractorFiltersBtn_Click);
            // 
            // lastActivityFilterButton
            // 
            resources.ApplyResources(this.lastActivityFilterButton, "lastActivityFilterButton");
            this.lastActivityFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lastActivityFilterButton.Image = global::MediaPlanner.Properties.Resources.filter_disabled;
            this.lastActivityFilterButton.Name = "lastActivityFilterButton";
            this.lastActivityFilterButton.Click += new System.EventHandler(this.lastActivityFilterButton_Click);
            // 
            // trailersTabControl
            // 
            resources.ApplyResources(this.trailersTabControl, "trailersTabControl");
            this.trailersTabControl.Controls.Add(this.trailersTabPage);
            this.trailersTabControl.Controls.Add(this.paymentsTabPage);
            this.trailersTabControl.Name = "trailersTabControl";
            this.trailersTabControl.SelectedIndex = 0;
            this.toolTip.SetToolTip(this.trailersTabControl, resources.GetString("trailersTabControl.ToolTip"));
            // 
            // trailersTabPage
            // 
            resources.ApplyResources(this.trailersTabPage, "trailersTabPage");
            this.trailersTabPage.Controls.Add(this.trailersGrid);
            this.trailersTabPage.Controls.Add(this.toolStrip1);
            this.trailersTabPage.Name = "trailersTabPage";
            this.toolTip.SetToolTip(this.trailersTabPage, resources.GetString("trailersTabPage.ToolTip"));
            this.trailersTabPage.UseVisualStyleBackColor = true;
            // 
            // trailersGrid
            // 
            resources.ApplyResources(this.trailersGrid, "trailersGrid");
            this.trailersGrid.AllowUserToAddRows = false;
            this.trailersGrid.AllowUserToDeleteRows = false;
            this.trailersGrid.AllowUserToOrderColumns = true;
            this.trailersGrid.AutoGenerateColumns = false;
            this.trailersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.trailersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.trailerIdColumn,
            this.CovenanteeID,
            this.CovenanteeColumn,
            this.trailerNumberColumn,
            this.trailerNameColumn,
            this.mediaPlanNamePropertyColumn,
            this.trailerTypeColumn,
            this.trailerTemplateTypeColumn,
            this.phMediaPlanColumn,
            this.phInnerPhonogramsColumn,
            this.phDurationColumn,
            this.MediaPlanName,
            this.phDDB_IDColumn,
            this.phID_NumberColumn,
            this.phCategoryColumn,
            this.phCastColumn,
            this.phVoiceColumn});
            this.trailersGrid.ContextMenuStrip = this.gridContextMenu3;
            this.trailersGrid.DataSource = this.trailersBindingSource;
            this.trailersGrid.DefaultSortedColumn = "";
            this.trailersGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.trailersGrid.MultiSelect = false;
            this.trailersGrid.Name = "trailersGrid";
            this.trailersGrid.ReadOnly = true;
            this.trailersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip.SetToolTip(this.trailersGrid, resources.GetString("trailersGrid.ToolTip"));
            this.trailersGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.trailersGrid_CellDoubleClick);
            this.trailersGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.trailersGrid_CellFormatting);
            this.trailersGrid.SelectionChanged += new System.EventHandler(this.trailersGrid_SelectionChanged);
            this.trailersGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trailersGrid_KeyDown);
            // 
            // trailerIdColumn
            // 
            this.trailerIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.trailerIdColumn, "trailerIdColumn");
            this.trailerIdColumn.Name = "trailerIdColumn";
            this.trailerIdColumn.ReadOnly = true;
            // 
            // CovenanteeID
            // 
            this.CovenanteeID.DataPropertyName = "CovenanteeID";
            resources.ApplyResources(this.CovenanteeID, "CovenanteeID");
            this.CovenanteeID.Name = "CovenanteeID";
            this.CovenanteeID.ReadOnly = true;
            this.CovenanteeID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // CovenanteeColumn
            // 
            this.CovenanteeColumn.DataPropertyName = "CovenanteeName";
            this.CovenanteeColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.CovenanteeColumn, "CovenanteeColumn");
            this.CovenanteeColumn.Name = "CovenanteeColumn";
            this.CovenanteeColumn.ReadOnly = true;
            this.CovenanteeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerNumberColumn
            // 
            resources.ApplyResources(this.trailerNumberColumn, "trailerNumberColumn");
            this.trailerNumberColumn.Name = "trailerNumberColumn";
            this.trailerNumberColumn.ReadOnly = true;
            this.trailerNumberColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerNameColumn
            // 
            this.trailerNameColumn.DataPropertyName = "Text";
            this.trailerNameColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.trailerNameColumn, "trailerNameColumn");
            this.trailerNameColumn.Name = "trailerNameColumn";
            this.trailerNameColumn.ReadOnly = true;
            this.trailerNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaPlanNamePropertyColumn
            // 
            this.mediaPlanNamePropertyColumn.DataPropertyName = "MediaPlanName";
            resources.ApplyResources(this.mediaPlanNamePropertyColumn, "mediaPlanNamePropertyColumn");
            this.mediaPlanNamePropertyColumn.Name = "mediaPlanNamePropertyColumn";
            this.mediaPlanNamePropertyColumn.ReadOnly = true;
            this.mediaPlanNamePropertyColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.mediaPlanNamePropertyColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerTypeColumn
            // 
            this.trailerTypeColumn.DataPropertyName = "Type";
            resources.ApplyResources(this.trailerTypeColumn, "trailerTypeColumn");
            this.trailerTypeColumn.Name = "trailerTypeColumn";
            this.trailerTypeColumn.ReadOnly = true;
            this.trailerTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerTemplateTypeColumn
            // 
            this.trailerTemplateTypeColumn.DataPropertyName = "TypeTemplateName";
            resources.ApplyResources(this.trailerTemplateTypeColumn, "trailerTemplateTypeColumn");
            this.trailerTemplateTypeColumn.Name = "trailerTemplateTypeColumn";
            this.trailerTemplateTypeColumn.ReadOnly = true;
            this.trailerTemplateTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phMediaPlanColumn
            // 
            this.phMediaPlanColumn.DataPropertyName = "MediaPlan";
            resources.ApplyResources(this.phMediaPlanColumn, "phMediaPlanColumn");
            this.phMediaPlanColumn.Name = "phMediaPlanColumn";
            this.phMediaPlanColumn.ReadOnly = true;
            this.phMediaPlanColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.phMediaPlanColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phInnerPhonogramsColumn
            // 
            this.phInnerPhonogramsColumn.DataPropertyName = "InnerPhonograms";
            resources.ApplyResources(this.phInnerPhonogramsColumn, "phInnerPhonogramsColumn");
            this.phInnerPhonogramsColumn.Name = "phInnerPhonogramsColumn";
            this.phInnerPhonogramsColumn.ReadOnly = true;
            this.phInnerPhonogramsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.phInnerPhonogramsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phDurationColumn
            // 
            this.phDurationColumn.DataPropertyName = "Duration";
            resources.ApplyResources(this.phDurationColumn, "phDurationColumn");
            this.phDurationColumn.Name = "phDurationColumn";
            this.phDurationColumn.ReadOnly = true;
            this.phDurationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // MediaPlanName
            // 
            this.MediaPlanName.DataPropertyName = "MediaPlanName";
            this.MediaPlanName.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.MediaPlanName, "MediaPlanName");
            this.MediaPlanName.Name = "MediaPlanName";
            this.MediaPlanName.ReadOnly = true;
            this.MediaPlanName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.MediaPlanName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phDDB_IDColumn
            // 
            this.phDDB_IDColumn.DataPropertyName = "DDB_ID";
            resources.ApplyResources(this.phDDB_IDColumn, "phDDB_IDColumn");
            this.phDDB_IDColumn.Name = "phDDB_IDColumn";
            this.phDDB_IDColumn.ReadOnly = true;
            this.phDDB_IDColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.phDDB_IDColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phID_NumberColumn
            // 
            this.phID_NumberColumn.DataPropertyName = "ID_Number";
            resources.ApplyResources(this.phID_NumberColumn, "phID_NumberColumn");
            this.phID_NumberColumn.Name = "phID_NumberColumn";
            this.phID_NumberColumn.ReadOnly = true;
            this.phID_NumberColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.phID_NumberColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phCategoryColumn
            // 
            this.phCategoryColumn.DataPropertyName = "Category";
            resources.ApplyResources(this.phCategoryColumn, "phCategoryColumn");
            this.phCategoryColumn.Name = "phCategoryColumn";
            this.phCategoryColumn.ReadOnly = true;
            this.phCategoryColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phCastColumn
            // 
            this.phCastColumn.DataPropertyName = "Cast";
            resources.ApplyResources(this.phCastColumn, "phCastColumn");
            this.phCastColumn.Name = "phCastColumn";
            this.phCastColumn.ReadOnly = true;
            this.phCastColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // phVoiceColumn
            // 
            this.phVoiceColumn.DataPropertyName = "Voice";
            resources.ApplyResources(this.phVoiceColumn, "phVoiceColumn");
            this.phVoiceColumn.Name = "phVoiceColumn";
            this.phVoiceColumn.ReadOnly = true;
            this.phVoiceColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // gridContextMenu3
            // 
            resources.ApplyResources(this.gridContextMenu3, "gridContextMenu3");
            this.gridContextMenu3.Name = "gridContextMenu3";
            this.gridContextMenu3.ToolStrip = this.toolStrip1;
            this.toolTip.SetToolTip(this.gridContextMenu3, resources.GetString("gridContextMenu3.ToolTip"));
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unselectMediaplanBtn,
            this.trailersFilterLabel,
            this.playTrailerBtn,
            this.toolStripSeparator4,
            this.deleteTrailerBtn,
            this.editTrailerBtn,
            this.addTrailerBtn,
            this.toolStripLabel1});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip.SetToolTip(this.toolStrip1, resources.GetString("toolStrip1.ToolTip"));
            // 
            // unselectMediaplanBtn
            // 
            resources.ApplyResources(this.unselectMediaplanBtn, "unselectMediaplanBtn");
            this.unselectMediaplanBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.unselectMediaplanBtn.Image = global::MediaPlanner.Properties.Resources.spots_filter;
            this.unselectMediaplanBtn.Name = "unselectMediaplanBtn";
            this.unselectMediaplanBtn.Click += new System.EventHandler(this.unselectMediaplanBtn_Click);
            // 
            // trailersFilterLabel
            // 
            resources.ApplyResources(this.trailersFilterLabel, "trailersFilterLabel");
            this.trailersFilterLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.trailersFilterLabel.Name = "trailersFilterLabel";
            // 
            // playTrailerBtn
            // 
            resources.ApplyResources(this.playTrailerBtn, "playTrailerBtn");
            this.playTrailerBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.playTrailerBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.playTrailerBtn.Name = "playTrailerBtn";
            this.playTrailerBtn.Click += new System.EventHandler(this.playTrailerBtn_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // deleteTrailerBtn
            // 
            resources.ApplyResources(this.deleteTrailerBtn, "deleteTrailerBtn");
            this.deleteTrailerBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteTrailerBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteTrailerBtn.Name = "deleteTrailerBtn";
            this.deleteTrailerBtn.Click += new System.EventHandler(this.deleteTrailerBtn_Click);
            // 
            // editTrailerBtn
            // 
            resources.ApplyResources(this.editTrailerBtn, "editTrailerBtn");
            this.editTrailerBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.editTrailerBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTrailerBtn.Name = "editTrailerBtn";
            this.editTrailerBtn.Click += new System.EventHandler(this.editTrailerBtn_Click);
            // 
            // addTrailerBtn
            // 
            resources.ApplyResources(this.addTrailerBtn, "addTrailerBtn");
            this.addTrailerBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addTrailerBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addTrailerBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addTrailerMenuItem1,
            this.addTrailerMenuItem2,
            this.addTrailerMenuItem3});
            this.addTrailerBtn.Name = "addTrailerBtn";
            // 
            // addTrailerMenuItem1
            // 
            resources.ApplyResources(this.addTrailerMenuItem1, "addTrailerMenuItem1");
            this.addTrailerMenuItem1.Name = "addTrailerMenuItem1";
            // 
            // addTrailerMenuItem2
            // 
            resources.ApplyResources(this.addTrailerMenuItem2, "addTrailerMenuItem2");
            this.addTrailerMenuItem2.Name = "addTrailerMenuItem2";
            // 
            // addTrailerMenuItem3
            // 
            resources.ApplyResources(this.addTrailerMenuItem3, "addTrailerMenuItem3");
            this.addTrailerMenuItem3.Name = "addTrailerMenuItem3";
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // paymentsTabPage
            // 
            resources.ApplyResources(this.paymentsTabPage, "paymentsTabPage");
            this.paymentsTabPage.Controls.Add(this.splitContainer1);
            this.paymentsTabPage.Name = "paymentsTabPage";
            this.toolTip.SetToolTip(this.paymentsTabPage, resources.GetString("paymentsTabPage.ToolTip"));
            this.paymentsTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.accountsGrid);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip3);
            this.toolTip.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.paymentGrid);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.toolTip.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
            this.toolTip.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            // 
            // accountsGrid
            // 
            resources.ApplyResources(this.accountsGrid, "accountsGrid");
            this.accountsGrid.AllowDrop = true;
            this.accountsGrid.AllowUserToAddRows = false;
            this.accountsGrid.AllowUserToDeleteRows = false;
            this.accountsGrid.AllowUserToOrderColumns = true;
            this.accountsGrid.AutoGenerateColumns = false;
            this.accountsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.accountsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.accountIdColumn,
            this.billNumberColumn,
            this.billArtificialPersonColumn,
            this.acountsMPColumn,
            this.billDateColumn,
            this.billAmountColumn,
            this.paymentsAmountColumn,
            this.mediaplan_id,
            this.organization_id});
            this.accountsGrid.ContextMenuStrip = this.gridContextMenu4;
            this.accountsGrid.DataSource = this.bindingSourceAccounts;
            this.accountsGrid.DefaultSortedColumn = "";
            this.accountsGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.accountsGrid.MultiSelect = false;
            this.accountsGrid.Name = "accountsGrid";
            this.accountsGrid.ReadOnly = true;
            this.accountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip.SetToolTip(this.accountsGrid, resources.GetString("accountsGrid.ToolTip"));
            this.accountsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.accountsGrid_CellDoubleClick);
            this.accountsGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.accountsGrid_CellFormatting);
            this.accountsGrid.SelectionChanged += new System.EventHandler(this.accountsGrid_SelectionChanged);
            this.accountsGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.accountsGrid_KeyDown);
            // 
            // accountIdColumn
            // 
            this.accountIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.accountIdColumn, "accountIdColumn");
            this.accountIdColumn.Name = "accountIdColumn";
            this.accountIdColumn.ReadOnly = true;
            this.accountIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // billNumberColumn
            // 
            this.billNumberColumn.DataPropertyName = "number";
            resources.ApplyResources(this.billNumberColumn, "billNumberColumn");
            this.billNumberColumn.Name = "billNumberColumn";
            this.billNumberColumn.ReadOnly = true;
            this.billNumberColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // billArtificialPersonColumn
            // 
            this.billArtificialPersonColumn.DataPropertyName = "organizationName";
            resources.ApplyResources(this.billArtificialPersonColumn, "billArtificialPersonColumn");
            this.billArtificialPersonColumn.Name = "billArtificialPersonColumn";
            this.billArtificialPersonColumn.ReadOnly = true;
            this.billArtificialPersonColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // acountsMPColumn
            // 
            this.acountsMPColumn.DataPropertyName = "mediaplanName";
            resources.ApplyResources(this.acountsMPColumn, "acountsMPColumn");
            this.acountsMPColumn.Name = "acountsMPColumn";
            this.acountsMPColumn.ReadOnly = true;
            // 
            // billDateColumn
            // 
            this.billDateColumn.DataPropertyName = "date";
            resources.ApplyResources(this.billDateColumn, "billDateColumn");
            this.billDateColumn.Name = "billDateColumn";
            this.billDateColumn.ReadOnly = true;
            this.billDateColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // billAmountColumn
            // 
            this.billAmountColumn.DataPropertyName = "Total";
            dataGridViewCellStyle1.Format = "N2";
            this.billAmountColumn.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.billAmountColumn, "billAmountColumn");
            this.billAmountColumn.Name = "billAmountColumn";
            this.billAmountColumn.ReadOnly = true;
            this.billAmountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // paymentsAmountColumn
            // 
            this.paymentsAmountColumn.DataPropertyName = "PaymentsSum";
            dataGridViewCellStyle2.Format = "N2";
            this.paymentsAmountColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.paymentsAmountColumn, "paymentsAmountColumn");
            this.paymentsAmountColumn.Name = "paymentsAmountColumn";
            this.paymentsAmountColumn.ReadOnly = true;
            this.paymentsAmountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaplan_id
            // 
            this.mediaplan_id.DataPropertyName = "mediaplan_id";
            resources.ApplyResources(this.mediaplan_id, "mediaplan_id");
            this.mediaplan_id.Name = "mediaplan_id";
            this.mediaplan_id.ReadOnly = true;
            this.mediaplan_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // organization_id
            // 
            this.organization_id.DataPropertyName = "organization_id";
            resources.ApplyResources(this.organization_id, "organization_id");
            this.organization_id.Name = "organization_id";
            this.organization_id.ReadOnly = true;
            // 
            // gridContextMenu4
            // 
            resources.ApplyResources(this.gridContextMenu4, "gridContextMenu4");
            this.gridContextMenu4.Name = "gridContextMenu4";
            this.gridContextMenu4.ToolStrip = this.toolStrip3;
            this.toolTip.SetToolTip(this.gridContextMenu4, resources.GetString("gridContextMenu4.ToolTip"));
            // 
            // toolStrip3
            // 
            resources.ApplyResources(this.toolStrip3, "toolStrip3");
            this.toolStrip3.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.accountsFilterStrBtn,
            this.toolStripLabel6,
            this.ReporttoolStripButton,
            this.removeAccountStrBtn,
            this.changeAccountStrBtn,
            this.addAccountStrBtn,
            this.toolStripLabel7});
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip.SetToolTip(this.toolStrip3, resources.GetString("toolStrip3.ToolTip"));
            // 
            // accountsFilterStrBtn
            // 
            resources.ApplyResources(this.accountsFilterStrBtn, "accountsFilterStrBtn");
            this.accountsFilterStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.accountsFilterStrBtn.Image = global::MediaPlanner.Properties.Resources.bill_filter;
            this.accountsFilterStrBtn.Name = "accountsFilterStrBtn";
            this.accountsFilterStrBtn.Click += new System.EventHandler(this.acountFilterStrBtn_Click);
            // 
            // toolStripLabel6
            // 
            resources.ApplyResources(this.toolStripLabel6, "toolStripLabel6");
            this.toolStripLabel6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripLabel6.Name = "toolStripLabel6";
            // 
            // ReporttoolStripButton
            // 
            resources.ApplyResources(this.ReporttoolStripButton, "ReporttoolStripButton");
            this.ReporttoolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ReporttoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ReporttoolStripButton.Image = global::MediaPlanner.Properties.Resources.bill_report;
            this.ReporttoolStripButton.Name = "ReporttoolStripButton";
            this.ReporttoolStripButton.Click += new System.EventHandler(this.ReporttoolStripButton_Click);
            // 
            // removeAccountStrBtn
            // 
            resources.ApplyResources(this.removeAccountStrBtn, "removeAccountStrBtn");
            this.removeAccountStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removeAccountStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeAccountStrBtn.Image = global::MediaPlanner.Properties.Resources.bill_delete;
            this.removeAccountStrBtn.Name = "removeAccountStrBtn";
            this.removeAccountStrBtn.Click += new System.EventHandler(this.removeBillButton_Click);
            // 
            // changeAccountStrBtn
            // 
            resources.ApplyResources(this.changeAccountStrBtn, "changeAccountStrBtn");
            this.changeAccountStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeAccountStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeAccountStrBtn.Image = global::MediaPlanner.Properties.Resources.bill_edit;
            this.changeAccountStrBtn.Name = "changeAccountStrBtn";
            this.changeAccountStrBtn.Click += new System.EventHandler(this.changeBillButton_Click);
            // 
            // addAccountStrBtn
            // 
            resources.ApplyResources(this.addAccountStrBtn, "addAccountStrBtn");
            this.addAccountStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addAccountStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addAccountStrBtn.Image = global::MediaPlanner.Properties.Resources.bill_add;
            this.addAccountStrBtn.Name = "addAccountStrBtn";
            this.addAccountStrBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // toolStripLabel7
            // 
            resources.ApplyResources(this.toolStripLabel7, "toolStripLabel7");
            this.toolStripLabel7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripLabel7.Name = "toolStripLabel7";
            // 
            // paymentGrid
            // 
            resources.ApplyResources(this.paymentGrid, "paymentGrid");
            this.paymentGrid.AllowUserToAddRows = false;
            this.paymentGrid.AllowUserToDeleteRows = false;
            this.paymentGrid.AllowUserToOrderColumns = true;
            this.paymentGrid.AutoGenerateColumns = false;
            this.paymentGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.paymentGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.paymentGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.paymentIdColumn,
            this.accountNumber,
            this.payment_date,
            this.price,
            this.order_number});
            this.paymentGrid.ContextMenuStrip = this.gridContextMenu5;
            this.paymentGrid.DataSource = this.bindingSourcePayments;
            this.paymentGrid.DefaultSortedColumn = "";
            this.paymentGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.paymentGrid.MultiSelect = false;
            this.paymentGrid.Name = "paymentGrid";
            this.paymentGrid.ReadOnly = true;
            this.paymentGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.toolTip.SetToolTip(this.paymentGrid, resources.GetString("paymentGrid.ToolTip"));
            this.paymentGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.paymentGrid_CellDoubleClick);
            this.paymentGrid.SelectionChanged += new System.EventHandler(this.paymentGrid_SelectionChanged);
            this.paymentGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.paymentGrid_KeyDown);
            // 
            // paymentIdColumn
            // 
            this.paymentIdColumn.DataPropertyName = "id";
            this.paymentIdColumn.FilterType = storm.controls.FilterType.Single;
            resources.ApplyResources(this.paymentIdColumn, "paymentIdColumn");
            this.paymentIdColumn.Name = "paymentIdColumn";
            this.paymentIdColumn.ReadOnly = true;
            this.paymentIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // accountNumber
            // 
            this.accountNumber.DataPropertyName = "account_number";
            this.accountNumber.FilterType = storm.controls.FilterType.Single;
            resources.ApplyResources(this.accountNumber, "accountNumber");
            this.accountNumber.Name = "accountNumber";
            this.accountNumber.ReadOnly = true;
            this.accountNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // payment_date
            // 
            this.payment_date.DataPropertyName = "payment_date";
            this.payment_date.FilterType = storm.controls.FilterType.Single;
            resources.ApplyResources(this.payment_date, "payment_date");
            this.payment_date.Name = "payment_date";
            this.payment_date.ReadOnly = true;
            this.payment_date.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // price
            // 
            this.price.DataPropertyName = "price";
            dataGridViewCellStyle3.Format = "N2";
            this.price.DefaultCellStyle = dataGridViewCellStyle3;
            this.price.FilterType = storm.controls.FilterType.Single;
            resources.ApplyResources(this.price, "price");
            this.price.Name = "price";
            this.price.ReadOnly = true;
            this.price.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // order_number
            // 
            this.order_number.DataPropertyName = "order_number";
            this.order_number.FilterType = storm.controls.FilterType.Single;
            resources.ApplyResources(this.order_number, "order_number");
            this.order_number.Name = "order_number";
            this.order_number.ReadOnly = true;
            this.order_number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // gridContextMenu5
            // 
            resources.ApplyResources(this.gridContextMenu5, "gridContextMenu5");
            this.gridContextMenu5.Name = "gridContextMenu5";
            this.gridContextMenu5.ToolStrip = this.toolStrip2;
            this.toolTip.SetToolTip(this.gridContextMenu5, resources.GetString("gridContextMenu5.ToolTip"));
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.paymentFilterStrToolStripBtn,
            this.toolStripLabel3,
            this.removePaymentStrBtn,
            this.changePaymentStrBtn,
            this.addPaymentStrBtn,
            this.toolStripLabel4});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip.SetToolTip(this.toolStrip2, resources.GetString("toolStrip2.ToolTip"));
            // 
            // paymentFilterStrToolStripBtn
            // 
            resources.ApplyResources(this.paymentFilterStrToolStripBtn, "paymentFilterStrToolStripBtn");
            this.paymentFilterStrToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.paymentFilterStrToolStripBtn.Image = global::MediaPlanner.Properties.Resources.bill_filter1;
            this.paymentFilterStrToolStripBtn.Name = "paymentFilterStrToolStripBtn";
            this.paymentFilterStrToolStripBtn.Click += new System.EventHandler(this.filterBtn_Click);
            // 
            // toolStripLabel3
            // 
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripLabel3.Name = "toolStripLabel3";
            // 
            // removePaymentStrBtn
            // 
            resources.ApplyResources(this.removePaymentStrBtn, "removePaymentStrBtn");
            this.removePaymentStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removePaymentStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removePaymentStrBtn.Name = "removePaymentStrBtn";
            this.removePaymentStrBtn.Click += new System.EventHandler(this.removePaymentBtn_Click);
            // 
            // changePaymentStrBtn
            // 
            resources.ApplyResources(this.changePaymentStrBtn, "changePaymentStrBtn");
            this.changePaymentStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changePaymentStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changePaymentStrBtn.Image = global::MediaPlanner.Properties.Resources.edit_payment;
            this.changePaymentStrBtn.Name = "changePaymentStrBtn";
            this.changePaymentStrBtn.Click += new System.EventHandler(this.changePaymentBtn_Click);
            // 
            // addPaymentStrBtn
            // 
            resources.ApplyResources(this.addPaymentStrBtn, "addPaymentStrBtn");
            this.addPaymentStrBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addPaymentStrBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPaymentStrBtn.Image = global::MediaPlanner.Properties.Resources.add_payment;
            this.addPaymentStrBtn.Name = "addPaymentStrBtn";
            this.addPaymentStrBtn.Click += new System.EventHandler(this.addPaymentBtn_Click);
            // 
            // toolStripLabel4
            // 
            resources.ApplyResources(this.toolStripLabel4, "toolStripLabel4");
            this.toolStripLabel4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripLabel4.Name = "toolStripLabel4";
            // 
            // splitter2
            // 
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            this.toolTip.SetToolTip(this.splitter2, resources.GetString("splitter2.ToolTip"));
            // 
            // contactInfoBox
            // 
            resources.ApplyResources(this.contactInfoBox, "contactInfoBox");
            this.contactInfoBox.BackColor = System.Drawing.SystemColors.Control;
            this.contactInfoBox.Controls.Add(this.contactsTextBox);
            this.contactInfoBox.Name = "contactInfoBox";
            this.contactInfoBox.TabStop = false;
            this.toolTip.SetToolTip(this.contactInfoBox, resources.GetString("contactInfoBox.ToolTip"));
            // 
            // contactsTextBox
            // 
            resources.ApplyResources(this.contactsTextBox, "contactsTextBox");
            this.contactsTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.contactsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.contactsTextBox.Name = "contactsTextBox";
            this.contactsTextBox.ReadOnly = true;
            this.toolTip.SetToolTip(this.contactsTextBox, resources.GetString("contactsTextBox.ToolTip"));
            // 
            // popupMenuStrip
            // 
            resources.ApplyResources(this.popupMenuStrip, "popupMenuStrip");
            this.popupMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.frequencesMenuItem,
            this.viewingGridsToolStripMenuItem,
            this.rateShedulesToolStripMenuItem,
            this.managersToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.localSettingsToolStripMenuItem,
            this.reportsToolStripMenuItem,
            this.toolStripSeparator3,
            this.addScheduleMenuItem,
            this.extractScheduleMenuItem,
            this.ChangeSchedulesMenuItem,
            this.mpTransformMenuItem,
            this.refreshToolStripMenuItem,
            this.toolStripSeparator7,
            this.closeDayToolStripMenuItem,
            this.releaseControlMenuItem,
            this.relocatingSpotsMenuItem,
            this.checkMediaplansMenuItem,
            this.FilesControlMenuItem,
            this.toolStripSeparator8,
            this.ReferentialIntegrityToolStripMenuItem});
            this.popupMenuStrip.Name = "popupMenuStrip";
            this.toolTip.SetToolTip(this.popupMenuStrip, resources.GetString("popupMenuStrip.ToolTip"));
            // 
            // frequencesMenuItem
            // 
            resources.ApplyResources(this.frequencesMenuItem, "frequencesMenuItem");
            this.frequencesMenuItem.Name = "frequencesMenuItem";
            this.frequencesMenuItem.Click += new System.EventHandler(this.frequenciesMenuItem_Click);
            // 
            // viewingGridsToolStripMenuItem
            // 
            resources.ApplyResources(this.viewingGridsToolStripMenuItem, "viewingGridsToolStripMenuItem");
            this.viewingGridsToolStripMenuItem.Name = "viewingGridsToolStripMenuItem";
            this.viewingGridsToolStripMenuItem.Click += new System.EventHandler(this.viewingGridsToolStripMenuItem_Click);
            // 
            // rateShedulesToolStripMenuItem
            // 
            resources.ApplyResources(this.rateShedulesToolStripMenuItem, "rateShedulesToolStripMenuItem");
            this.rateShedulesToolStripMenuItem.Name = "rateShedulesToolStripMenuItem";
            this.rateShedulesToolStripMenuItem.Click += new System.EventHandler(this.rateShedulesToolStripMenuItem_Click);
            // 
            // managersToolStripMenuItem
            // 
            resources.ApplyResources(this.managersToolStripMenuItem, "managersToolStripMenuItem");
            this.managersToolStripMenuItem.Name = "managersToolStripMenuItem";
            this.managersToolStripMenuItem.Click += new System.EventHandler(this.managersToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // localSettingsToolStripMenuItem
            // 
            resources.ApplyResources(this.localSettingsToolStripMenuItem, "localSettingsToolStripMenuItem");
            this.localSettingsToolStripMenuItem.Name = "localSettingsToolStripMenuItem";
            this.localSettingsToolStripMenuItem.Click += new System.EventHandler(this.localSettingsToolStripMenuItem_Click);
            // 
            // reportsToolStripMenuItem
            // 
            resources.ApplyResources(this.reportsToolStripMenuItem, "reportsToolStripMenuItem");
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // addScheduleMenuItem
            // 
            resources.ApplyResources(this.addScheduleMenuItem, "addScheduleMenuItem");
            this.addScheduleMenuItem.Name = "addScheduleMenuItem";
            this.addScheduleMenuItem.Click += new System.EventHandler(this.AddScheduleMenuItem_Click);
            // 
            // extractScheduleMenuItem
            // 
            resources.ApplyResources(this.extractScheduleMenuItem, "extractScheduleMenuItem");
            this.extractScheduleMenuItem.Name = "extractScheduleMenuItem";
            this.extractScheduleMenuItem.Click += new System.EventHandler(this.extractScheduleMenuItem_Click);
            // 
            // ChangeSchedulesMenuItem
            // 
            resources.ApplyResources(this.ChangeSchedulesMenuItem, "ChangeSchedulesMenuItem");
            this.ChangeSchedulesMenuItem.Name = "ChangeSchedulesMenuItem";
            this.ChangeSchedulesMenuItem.Click += new System.EventHandler(this.ChangeSchedulesMenuItem_Click);
            // 
            // mpTransformMenuItem
            // 
            resources.ApplyResources(this.mpTransformMenuItem, "mpTransformMenuItem");
            this.mpTransformMenuItem.Name = "mpTransformMenuItem";
            this.mpTransformMenuItem.Click += new System.EventHandler(this.mpTransformMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // closeDayToolStripMenuItem
            // 
            resources.ApplyResources(this.closeDayToolStripMenuItem, "closeDayToolStripMenuItem");
            this.closeDayToolStripMenuItem.Name = "closeDayToolStripMenuItem";
            this.closeDayToolStripMenuItem.Click += new System.EventHandler(this.closeDayToolStripMenuItem_Click);
            // 
            // releaseControlMenuItem
            // 
            resources.ApplyResources(this.releaseControlMenuItem, "releaseControlMenuItem");
            this.releaseControlMenuItem.Name = "releaseControlMenuItem";
            this.releaseControlMenuItem.Click += new System.EventHandler(this.releaseControlMenuItem_Click);
            // 
            // relocatingSpotsMenuItem
            // 
            resources.ApplyResources(this.relocatingSpotsMenuItem, "relocatingSpotsMenuItem");
            this.relocatingSpotsMenuItem.Name = "relocatingSpotsMenuItem";
            this.relocatingSpotsMenuItem.Click += new System.EventHandler(this.relocatingSpotsMenuItem_Click);
            // 
            // checkMediaplansMenuItem
            // 
            resources.ApplyResources(this.checkMediaplansMenuItem, "checkMediaplansMenuItem");
            this.checkMediaplansMenuItem.Name = "checkMediaplansMenuItem";
            this.checkMediaplansMenuItem.Click += new System.EventHandler(this.checkMediaplansMenuItem_Click);
            // 
            // FilesControlMenuItem
            // 
            resources.ApplyResources(this.FilesControlMenuItem, "FilesControlMenuItem");
            this.FilesControlMenuItem.Name = "FilesControlMenuItem";
            this.FilesControlMenuItem.Click += new System.EventHandler(this.FilesControlMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // ReferentialIntegrityToolStripMenuItem
            // 
            resources.ApplyResources(this.ReferentialIntegrityToolStripMenuItem, "ReferentialIntegrityToolStripMenuItem");
            this.ReferentialIntegrityToolStripMenuItem.Name = "ReferentialIntegrityToolStripMenuItem";
            this.ReferentialIntegrityToolStripMenuItem.Click += new System.EventHandler(this.DoReferentialIntegrity);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.dateTimeLabel);
            this.topPanel.Controls.Add(this.popupMenuButton);
            this.topPanel.Name = "topPanel";
            this.toolTip.SetToolTip(this.topPanel, resources.GetString("topPanel.ToolTip"));
            // 
            // dateTimeLabel
            // 
            resources.ApplyResources(this.dateTimeLabel, "dateTimeLabel");
            this.dateTimeLabel.Name = "dateTimeLabel";
            this.toolTip.SetToolTip(this.dateTimeLabel, resources.GetString("dateTimeLabel.ToolTip"));
            // 
            // popupMenuButton
            // 
            resources.ApplyResources(this.popupMenuButton, "popupMenuButton");
            this.popupMenuButton.Name = "popupMenuButton";
            this.toolTip.SetToolTip(this.popupMenuButton, resources.GetString("popupMenuButton.ToolTip"));
            this.popupMenuButton.UseVisualStyleBackColor = true;
            this.popupMenuButton.Click += new System.EventHandler(this.popupMenuButton_Click);
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripLabel2
            // 
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // toolStripButton7
            // 
            resources.ApplyResources(this.toolStripButton7, "toolStripButton7");
            this.toolStripButton7.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Name = "toolStripButton7";
            // 
            // toolStripSeparator6
            // 
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // toolStripButton8
            // 
            resources.ApplyResources(this.toolStripButton8, "toolStripButton8");
            this.toolStripButton8.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Name = "toolStripButton8";
            // 
            // toolStripButton9
            // 
            resources.ApplyResources(this.toolStripButton9, "toolStripButton9");
            this.toolStripButton9.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton9.Name = "toolStripButton9";
            // 
            // toolStripDropDownButton2
            // 
            resources.ApplyResources(this.toolStripDropDownButton2, "toolStripDropDownButton2");
            this.toolStripDropDownButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            // 
            // toolStripMenuItem4
            // 
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // toolStripMenuItem5
            // 
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // toolStripMenuItem6
            // 
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // toolStripButton10
            // 
            resources.ApplyResources(this.toolStripButton10, "toolStripButton10");
            this.toolStripButton10.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton10.Name = "toolStripButton10";
            // 
            // toolStripLabel5
            // 
            resources.ApplyResources(this.toolStripLabel5, "toolStripLabel5");
            this.toolStripLabel5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripLabel5.Name = "toolStripLabel5";
            // 
            // mediaPlanIdColumn
            // 
            this.mediaPlanIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.mediaPlanIdColumn, "mediaPlanIdColumn");
            this.mediaPlanIdColumn.Name = "mediaPlanIdColumn";
            this.mediaPlanIdColumn.ReadOnly = true;
            this.mediaPlanIdColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.mediaPlanIdColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaplanNameColumn
            // 
            this.mediaplanNameColumn.DataPropertyName = "name";
            this.mediaplanNameColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.mediaplanNameColumn, "mediaplanNameColumn");
            this.mediaplanNameColumn.Name = "mediaplanNameColumn";
            this.mediaplanNameColumn.ReadOnly = true;
            this.mediaplanNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // nameDetailedColumn
            // 
            this.nameDetailedColumn.DataPropertyName = "name_detailed";
            this.nameDetailedColumn.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.nameDetailedColumn, "nameDetailedColumn");
            this.nameDetailedColumn.Name = "nameDetailedColumn";
            this.nameDetailedColumn.ReadOnly = true;
            this.nameDetailedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dateBeginColumn
            // 
            this.dateBeginColumn.DataPropertyName = "begin_date";
            this.dateBeginColumn.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.dateBeginColumn, "dateBeginColumn");
            this.dateBeginColumn.Name = "dateBeginColumn";
            this.dateBeginColumn.ReadOnly = true;
            this.dateBeginColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dateEndColumn
            // 
            this.dateEndColumn.DataPropertyName = "end_date";
            this.dateEndColumn.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.dateEndColumn, "dateEndColumn");
            this.dateEndColumn.Name = "dateEndColumn";
            this.dateEndColumn.ReadOnly = true;
            this.dateEndColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dateCreationColumn
            // 
            this.dateCreationColumn.DataPropertyName = "creation_date";
            this.dateCreationColumn.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.dateCreationColumn, "dateCreationColumn");
            this.dateCreationColumn.Name = "dateCreationColumn";
            this.dateCreationColumn.ReadOnly = true;
            this.dateCreationColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dateCreationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dateModificationColumn
            // 
            this.dateModificationColumn.DataPropertyName = "modify_date";
            this.dateModificationColumn.FilterType = storm.controls.FilterType.DateTime;
            resources.ApplyResources(this.dateModificationColumn, "dateModificationColumn");
            this.dateModificationColumn.Name = "dateModificationColumn";
            this.dateModificationColumn.ReadOnly = true;
            this.dateModificationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaPlanFrequencyColumn
            // 
            this.mediaPlanFrequencyColumn.DataPropertyName = "sheduleName";
            this.mediaPlanFrequencyColumn.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.mediaPlanFrequencyColumn, "mediaPlanFrequencyColumn");
            this.mediaPlanFrequencyColumn.Name = "mediaPlanFrequencyColumn";
            this.mediaPlanFrequencyColumn.ReadOnly = true;
            this.mediaPlanFrequencyColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Schedules
            // 
            this.Schedules.DataPropertyName = "schedules_text_list";
            this.Schedules.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.Schedules, "Schedules");
            this.Schedules.Name = "Schedules";
            this.Schedules.ReadOnly = true;
            this.Schedules.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Schedules.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaPlanStatusColumn
            // 
            this.mediaPlanStatusColumn.DataPropertyName = "status";
            this.mediaPlanStatusColumn.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.mediaPlanStatusColumn, "mediaPlanStatusColumn");
            this.mediaPlanStatusColumn.Name = "mediaPlanStatusColumn";
            this.mediaPlanStatusColumn.ReadOnly = true;
            this.mediaPlanStatusColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // mediaPlanCostColumn
            // 
            this.mediaPlanCostColumn.DataPropertyName = "cost";
            dataGridViewCellStyle4.Format = "N2";
            this.mediaPlanCostColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.mediaPlanCostColumn.FilterType = storm.controls.FilterType.Range;
            resources.ApplyResources(this.mediaPlanCostColumn, "mediaPlanCostColumn");
            this.mediaPlanCostColumn.Name = "mediaPlanCostColumn";
            this.mediaPlanCostColumn.ReadOnly = true;
            this.mediaPlanCostColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // ReleasedCost
            // 
            this.ReleasedCost.DataPropertyName = "releasedCost";
            dataGridViewCellStyle5.Format = "N2";
            this.ReleasedCost.DefaultCellStyle = dataGridViewCellStyle5;
            this.ReleasedCost.FilterType = storm.controls.FilterType.Range;
            resources.ApplyResources(this.ReleasedCost, "ReleasedCost");
            this.ReleasedCost.Name = "ReleasedCost";
            this.ReleasedCost.ReadOnly = true;
            this.ReleasedCost.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Bills
            // 
            this.Bills.DataPropertyName = "bills";
            resources.ApplyResources(this.Bills, "Bills");
            this.Bills.Name = "Bills";
            this.Bills.ReadOnly = true;
            this.Bills.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Payments
            // 
            this.Payments.DataPropertyName = "payments";
            dataGridViewCellStyle6.Format = "N2";
            this.Payments.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.Payments, "Payments");
            this.Payments.Name = "Payments";
            this.Payments.ReadOnly = true;
            this.Payments.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // PaymentWay
            // 
            this.PaymentWay.DataPropertyName = "payment_way";
            this.PaymentWay.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.PaymentWay, "PaymentWay");
            this.PaymentWay.Name = "PaymentWay";
            this.PaymentWay.ReadOnly = true;
            this.PaymentWay.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Covenantee
            // 
            this.Covenantee.DataPropertyName = "covenantee";
            resources.ApplyResources(this.Covenantee, "Covenantee");
            this.Covenantee.Name = "Covenantee";
            this.Covenantee.ReadOnly = true;
            this.Covenantee.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Balance
            // 
            this.Balance.DataPropertyName = "balance";
            dataGridViewCellStyle7.Format = "N2";
            this.Balance.DefaultCellStyle = dataGridViewCellStyle7;
            this.Balance.FilterType = storm.controls.FilterType.Range;
            resources.ApplyResources(this.Balance, "Balance");
            this.Balance.Name = "Balance";
            this.Balance.ReadOnly = true;
            this.Balance.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // User
            // 
            this.User.DataPropertyName = "userName";
            this.User.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.User, "User");
            this.User.Name = "User";
            this.User.ReadOnly = true;
            this.User.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // MediaplanType
            // 
            this.MediaplanType.DataPropertyName = "type";
            this.MediaplanType.FilterType = storm.controls.FilterType.Multiple;
            resources.ApplyResources(this.MediaplanType, "MediaplanType");
            this.MediaplanType.Name = "MediaplanType";
            this.MediaplanType.ReadOnly = true;
            this.MediaplanType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.MediaplanType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // description
            // 
            this.description.DataPropertyName = "description";
            resources.ApplyResources(this.description, "description");
            this.description.Name = "description";
            this.description.ReadOnly = true;
            this.description.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // spots_count
            // 
            this.spots_count.DataPropertyName = "spots_count";
            resources.ApplyResources(this.spots_count, "spots_count");
            this.spots_count.Name = "spots_count";
            this.spots_count.ReadOnly = true;
            this.spots_count.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.spots_count.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // TariffScale
            // 
            this.TariffScale.DataPropertyName = "tariff_scale_text_list";
            this.TariffScale.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.TariffScale, "TariffScale");
            this.TariffScale.Name = "TariffScale";
            this.TariffScale.ReadOnly = true;
            this.TariffScale.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // MediaPlannerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topBottomSplitContainer);
            this.Controls.Add(this.topPanel);
            this.DoubleBuffered = true;
            this.Name = "MediaPlannerControl";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.MediaPlannerControl_Load);
            this.topBottomSplitContainer.Panel1.ResumeLayout(false);
            this.topBottomSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.topBottomSplitContainer)).EndInit();
            this.topBottomSplitContainer.ResumeLayout(false);
            this.mediaplansPanel.ResumeLayout(false);
            this.mediaplansPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mediaplansGrid)).EndInit();
            this.mediaplanToolStrip.ResumeLayout(false);
            this.mediaplanToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMediaPlans)).EndInit();
            this.counterpartiesPanel.ResumeLayout(false);
            this.counterpartiesPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.covenanteesGrid)).EndInit();
            this.covenanteesToolStrip.ResumeLayout(false);
            this.covenanteesToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceCovenantees)).EndInit();
            this.trailersTabControl.ResumeLayout(false);
            this.trailersTabPage.ResumeLayout(false);
            this.trailersTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersBindingSource)).EndInit();
            this.paymentsTabPage.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.accountsGrid)).EndInit();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGrid)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePayments)).EndInit();
            this.contactInfoBox.ResumeLayout(false);
            this.contactInfoBox.PerformLayout();
            this.popupMenuStrip.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
