namespace MediaPlanner.Forms
{
    partial class AdvertisingScheduleForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvertisingScheduleForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.MainContainer = new System.Windows.Forms.SplitContainer();
            this.LeftSplitContainer = new System.Windows.Forms.SplitContainer();
            this.MediaplanToolStrip = new System.Windows.Forms.ToolStrip();
            this.mediaplanToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.mediaplanFilterLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mediaPlanExtractScheduleBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mediaPlanAirCertificateReportBtn = new System.Windows.Forms.ToolStripButton();
            this.mediaPlanReportToolStripBtn = new System.Windows.Forms.ToolStripButton();
            this.changeMediaplanToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.clearFiltersBtn = new System.Windows.Forms.ToolStripButton();
            this.armourMpBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.approveMpBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.airMpBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.blockedMpBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.MediaPlansBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.SpotsToolStrip = new System.Windows.Forms.ToolStrip();
            this.filterSpotsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.removeTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.createSpotCopyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeFederalSpot = new System.Windows.Forms.ToolStripButton();
            this.changeTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.addTrailerBtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.addTrailerMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.playTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SpotsGridBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.RightSplitContainer = new System.Windows.Forms.SplitContainer();
            this.colorComboBoxConflicts = new storm.controls.ColorComboBoxEx();
            this.GridsToolStrip = new System.Windows.Forms.ToolStrip();
            this.advertisingBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.newsBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.showBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.musicBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.untypedBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.onlyFilledRowsBtn = new System.Windows.Forms.ToolStripButton();
            this.showConflictButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.BlockOccupationBtn = new System.Windows.Forms.ToolStripButton();
            this.BlockFreeSecondsOccupationBtn = new System.Windows.Forms.ToolStripButton();
            this.BlockFillSecondsOccupationBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.addSpotToVerticalGrid = new System.Windows.Forms.ToolStripButton();
            this.removeSpotFromVerticalGrid = new System.Windows.Forms.ToolStripButton();
            this.playSpotInVerticalGrid = new System.Windows.Forms.ToolStripButton();
            this.openSpotPropertiesOnVerticalGrid = new System.Windows.Forms.ToolStripButton();
            this.openMediaplanForSpotOnVerticalGrid = new System.Windows.Forms.ToolStripButton();
            this.VerticalGrid = new SourceGrid.Grid();
            this.HorizontalGrid = new SourceGrid.Grid();
            this.ConflictsList = new System.Windows.Forms.ListView();
            this.HorizontalGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.planningGrid1 = new storm.controls.planningGrid.PlanningGrid();
            this.NetworkNameTextbox = new System.Windows.Forms.TextBox();
            this.ScheduleNameTextbox = new System.Windows.Forms.TextBox();
            this.ChangeScheduleBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SettingsButton = new System.Windows.Forms.Button();
            this.prevDateBtn = new System.Windows.Forms.Button();
            this.nextDateBtn = new System.Windows.Forms.Button();
            this.SaveAndExitBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CurrentDateLabel = new System.Windows.Forms.Label();
            this.HorizontalGridSmallContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.VerticalGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MainFormMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConflictsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CloseDayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ControlPanelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BlockFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateUITimer = new System.Windows.Forms.Timer(this.components);
            this.AdvertisingMediaplansGrid = new storm.controls.DataGridViewEx();
            this.mediaPlanIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplanNameColumn2 = new storm.controls.DataGridViewTextBoxColumnEx();
            this.mediaPlanStatusColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.PaymentWay = new storm.controls.DataGridViewColoredColumn();
            this.spotExists = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Covenantee = new storm.controls.DataGridViewTextBoxColumnEx();
            this.Balance = new storm.controls.DataGridViewTextBoxColumnEx();
            this.User = new storm.controls.DataGridViewTextBoxColumnEx();
            this.description = new storm.controls.DataGridViewTextBoxColumnEx();
            this.MediaplanType = new storm.controls.DataGridViewImagedColumn();
            this.Schedules = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Editor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplanTypeId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplanStatusId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paymentWayId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PaymentColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplansContextMenu = new GridContextMenu();
            this.SpotsGrid = new storm.controls.DataGridViewEx();
            this.spotsContextMenu = new GridContextMenu();
            this.trailerNumberColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailersDbId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlanIdentifier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trailerTextColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailerLengthColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.trailerTypeColumn = new storm.controls.DataGridViewTextBoxColumnEx();
            this.PlaceWay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpotLinkType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userAttrActivity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userAttrVoice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spotsCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaPlanColum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.externalPhsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaPlanNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.MainContainer)).BeginInit();
            this.MainContainer.Panel1.SuspendLayout();
            this.MainContainer.Panel2.SuspendLayout();
            this.MainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftSplitContainer)).BeginInit();
            this.LeftSplitContainer.Panel1.SuspendLayout();
            this.LeftSplitContainer.Panel2.SuspendLayout();
            this.LeftSplitContainer.SuspendLayout();
            this.MediaplanToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlansBindingSource)).BeginInit();
            this.SpotsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpotsGridBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightSplitContainer)).BeginInit();
            this.RightSplitContainer.Panel1.SuspendLayout();
            this.RightSplitContainer.Panel2.SuspendLayout();
            this.RightSplitContainer.SuspendLayout();
            this.GridsToolStrip.SuspendLayout();
            this.MainFormMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvertisingMediaplansGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpotsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // MainContainer
            // 
            resources.ApplyResources(this.MainContainer, "MainContainer");
            this.MainContainer.Name = "MainContainer";
            // 
            // MainContainer.Panel1
            // 
            this.MainContainer.Panel1.Controls.Add(this.LeftSplitContainer);
            // 
            // MainContainer.Panel2
            // 
            this.MainContainer.Panel2.Controls.Add(this.RightSplitContainer);
            // 
            // LeftSplitContainer
            // 
            resources.ApplyResources(this.LeftSplitContainer, "LeftSplitContainer");
            this.LeftSplitContainer.Name = "LeftSplitContainer";
            // 
            // LeftSplitContainer.Panel1
            // 
            this.LeftSplitContainer.Panel1.Controls.Add(this.AdvertisingMediaplansGrid);
            this.LeftSplitContainer.Panel1.Controls.Add(this.MediaplanToolStrip);
            // 
            // LeftSplitContainer.Panel2
            // 
            this.LeftSplitContainer.Panel2.Controls.Add(this.SpotsGrid);
            this.LeftSplitContainer.Panel2.Controls.Add(this.SpotsToolStrip);
            // 
            // MediaplanToolStrip
            // 
            this.MediaplanToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.MediaplanToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MediaplanToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mediaplanToolStripLabel,
            this.mediaplanFilterLabel,
            this.toolStripSeparator4,
            this.mediaPlanExtractScheduleBtn,
            this.toolStripSeparator5,
            this.mediaPlanAirCertificateReportBtn,
            this.mediaPlanReportToolStripBtn,
            toolStripSeparator2,
            this.changeMediaplanToolStripButton,
            this.clearFiltersBtn,
            this.armourMpBtnFilter,
            this.approveMpBtnFilter,
            this.airMpBtnFilter,
            this.blockedMpBtnFilter});
            resources.ApplyResources(this.MediaplanToolStrip, "MediaplanToolStrip");
            this.MediaplanToolStrip.Name = "MediaplanToolStrip";
            this.MediaplanToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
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
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // mediaPlanExtractScheduleBtn
            // 
            this.mediaPlanExtractScheduleBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mediaPlanExtractScheduleBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mediaPlanExtractScheduleBtn, "mediaPlanExtractScheduleBtn");
            this.mediaPlanExtractScheduleBtn.Image = global::MediaPlanner.Properties.Resources.move_mp;
            this.mediaPlanExtractScheduleBtn.Name = "mediaPlanExtractScheduleBtn";
            this.mediaPlanExtractScheduleBtn.Click += new System.EventHandler(this.mediaPlanExtractScheduleBtn_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // mediaPlanAirCertificateReportBtn
            // 
            this.mediaPlanAirCertificateReportBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mediaPlanAirCertificateReportBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mediaPlanAirCertificateReportBtn.Image = global::MediaPlanner.Properties.Resources.air_refrence;
            resources.ApplyResources(this.mediaPlanAirCertificateReportBtn, "mediaPlanAirCertificateReportBtn");
            this.mediaPlanAirCertificateReportBtn.Name = "mediaPlanAirCertificateReportBtn";
            this.mediaPlanAirCertificateReportBtn.Click += new System.EventHandler(this.mediaPlanAirCertificateReportBtn_Click);
            // 
            // mediaPlanReportToolStripBtn
            // 
            this.mediaPlanReportToolStripBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mediaPlanReportToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.mediaPlanReportToolStripBtn, "mediaPlanReportToolStripBtn");
            this.mediaPlanReportToolStripBtn.Name = "mediaPlanReportToolStripBtn";
            this.mediaPlanReportToolStripBtn.Click += new System.EventHandler(this.mediaPlanReportToolStripBtn_Click);
            // 
            // changeMediaplanToolStripButton
            // 
            this.changeMediaplanToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeMediaplanToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.changeMediaplanToolStripButton, "changeMediaplanToolStripButton");
            this.changeMediaplanToolStripButton.Name = "changeMediaplanToolStripButton";
            this.changeMediaplanToolStripButton.Click += new System.EventHandler(this.changeMediaplanToolStripButton_Click);
            // 
            // clearFiltersBtn
            // 
            this.clearFiltersBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.clearFiltersBtn, "clearFiltersBtn");
            this.clearFiltersBtn.Name = "clearFiltersBtn";
            this.clearFiltersBtn.Click += new System.EventHandler(this.clearFiltersBtn_Click);
            // 
            // armourMpBtnFilter
            // 
            this.armourMpBtnFilter.CheckOnClick = true;
            this.armourMpBtnFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.armourMpBtnFilter, "armourMpBtnFilter");
            this.armourMpBtnFilter.Name = "armourMpBtnFilter";
            this.armourMpBtnFilter.CheckedChanged += new System.EventHandler(this.OnMediaplansFilterChanged);
            // 
            // approveMpBtnFilter
            // 
            this.approveMpBtnFilter.CheckOnClick = true;
            this.approveMpBtnFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.approveMpBtnFilter, "approveMpBtnFilter");
            this.approveMpBtnFilter.Name = "approveMpBtnFilter";
            this.approveMpBtnFilter.CheckedChanged += new System.EventHandler(this.OnMediaplansFilterChanged);
            // 
            // airMpBtnFilter
            // 
            this.airMpBtnFilter.Checked = true;
            this.airMpBtnFilter.CheckOnClick = true;
            this.airMpBtnFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.airMpBtnFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.airMpBtnFilter, "airMpBtnFilter");
            this.airMpBtnFilter.Name = "airMpBtnFilter";
            this.airMpBtnFilter.CheckedChanged += new System.EventHandler(this.OnMediaplansFilterChanged);
            // 
            // blockedMpBtnFilter
            // 
            this.blockedMpBtnFilter.CheckOnClick = true;
            this.blockedMpBtnFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.blockedMpBtnFilter, "blockedMpBtnFilter");
            this.blockedMpBtnFilter.Name = "blockedMpBtnFilter";
            this.blockedMpBtnFilter.CheckedChanged += new System.EventHandler(this.OnMediaplansFilterChanged);
            // 
            // SpotsToolStrip
            // 
            this.SpotsToolStrip.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.SpotsToolStrip, "SpotsToolStrip");
            this.SpotsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.SpotsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterSpotsButton,
            this.toolStripLabel2,
            this.removeTrailerToolStripButton,
            this.createSpotCopyToolStripButton,
            this.changeFederalSpot,
            this.changeTrailerToolStripButton,
            this.addTrailerBtn,
            this.playTrailerToolStripButton});
            this.SpotsToolStrip.Name = "SpotsToolStrip";
            this.SpotsToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // filterSpotsButton
            // 
            this.filterSpotsButton.Checked = true;
            this.filterSpotsButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterSpotsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterSpotsButton.Image = global::MediaPlanner.Properties.Resources.spots_filter;
            resources.ApplyResources(this.filterSpotsButton, "filterSpotsButton");
            this.filterSpotsButton.Name = "filterSpotsButton";
            this.filterSpotsButton.Click += new System.EventHandler(this.filterSpotsButton_Click);
            // 
            // toolStripLabel2
            // 
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // removeTrailerToolStripButton
            // 
            this.removeTrailerToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.removeTrailerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.removeTrailerToolStripButton, "removeTrailerToolStripButton");
            this.removeTrailerToolStripButton.Name = "removeTrailerToolStripButton";
            this.removeTrailerToolStripButton.Click += new System.EventHandler(this.removeTrailerToolStripButton_Click);
            // 
            // createSpotCopyToolStripButton
            // 
            this.createSpotCopyToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.createSpotCopyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.createSpotCopyToolStripButton, "createSpotCopyToolStripButton");
            this.createSpotCopyToolStripButton.Image = global::MediaPlanner.Properties.Resources.copy;
            this.createSpotCopyToolStripButton.Name = "createSpotCopyToolStripButton";
            this.createSpotCopyToolStripButton.Click += new System.EventHandler(this.createSpotCopyToolStripButton_Click);
            // 
            // changeFederalSpot
            // 
            this.changeFederalSpot.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeFederalSpot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.changeFederalSpot, "changeFederalSpot");
            this.changeFederalSpot.Image = global::MediaPlanner.Properties.Resources.replace;
            this.changeFederalSpot.Name = "changeFederalSpot";
            this.changeFederalSpot.Click += new System.EventHandler(this.changeFederalSpot_Click);
            // 
            // changeTrailerToolStripButton
            // 
            this.changeTrailerToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeTrailerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.changeTrailerToolStripButton, "changeTrailerToolStripButton");
            this.changeTrailerToolStripButton.Name = "changeTrailerToolStripButton";
            this.changeTrailerToolStripButton.Click += new System.EventHandler(this.changeTrailerToolStripButton_Click);
            // 
            // addTrailerBtn
            // 
            this.addTrailerBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addTrailerBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addTrailerBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addTrailerMenuItem1,
            this.addTrailerMenuItem2,
            this.addTrailerMenuItem3});
            resources.ApplyResources(this.addTrailerBtn, "addTrailerBtn");
            this.addTrailerBtn.Name = "addTrailerBtn";
            // 
            // addTrailerMenuItem1
            // 
            this.addTrailerMenuItem1.Name = "addTrailerMenuItem1";
            resources.ApplyResources(this.addTrailerMenuItem1, "addTrailerMenuItem1");
            // 
            // addTrailerMenuItem2
            // 
            this.addTrailerMenuItem2.Name = "addTrailerMenuItem2";
            resources.ApplyResources(this.addTrailerMenuItem2, "addTrailerMenuItem2");
            // 
            // addTrailerMenuItem3
            // 
            this.addTrailerMenuItem3.Name = "addTrailerMenuItem3";
            resources.ApplyResources(this.addTrailerMenuItem3, "addTrailerMenuItem3");
            // 
            // playTrailerToolStripButton
            // 
            this.playTrailerToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.playTrailerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.playTrailerToolStripButton, "playTrailerToolStripButton");
            this.playTrailerToolStripButton.Name = "playTrailerToolStripButton";
            this.playTrailerToolStripButton.Click += new System.EventHandler(this.playTrailerToolStripButton_Click);
            // 
            // RightSplitContainer
            // 
            resources.ApplyResources(this.RightSplitContainer, "RightSplitContainer");
            this.RightSplitContainer.Name = "RightSplitContainer";
            // 
            // RightSplitContainer.Panel1
            // 
            this.RightSplitContainer.Panel1.Controls.Add(this.colorComboBoxConflicts);
            this.RightSplitContainer.Panel1.Controls.Add(this.GridsToolStrip);
            this.RightSplitContainer.Panel1.Controls.Add(this.VerticalGrid);
            this.RightSplitContainer.Panel1.Controls.Add(this.HorizontalGrid);
            // 
            // RightSplitContainer.Panel2
            // 
            this.RightSplitContainer.Panel2.Controls.Add(this.ConflictsList);
            // 
            // colorComboBoxConflicts
            // 
            this.colorComboBoxConflicts.Color = System.Drawing.Color.Empty;
            this.colorComboBoxConflicts.DefaultColor = System.Drawing.Color.Empty;
            this.colorComboBoxConflicts.DefaultColorRepr = System.Drawing.Color.Empty;
            resources.ApplyResources(this.colorComboBoxConflicts, "colorComboBoxConflicts");
            this.colorComboBoxConflicts.Name = "colorComboBoxConflicts";
            this.colorComboBoxConflicts.SelectedIndex = -1;
            this.colorComboBoxConflicts.SelectedTag = null;
            // 
            // GridsToolStrip
            // 
            resources.ApplyResources(this.GridsToolStrip, "GridsToolStrip");
            this.GridsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.GridsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.advertisingBlocksBtn,
            this.newsBlocksBtn,
            this.showBlocksBtn,
            this.musicBlocksBtn,
            this.untypedBlocksBtn,
            this.onlyFilledRowsBtn,
            this.showConflictButton,
            this.toolStripSeparator1,
            this.BlockOccupationBtn,
            this.BlockFreeSecondsOccupationBtn,
            this.BlockFillSecondsOccupationBtn,
            this.toolStripSeparator3,
            this.addSpotToVerticalGrid,
            this.removeSpotFromVerticalGrid,
            this.playSpotInVerticalGrid,
            this.openSpotPropertiesOnVerticalGrid,
            this.openMediaplanForSpotOnVerticalGrid});
            this.GridsToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.GridsToolStrip.Name = "GridsToolStrip";
            this.GridsToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.GridsToolStrip.Stretch = true;
            // 
            // advertisingBlocksBtn
            // 
            this.advertisingBlocksBtn.Checked = true;
            this.advertisingBlocksBtn.CheckOnClick = true;
            this.advertisingBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.advertisingBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.advertisingBlocksBtn.Image = global::MediaPlanner.Properties.Resources.advertisment_ru;
            resources.ApplyResources(this.advertisingBlocksBtn, "advertisingBlocksBtn");
            this.advertisingBlocksBtn.Name = "advertisingBlocksBtn";
            this.advertisingBlocksBtn.CheckedChanged += new System.EventHandler(this.OnHorizonlaGridFilterChanged);
            this.advertisingBlocksBtn.Click += new System.EventHandler(this.advertisingBlocksBtn_Click);
            // 
            // newsBlocksBtn
            // 
            this.newsBlocksBtn.Checked = true;
            this.newsBlocksBtn.CheckOnClick = true;
            this.newsBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.newsBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newsBlocksBtn.Image = global::MediaPlanner.Properties.Resources.news_ru;
            resources.ApplyResources(this.newsBlocksBtn, "newsBlocksBtn");
            this.newsBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.newsBlocksBtn.Name = "newsBlocksBtn";
            this.newsBlocksBtn.CheckedChanged += new System.EventHandler(this.OnHorizonlaGridFilterChanged);
            this.newsBlocksBtn.Click += new System.EventHandler(this.advertisingBlocksBtn_Click);
            // 
            // showBlocksBtn
            // 
            this.showBlocksBtn.Checked = true;
            this.showBlocksBtn.CheckOnClick = true;
            this.showBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.showBlocksBtn.Image = global::MediaPlanner.Properties.Resources.blab_ru;
            resources.ApplyResources(this.showBlocksBtn, "showBlocksBtn");
            this.showBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.showBlocksBtn.Name = "showBlocksBtn";
            this.showBlocksBtn.CheckedChanged += new System.EventHandler(this.OnHorizonlaGridFilterChanged);
            this.showBlocksBtn.Click += new System.EventHandler(this.advertisingBlocksBtn_Click);
            // 
            // musicBlocksBtn
            // 
            this.musicBlocksBtn.Checked = true;
            this.musicBlocksBtn.CheckOnClick = true;
            this.musicBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.musicBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.musicBlocksBtn.Image = global::MediaPlanner.Properties.Resources.music_ru;
            resources.ApplyResources(this.musicBlocksBtn, "musicBlocksBtn");
            this.musicBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.musicBlocksBtn.Name = "musicBlocksBtn";
            this.musicBlocksBtn.CheckedChanged += new System.EventHandler(this.OnHorizonlaGridFilterChanged);
            this.musicBlocksBtn.Click += new System.EventHandler(this.advertisingBlocksBtn_Click);
            // 
            // untypedBlocksBtn
            // 
            this.untypedBlocksBtn.Checked = true;
            this.untypedBlocksBtn.CheckOnClick = true;
            this.untypedBlocksBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.untypedBlocksBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.untypedBlocksBtn, "untypedBlocksBtn");
            this.untypedBlocksBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.untypedBlocksBtn.Name = "untypedBlocksBtn";
            this.untypedBlocksBtn.CheckedChanged += new System.EventHandler(this.OnHorizonlaGridFilterChanged);
            this.untypedBlocksBtn.Click += new System.EventHandler(this.advertisingBlocksBtn_Click);
            // 
            // onlyFilledRowsBtn
            // 
            this.onlyFilledRowsBtn.CheckOnClick = true;
            this.onlyFilledRowsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.onlyFilledRowsBtn, "onlyFilledRowsBtn");
            this.onlyFilledRowsBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.onlyFilledRowsBtn.Name = "onlyFilledRowsBtn";
            this.onlyFilledRowsBtn.CheckedChanged += new System.EventHandler(this.OnEmptyBlockViewChanged);
            this.onlyFilledRowsBtn.Click += new System.EventHandler(this.onlyFilledRowsBtn_Click);
            // 
            // showConflictButton
            // 
            this.showConflictButton.CheckOnClick = true;
            this.showConflictButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.showConflictButton, "showConflictButton");
            this.showConflictButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.showConflictButton.Name = "showConflictButton";
            this.showConflictButton.CheckedChanged += new System.EventHandler(this.OnShowConflictsChanged);
            this.showConflictButton.Click += new System.EventHandler(this.showConflictButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(15, 0, 20, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // BlockOccupationBtn
            // 
            this.BlockOccupationBtn.Checked = true;
            this.BlockOccupationBtn.CheckOnClick = true;
            this.BlockOccupationBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.BlockOccupationBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BlockOccupationBtn.Image = global::MediaPlanner.Properties.Resources.show_numbers;
            resources.ApplyResources(this.BlockOccupationBtn, "BlockOccupationBtn");
            this.BlockOccupationBtn.Name = "BlockOccupationBtn";
            this.BlockOccupationBtn.CheckedChanged += new System.EventHandler(this.OnOccupationChecked);
            // 
            // BlockFreeSecondsOccupationBtn
            // 
            this.BlockFreeSecondsOccupationBtn.CheckOnClick = true;
            this.BlockFreeSecondsOccupationBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BlockFreeSecondsOccupationBtn.Image = global::MediaPlanner.Properties.Resources.show_seconds;
            resources.ApplyResources(this.BlockFreeSecondsOccupationBtn, "BlockFreeSecondsOccupationBtn");
            this.BlockFreeSecondsOccupationBtn.Name = "BlockFreeSecondsOccupationBtn";
            this.BlockFreeSecondsOccupationBtn.CheckedChanged += new System.EventHandler(this.OnOccupationChecked);
            // 
            // BlockFillSecondsOccupationBtn
            // 
            this.BlockFillSecondsOccupationBtn.CheckOnClick = true;
            this.BlockFillSecondsOccupationBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.BlockFillSecondsOccupationBtn.Image = global::MediaPlanner.Properties.Resources.show_filled_seconds;
            resources.ApplyResources(this.BlockFillSecondsOccupationBtn, "BlockFillSecondsOccupationBtn");
            this.BlockFillSecondsOccupationBtn.Name = "BlockFillSecondsOccupationBtn";
            this.BlockFillSecondsOccupationBtn.CheckedChanged += new System.EventHandler(this.OnOccupationChecked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(15, 0, 20, 0);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // addSpotToVerticalGrid
            // 
            this.addSpotToVerticalGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addSpotToVerticalGrid.Image = global::MediaPlanner.Properties.Resources.add;
            resources.ApplyResources(this.addSpotToVerticalGrid, "addSpotToVerticalGrid");
            this.addSpotToVerticalGrid.Name = "addSpotToVerticalGrid";
            this.addSpotToVerticalGrid.Click += new System.EventHandler(this.addSpotToVerticalGrid_Click);
            // 
            // removeSpotFromVerticalGrid
            // 
            this.removeSpotFromVerticalGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeSpotFromVerticalGrid.Image = global::MediaPlanner.Properties.Resources.remove;
            resources.ApplyResources(this.removeSpotFromVerticalGrid, "removeSpotFromVerticalGrid");
            this.removeSpotFromVerticalGrid.Name = "removeSpotFromVerticalGrid";
            this.removeSpotFromVerticalGrid.Click += new System.EventHandler(this.removeSpotFromVerticalGrid_Click);
            // 
            // playSpotInVerticalGrid
            // 
            this.playSpotInVerticalGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.playSpotInVerticalGrid.Image = global::MediaPlanner.Properties.Resources.play;
            resources.ApplyResources(this.playSpotInVerticalGrid, "playSpotInVerticalGrid");
            this.playSpotInVerticalGrid.Name = "playSpotInVerticalGrid";
            this.playSpotInVerticalGrid.Click += new System.EventHandler(this.playSpotInVerticalGrid_Click);
            // 
            // openSpotPropertiesOnVerticalGrid
            // 
            this.openSpotPropertiesOnVerticalGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openSpotPropertiesOnVerticalGrid.Image = global::MediaPlanner.Properties.Resources.change;
            resources.ApplyResources(this.openSpotPropertiesOnVerticalGrid, "openSpotPropertiesOnVerticalGrid");
            this.openSpotPropertiesOnVerticalGrid.Name = "openSpotPropertiesOnVerticalGrid";
            this.openSpotPropertiesOnVerticalGrid.Click += new System.EventHandler(this.openSpotPropertiesOnVerticalGrid_Click);
            // 
            // openMediaplanForSpotOnVerticalGrid
            // 
            this.openMediaplanForSpotOnVerticalGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openMediaplanForSpotOnVerticalGrid.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.openMediaplanForSpotOnVerticalGrid, "openMediaplanForSpotOnVerticalGrid");
            this.openMediaplanForSpotOnVerticalGrid.Name = "openMediaplanForSpotOnVerticalGrid";
            this.openMediaplanForSpotOnVerticalGrid.Click += new System.EventHandler(this.openMediaplanForSpotOnVerticalGrid_Click);
            // 
            // VerticalGrid
            // 
            resources.ApplyResources(this.VerticalGrid, "VerticalGrid");
            this.VerticalGrid.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.VerticalGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.VerticalGrid.ClipboardUseOnlyActivePosition = true;
            this.VerticalGrid.EnableSort = false;
            this.VerticalGrid.Name = "VerticalGrid";
            this.VerticalGrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.VerticalGrid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.VerticalGrid.TabStop = true;
            this.VerticalGrid.ToolTipText = "";
            this.VerticalGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseClick);
            this.VerticalGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDoubleClick);
            this.VerticalGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnVerticalGridPreviewKeyDown);
            // 
            // HorizontalGrid
            // 
            resources.ApplyResources(this.HorizontalGrid, "HorizontalGrid");
            this.HorizontalGrid.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.HorizontalGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.HorizontalGrid.ClipboardUseOnlyActivePosition = true;
            this.HorizontalGrid.EnableSort = false;
            this.HorizontalGrid.Name = "HorizontalGrid";
            this.HorizontalGrid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.HorizontalGrid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.HorizontalGrid.TabStop = true;
            this.HorizontalGrid.ToolTipText = "";
            this.HorizontalGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseClick);
            this.HorizontalGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDoubleClick);
            this.HorizontalGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnHorizontalGridPreviewKeyDown);
            // 
            // ConflictsList
            // 
            resources.ApplyResources(this.ConflictsList, "ConflictsList");
            this.ConflictsList.Name = "ConflictsList";
            this.ConflictsList.UseCompatibleStateImageBehavior = false;
            this.ConflictsList.View = System.Windows.Forms.View.List;
            // 
            // HorizontalGridContextMenu
            // 
            this.HorizontalGridContextMenu.Name = "HorizontalGridContextMenu";
            resources.ApplyResources(this.HorizontalGridContextMenu, "HorizontalGridContextMenu");
            // 
            // planningGrid1
            // 
            this.planningGrid1.AllowDrop = true;
            this.planningGrid1.ClosedDayCellColor = System.Drawing.Color.Transparent;
            this.planningGrid1.CommaColor = System.Drawing.Color.Transparent;
            this.planningGrid1.ConflictColor = System.Drawing.Color.Transparent;
            this.planningGrid1.DisabledCellColor = System.Drawing.Color.Transparent;
            this.planningGrid1.EmptyCellColor = System.Drawing.Color.Transparent;
            this.planningGrid1.FirstOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid1.FullCellColor = System.Drawing.Color.Transparent;
            this.planningGrid1.FullCellOutlineColor = System.Drawing.Color.Transparent;
            this.planningGrid1.LastOccupiedColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.planningGrid1, "planningGrid1");
            this.planningGrid1.MediaPlan = null;
            this.planningGrid1.Name = "planningGrid1";
            this.planningGrid1.PartialCellColor = System.Drawing.Color.Transparent;
            this.planningGrid1.ReadOnly = false;
            this.planningGrid1.SecondOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid1.ThirdOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid1.TrailerIndex = 0;
            this.planningGrid1.VertScrollPos = 0;
            this.planningGrid1.WeekendCellColor = System.Drawing.Color.Transparent;
            // 
            // NetworkNameTextbox
            // 
            resources.ApplyResources(this.NetworkNameTextbox, "NetworkNameTextbox");
            this.NetworkNameTextbox.Name = "NetworkNameTextbox";
            this.NetworkNameTextbox.ReadOnly = true;
            // 
            // ScheduleNameTextbox
            // 
            resources.ApplyResources(this.ScheduleNameTextbox, "ScheduleNameTextbox");
            this.ScheduleNameTextbox.Name = "ScheduleNameTextbox";
            this.ScheduleNameTextbox.ReadOnly = true;
            // 
            // ChangeScheduleBtn
            // 
            resources.ApplyResources(this.ChangeScheduleBtn, "ChangeScheduleBtn");
            this.ChangeScheduleBtn.Name = "ChangeScheduleBtn";
            this.ChangeScheduleBtn.UseVisualStyleBackColor = true;
            this.ChangeScheduleBtn.Click += new System.EventHandler(this.ChangeScheduleBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SettingsButton
            // 
            resources.ApplyResources(this.SettingsButton, "SettingsButton");
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.UseVisualStyleBackColor = true;
            this.SettingsButton.Click += new System.EventHandler(this.SettingsButton_Click);
            // 
            // prevDateBtn
            // 
            resources.ApplyResources(this.prevDateBtn, "prevDateBtn");
            this.prevDateBtn.Name = "prevDateBtn";
            this.prevDateBtn.UseVisualStyleBackColor = true;
            this.prevDateBtn.Click += new System.EventHandler(this.prevDateBtn_Click);
            // 
            // nextDateBtn
            // 
            resources.ApplyResources(this.nextDateBtn, "nextDateBtn");
            this.nextDateBtn.Name = "nextDateBtn";
            this.nextDateBtn.UseVisualStyleBackColor = true;
            this.nextDateBtn.Click += new System.EventHandler(this.nextDateBtn_Click);
            // 
            // SaveAndExitBtn
            // 
            resources.ApplyResources(this.SaveAndExitBtn, "SaveAndExitBtn");
            this.SaveAndExitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.SaveAndExitBtn.Name = "SaveAndExitBtn";
            this.SaveAndExitBtn.UseVisualStyleBackColor = true;
            this.SaveAndExitBtn.Click += new System.EventHandler(this.SaveAndExitBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // CurrentDateLabel
            // 
            resources.ApplyResources(this.CurrentDateLabel, "CurrentDateLabel");
            this.CurrentDateLabel.Name = "CurrentDateLabel";
            // 
            // HorizontalGridSmallContextMenu
            // 
            this.HorizontalGridSmallContextMenu.Name = "HorizontalGridSmallComtextMenu";
            resources.ApplyResources(this.HorizontalGridSmallContextMenu, "HorizontalGridSmallContextMenu");
            // 
            // VerticalGridContextMenu
            // 
            this.VerticalGridContextMenu.Name = "VerticalGridSmallContextMenu";
            resources.ApplyResources(this.VerticalGridContextMenu, "VerticalGridContextMenu");
            // 
            // MainFormMenu
            // 
            this.MainFormMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SettingsToolStripMenuItem,
            this.ConflictsToolStripMenuItem,
            this.CloseDayToolStripMenuItem,
            this.ControlPanelsToolStripMenuItem});
            this.MainFormMenu.Name = "MainFormMenu";
            resources.ApplyResources(this.MainFormMenu, "MainFormMenu");
            // 
            // SettingsToolStripMenuItem
            // 
            this.SettingsToolStripMenuItem.Name = "SettingsToolStripMenuItem";
            resources.ApplyResources(this.SettingsToolStripMenuItem, "SettingsToolStripMenuItem");
            this.SettingsToolStripMenuItem.Click += new System.EventHandler(this.SettingsToolStripMenuItem_Click);
            // 
            // ConflictsToolStripMenuItem
            // 
            this.ConflictsToolStripMenuItem.Name = "ConflictsToolStripMenuItem";
            resources.ApplyResources(this.ConflictsToolStripMenuItem, "ConflictsToolStripMenuItem");
            this.ConflictsToolStripMenuItem.Click += new System.EventHandler(this.ConflictsToolStripMenuItem_Click);
            // 
            // CloseDayToolStripMenuItem
            // 
            resources.ApplyResources(this.CloseDayToolStripMenuItem, "CloseDayToolStripMenuItem");
            this.CloseDayToolStripMenuItem.Name = "CloseDayToolStripMenuItem";
            this.CloseDayToolStripMenuItem.Click += new System.EventHandler(this.CloseDayToolStripMenuItem_Click);
            // 
            // ControlPanelsToolStripMenuItem
            // 
            this.ControlPanelsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusFiltersToolStripMenuItem,
            this.BlockFiltersToolStripMenuItem});
            this.ControlPanelsToolStripMenuItem.Name = "ControlPanelsToolStripMenuItem";
            resources.ApplyResources(this.ControlPanelsToolStripMenuItem, "ControlPanelsToolStripMenuItem");
            // 
            // StatusFiltersToolStripMenuItem
            // 
            this.StatusFiltersToolStripMenuItem.Checked = true;
            this.StatusFiltersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.StatusFiltersToolStripMenuItem.Name = "StatusFiltersToolStripMenuItem";
            resources.ApplyResources(this.StatusFiltersToolStripMenuItem, "StatusFiltersToolStripMenuItem");
            this.StatusFiltersToolStripMenuItem.Click += new System.EventHandler(this.StatusFiltersToolStripMenuItem_Click);
            // 
            // BlockFiltersToolStripMenuItem
            // 
            this.BlockFiltersToolStripMenuItem.Checked = true;
            this.BlockFiltersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.BlockFiltersToolStripMenuItem.Name = "BlockFiltersToolStripMenuItem";
            resources.ApplyResources(this.BlockFiltersToolStripMenuItem, "BlockFiltersToolStripMenuItem");
            this.BlockFiltersToolStripMenuItem.Click += new System.EventHandler(this.BlockFiltersToolStripMenuItem_Click);
            // 
            // updateUITimer
            // 
            this.updateUITimer.Enabled = true;
            this.updateUITimer.Tick += new System.EventHandler(this.OnUpdateUiTimeTick);
            // 
            // AdvertisingMediaplansGrid
            // 
            this.AdvertisingMediaplansGrid.AllowUserToAddRows = false;
            this.AdvertisingMediaplansGrid.AllowUserToDeleteRows = false;
            this.AdvertisingMediaplansGrid.AllowUserToOrderColumns = true;
            this.AdvertisingMediaplansGrid.AutoGenerateColumns = false;
            this.AdvertisingMediaplansGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.AdvertisingMediaplansGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.AdvertisingMediaplansGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mediaPlanIdColumn,
            this.mediaplanNameColumn2,
            this.mediaPlanStatusColumn,
            this.PaymentWay,
            this.spotExists,
            this.Covenantee,
            this.Balance,
            this.User,
            this.description,
            this.MediaplanType,
            this.Schedules,
            this.Editor,
            this.mediaplanTypeId,
            this.mediaplanStatusId,
            this.paymentWayId,
            this.PaymentColor});
            this.AdvertisingMediaplansGrid.ContextMenuStrip = this.mediaplansContextMenu;
            this.AdvertisingMediaplansGrid.DataSource = this.MediaPlansBindingSource;
            this.AdvertisingMediaplansGrid.DefaultSortedColumn = "";
            this.AdvertisingMediaplansGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            resources.ApplyResources(this.AdvertisingMediaplansGrid, "AdvertisingMediaplansGrid");
            this.AdvertisingMediaplansGrid.MultiSelect = false;
            this.AdvertisingMediaplansGrid.Name = "AdvertisingMediaplansGrid";
            this.AdvertisingMediaplansGrid.ReadOnly = true;
            this.AdvertisingMediaplansGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.AdvertisingMediaplansGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.MediaPlanGridCellFormatting);
            this.AdvertisingMediaplansGrid.SelectionChanged += new System.EventHandler(this.OnMediaplanGridSelectionChanged);
            this.AdvertisingMediaplansGrid.DoubleClick += new System.EventHandler(this.OnMediaplanGridDoubleClick);
            // 
            // mediaPlanIdColumn
            // 
            this.mediaPlanIdColumn.DataPropertyName = "id";
            resources.ApplyResources(this.mediaPlanIdColumn, "mediaPlanIdColumn");
            this.mediaPlanIdColumn.Name = "mediaPlanIdColumn";
            this.mediaPlanIdColumn.ReadOnly = true;
            // 
            // mediaplanNameColumn2
            // 
            this.mediaplanNameColumn2.DataPropertyName = "name";
            this.mediaplanNameColumn2.FilterType = storm.controls.FilterType.RegularString;
            resources.ApplyResources(this.mediaplanNameColumn2, "mediaplanNameColumn2");
            this.mediaplanNameColumn2.Name = "mediaplanNameColumn2";
            this.mediaplanNameColumn2.ReadOnly = true;
            this.mediaplanNameColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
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
            // PaymentWay
            // 
            this.PaymentWay.ColorColumnName = "";
            this.PaymentWay.DataPropertyName = "payment_way";
            resources.ApplyResources(this.PaymentWay, "PaymentWay");
            this.PaymentWay.Name = "PaymentWay";
            this.PaymentWay.ReadOnly = true;
            this.PaymentWay.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.PaymentWay.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // spotExists
            // 
            this.spotExists.DataPropertyName = "spots_count";
            resources.ApplyResources(this.spotExists, "spotExists");
            this.spotExists.Name = "spotExists";
            this.spotExists.ReadOnly = true;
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
            dataGridViewCellStyle1.Format = "N2";
            this.Balance.DefaultCellStyle = dataGridViewCellStyle1;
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
            // description
            // 
            this.description.DataPropertyName = "description";
            resources.ApplyResources(this.description, "description");
            this.description.Name = "description";
            this.description.ReadOnly = true;
            this.description.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // MediaplanType
            // 
            this.MediaplanType.DataPropertyName = "type";
            resources.ApplyResources(this.MediaplanType, "MediaplanType");
            this.MediaplanType.ImageIdDataSource = null;
            this.MediaplanType.ImagePairs = null;
            this.MediaplanType.Name = "MediaplanType";
            this.MediaplanType.ReadOnly = true;
            // 
            // Schedules
            // 
            this.Schedules.DataPropertyName = "schedules_text_list";
            resources.ApplyResources(this.Schedules, "Schedules");
            this.Schedules.Name = "Schedules";
            this.Schedules.ReadOnly = true;
            // 
            // Editor
            // 
            this.Editor.DataPropertyName = "editor_name";
            resources.ApplyResources(this.Editor, "Editor");
            this.Editor.Name = "Editor";
            this.Editor.ReadOnly = true;
            // 
            // mediaplanTypeId
            // 
            this.mediaplanTypeId.DataPropertyName = "mediaplan_type_id";
            resources.ApplyResources(this.mediaplanTypeId, "mediaplanTypeId");
            this.mediaplanTypeId.Name = "mediaplanTypeId";
            this.mediaplanTypeId.ReadOnly = true;
            // 
            // mediaplanStatusId
            // 
            this.mediaplanStatusId.DataPropertyName = "statusId";
            resources.ApplyResources(this.mediaplanStatusId, "mediaplanStatusId");
            this.mediaplanStatusId.Name = "mediaplanStatusId";
            this.mediaplanStatusId.ReadOnly = true;
            // 
            // paymentWayId
            // 
            this.paymentWayId.DataPropertyName = "paymentWayId";
            resources.ApplyResources(this.paymentWayId, "paymentWayId");
            this.paymentWayId.Name = "paymentWayId";
            this.paymentWayId.ReadOnly = true;
            // 
            // PaymentColor
            // 
            this.PaymentColor.DataPropertyName = "PaymentColor";
            resources.ApplyResources(this.PaymentColor, "PaymentColor");
            this.PaymentColor.Name = "PaymentColor";
            this.PaymentColor.ReadOnly = true;
            // 
            // mediaplansContextMenu
            // 
            this.mediaplansContextMenu.Name = "mediaplansContextMenu";
            resources.ApplyResources(this.mediaplansContextMenu, "mediaplansContextMenu");
            this.mediaplansContextMenu.ToolStrip = this.MediaplanToolStrip;
            // 
            // SpotsGrid
            // 
            this.SpotsGrid.AllowDrop = true;
            this.SpotsGrid.AllowUserToAddRows = false;
            this.SpotsGrid.AllowUserToDeleteRows = false;
            this.SpotsGrid.AllowUserToOrderColumns = true;
            this.SpotsGrid.AutoGenerateColumns = false;
            this.SpotsGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SpotsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SpotsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.trailerNumberColumn,
            this.trailersDbId,
            this.PlanIdentifier,
            this.trailerTextColumn,
            this.trailerLengthColumn,
            this.trailerTypeColumn,
            this.PlaceWay,
            this.SpotLinkType,
            this.userAttrActivity,
            this.userAttrVoice,
            this.spotsCount,
            this.mediaPlanColum,
            this.externalPhsColumn,
            this.mediaPlanNameColumn});
            this.SpotsGrid.ContextMenuStrip = this.spotsContextMenu;
            this.SpotsGrid.DataSource = this.SpotsGridBindingSource;
            this.SpotsGrid.DefaultSortedColumn = "";
            this.SpotsGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            resources.ApplyResources(this.SpotsGrid, "SpotsGrid");
            this.SpotsGrid.MultiSelect = false;
            this.SpotsGrid.Name = "SpotsGrid";
            this.SpotsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SpotsGrid.VirtualMode = true;
            this.SpotsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnSpotsGridCellDoubleClick);
            this.SpotsGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnSpotsGridCellMouseDown);
            this.SpotsGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnSpotGridValueChanged);
            this.SpotsGrid.SelectionChanged += new System.EventHandler(this.OnSpotGridSelectionChanged);
            this.SpotsGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnSpotsGridDragEnter);
            this.SpotsGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.OnSpotsGridDragOver);
            this.SpotsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnSpotsGridMouseMove);
            // 
            // spotsContextMenu
            // 
            this.spotsContextMenu.Name = "spotsContextMenu";
            resources.ApplyResources(this.spotsContextMenu, "spotsContextMenu");
            this.spotsContextMenu.ToolStrip = this.SpotsToolStrip;
            // 
            // trailerNumberColumn
            // 
            this.trailerNumberColumn.DataPropertyName = "PlanNumber";
            this.trailerNumberColumn.FillWeight = 101.5228F;
            resources.ApplyResources(this.trailerNumberColumn, "trailerNumberColumn");
            this.trailerNumberColumn.Name = "trailerNumberColumn";
            this.trailerNumberColumn.ReadOnly = true;
            this.trailerNumberColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerNumberColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailersDbId
            // 
            this.trailersDbId.DataPropertyName = "DDB_ID";
            resources.ApplyResources(this.trailersDbId, "trailersDbId");
            this.trailersDbId.Name = "trailersDbId";
            this.trailersDbId.ReadOnly = true;
            // 
            // PlanIdentifier
            // 
            this.PlanIdentifier.DataPropertyName = "PlanIdentifier";
            resources.ApplyResources(this.PlanIdentifier, "PlanIdentifier");
            this.PlanIdentifier.Name = "PlanIdentifier";
            this.PlanIdentifier.ReadOnly = true;
            // 
            // trailerTextColumn
            // 
            this.trailerTextColumn.DataPropertyName = "Text";
            this.trailerTextColumn.FillWeight = 99.49239F;
            resources.ApplyResources(this.trailerTextColumn, "trailerTextColumn");
            this.trailerTextColumn.Name = "trailerTextColumn";
            this.trailerTextColumn.ReadOnly = true;
            this.trailerTextColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerTextColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerLengthColumn
            // 
            this.trailerLengthColumn.DataPropertyName = "Duration";
            this.trailerLengthColumn.FillWeight = 99.49239F;
            resources.ApplyResources(this.trailerLengthColumn, "trailerLengthColumn");
            this.trailerLengthColumn.Name = "trailerLengthColumn";
            this.trailerLengthColumn.ReadOnly = true;
            this.trailerLengthColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerLengthColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerTypeColumn
            // 
            this.trailerTypeColumn.DataPropertyName = "Type";
            this.trailerTypeColumn.FillWeight = 99.49239F;
            resources.ApplyResources(this.trailerTypeColumn, "trailerTypeColumn");
            this.trailerTypeColumn.Name = "trailerTypeColumn";
            this.trailerTypeColumn.ReadOnly = true;
            this.trailerTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // PlaceWay
            // 
            this.PlaceWay.DataPropertyName = "MultilocalPlaceName";
            resources.ApplyResources(this.PlaceWay, "PlaceWay");
            this.PlaceWay.Name = "PlaceWay";
            this.PlaceWay.ReadOnly = true;
            // 
            // SpotLinkType
            // 
            this.SpotLinkType.DataPropertyName = "PlacementMethodName";
            this.SpotLinkType.FillWeight = 200F;
            resources.ApplyResources(this.SpotLinkType, "SpotLinkType");
            this.SpotLinkType.Name = "SpotLinkType";
            this.SpotLinkType.ReadOnly = true;
            this.SpotLinkType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SpotLinkType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // userAttrActivity
            // 
            this.userAttrActivity.DataPropertyName = "Activity";
            resources.ApplyResources(this.userAttrActivity, "userAttrActivity");
            this.userAttrActivity.Name = "userAttrActivity";
            this.userAttrActivity.ReadOnly = true;
            // 
            // userAttrVoice
            // 
            this.userAttrVoice.DataPropertyName = "Voice";
            resources.ApplyResources(this.userAttrVoice, "userAttrVoice");
            this.userAttrVoice.Name = "userAttrVoice";
            this.userAttrVoice.ReadOnly = true;
            // 
            // spotsCount
            // 
            this.spotsCount.DataPropertyName = "SpotsCount";
            resources.ApplyResources(this.spotsCount, "spotsCount");
            this.spotsCount.Name = "spotsCount";
            this.spotsCount.ReadOnly = true;
            // 
            // mediaPlanColum
            // 
            this.mediaPlanColum.DataPropertyName = "MediaPlan";
            resources.ApplyResources(this.mediaPlanColum, "mediaPlanColum");
            this.mediaPlanColum.Name = "mediaPlanColum";
            this.mediaPlanColum.ReadOnly = true;
            // 
            // externalPhsColumn
            // 
            this.externalPhsColumn.DataPropertyName = "InnerPhonograms";
            resources.ApplyResources(this.externalPhsColumn, "externalPhsColumn");
            this.externalPhsColumn.Name = "externalPhsColumn";
            this.externalPhsColumn.ReadOnly = true;
            // 
            // mediaPlanNameColumn
            // 
            this.mediaPlanNameColumn.DataPropertyName = "MediaPlanName";
            resources.ApplyResources(this.mediaPlanNameColumn, "mediaPlanNameColumn");
            this.mediaPlanNameColumn.Name = "mediaPlanNameColumn";
            this.mediaPlanNameColumn.ReadOnly = true;
            // 
            // AdvertisingScheduleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ApplyBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.SaveAndExitBtn);
            this.Controls.Add(this.CurrentDateLabel);
            this.Controls.Add(this.nextDateBtn);
            this.Controls.Add(this.SettingsButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.prevDateBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ChangeScheduleBtn);
            this.Controls.Add(this.ScheduleNameTextbox);
            this.Controls.Add(this.NetworkNameTextbox);
            this.Controls.Add(this.MainContainer);
            this.Name = SettingsPath;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.MainContainer.Panel1.ResumeLayout(false);
            this.MainContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainContainer)).EndInit();
            this.MainContainer.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.PerformLayout();
            this.LeftSplitContainer.Panel2.ResumeLayout(false);
            this.LeftSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftSplitContainer)).EndInit();
            this.LeftSplitContainer.ResumeLayout(false);
            this.MediaplanToolStrip.ResumeLayout(false);
            this.MediaplanToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlansBindingSource)).EndInit();
            this.SpotsToolStrip.ResumeLayout(false);
            this.SpotsToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpotsGridBindingSource)).EndInit();
            this.RightSplitContainer.Panel1.ResumeLayout(false);
            this.RightSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RightSplitContainer)).EndInit();
            this.RightSplitContainer.ResumeLayout(false);
            this.GridsToolStrip.ResumeLayout(false);
            this.GridsToolStrip.PerformLayout();
            this.MainFormMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AdvertisingMediaplansGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpotsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
