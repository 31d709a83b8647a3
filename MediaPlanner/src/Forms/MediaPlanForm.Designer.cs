using System;
using System.Windows.Forms;
using MediaPlanner.Properties;
using storm.controls;
using storm.controls.planningGrid;
using System.Drawing;

namespace MediaPlanner.Forms
{
    partial class MediaPlanForm
    {
        /// <summary>
        ///  Инициализация элементов управления.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaPlanForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.PositionLink = new System.Windows.Forms.Label();
            this.PositionLinkColorComboBox = new storm.controls.ColorComboBoxEx();
            this.SetEditModeButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.advertisingBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.newsBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.showBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.musicBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.untypedBlocksBtn = new System.Windows.Forms.ToolStripButton();
            this.onlyFilledRowsBtn = new System.Windows.Forms.ToolStripButton();
            this.onlyFilledColumnsBtn = new System.Windows.Forms.ToolStripButton();
            this.showAirButton = new System.Windows.Forms.ToolStripButton();
            this.freeStateRadioButton = new System.Windows.Forms.RadioButton();
            this.freeSecondsRadioButton = new System.Windows.Forms.RadioButton();
            this.occupiedSecondsRadioButton = new System.Windows.Forms.RadioButton();
            this.occupationCalcCheckBox = new System.Windows.Forms.RadioButton();
            this.commentPanel = new System.Windows.Forms.Panel();
            this.editCommentButton = new System.Windows.Forms.Button();
            this.commentLabel = new System.Windows.Forms.Label();
            this.commentEdit = new System.Windows.Forms.TextBox();
            this.managersPanel = new System.Windows.Forms.Panel();
            this.label_managers = new System.Windows.Forms.Label();
            this.tb_managers = new storm.controls.TextBoxWithButton();
            this.planningGrid = new storm.controls.planningGrid.PlanningGrid();
            this.conflicts = new System.Windows.Forms.ListBox();
            this.verticalViewGrid = new VerticalViewGrid();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.spotsTabPage = new System.Windows.Forms.TabPage();
            this.trailersGrid = new DataGridViewEx();
            this.gridContextMenu1 = new GridContextMenu();
            this.trailersToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.removeTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.createSpotCopyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeSpotToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeBroadcastToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.trailerDurationTypeButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.plannedDurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runtimeDurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateSpotPositionToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.clockBouncePosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstPosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondPosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdPosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lastPosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freePosMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.addTrailerBtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.addTrailerMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.addTrailerMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.playTrailerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.enableBroadcastFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.trailersSource = new System.Windows.Forms.BindingSource(this.components);
            this.bonusCheckBox = new System.Windows.Forms.CheckBox();
            this.discountTabPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.discountsToolStrip = new System.Windows.Forms.ToolStrip();
            this.editDiscountsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tariffScaleToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.enableDiscountToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.changeTariffScaleButton = new System.Windows.Forms.ToolStripButton();
            this.discountsGrid = new DataGridViewEx();
            this.discountNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.discountValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.discountSelectedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CombinationType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaplanIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.discountContextMenu = new GridContextMenu();
            this.discountsSource = new System.Windows.Forms.BindingSource(this.components);
            this.discountsGroupBox = new System.Windows.Forms.GroupBox();
            this.totalRuntimeTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.vatPanel = new System.Windows.Forms.Panel();
            this.withOutVatValueTextBox = new System.Windows.Forms.TextBox();
            this.withVatValueTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.payerLabel = new System.Windows.Forms.Label();
            this.payersList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bonusReleasesCostTextBox = new System.Windows.Forms.TextBox();
            this.paymentWay = new System.Windows.Forms.ComboBox();
            this.bonusReleasesCostLabel = new System.Windows.Forms.Label();
            this.bonusReleasesCountTextBox = new System.Windows.Forms.TextBox();
            this.bonusReleasesCountLabel = new System.Windows.Forms.Label();
            this.totalPhonogramsTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.totalCostWithoutDiscoutsTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.totalCostWithDiscoutsTextBox = new System.Windows.Forms.TextBox();
            this.costLabel = new System.Windows.Forms.Label();
            this.spotDiscountTabPage = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.spotDiscountsGrid = new DataGridViewEx();
            this.SpotName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsUsed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spotDiscountsSource = new System.Windows.Forms.BindingSource(this.components);
            this.mediaplanNameTextBox = new System.Windows.Forms.TextBox();
            this.mediaplanNameLabel = new System.Windows.Forms.Label();
            this.changePeriodButton = new System.Windows.Forms.Button();
            this.endPeriodPicker = new System.Windows.Forms.DateTimePicker();
            this.frequencyLabel = new System.Windows.Forms.Label();
            this.beginPeriodLabel = new System.Windows.Forms.Label();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressControl = new ProgressControl();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.beginPeriodPicker = new System.Windows.Forms.DateTimePicker();
            this.covenanteeName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.showVersions = new System.Windows.Forms.ComboBox();
            this.versionSelectionPanel = new System.Windows.Forms.Panel();
            this.menuButton = new System.Windows.Forms.Button();
            this.mainMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mediaPlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCommentMediaPlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeTariffScaleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangePhonogramsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label8 = new System.Windows.Forms.Label();
            this.schedulesComboBox = new System.Windows.Forms.ComboBox();
            this.networkNameLabel = new System.Windows.Forms.Label();
            this.scrollPeriodForwardButton = new System.Windows.Forms.Button();
            this.scrollPeriodBackwardButton = new System.Windows.Forms.Button();
            this.periodSelectorComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.endPeriodLabel = new System.Windows.Forms.Label();
            this.selectDaypartButton = new System.Windows.Forms.Button();
            this.daypartPanel = new System.Windows.Forms.Panel();
            this.selecetedDaypartTextBox = new System.Windows.Forms.TextBox();
            this.daypartLabel = new System.Windows.Forms.Label();
            this.resetDaypartButton = new System.Windows.Forms.Button();
            this.dataGridViewColumnSelector1 = new DataGridViewColumnSelector();
            this.panel2 = new System.Windows.Forms.Panel();
            this.broadcastsList = new storm.controls.CheckedComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.trailerNumberColumn = new DataGridViewTextBoxColumnEx();
            this.PlanIdentifier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trailersDbId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlaceWay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CovenanteeColumn = new DataGridViewTextBoxColumnEx();
            this.trailerTemplateTypeColumn = new DataGridViewTextBoxColumnEx();
            this.trailerTypeColumn = new DataGridViewTextBoxColumnEx();
            this.trailerTextColumn = new DataGridViewTextBoxColumnEx();
            this.trailerLengthColumn = new DataGridViewTextBoxColumnEx();
            this.trailerPlannedDurationColumn = new DataGridViewTextBoxColumnEx();
            this.trailerCommonDurationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.placementSpotsCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trailerDaysCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlacementMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BroadcastColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaPlanColum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.externalPhsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mediaPlanNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();

            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.commentPanel.SuspendLayout();
            this.managersPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.spotsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersGrid)).BeginInit();
            this.trailersToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersSource)).BeginInit();
            this.discountTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.discountsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.discountsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.discountsSource)).BeginInit();
            this.discountsGroupBox.SuspendLayout();
            this.vatPanel.SuspendLayout();
            this.spotDiscountTabPage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spotDiscountsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spotDiscountsSource)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.versionSelectionPanel.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.daypartPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.verticalViewGrid);
            // 
            // splitContainer4
            // 
            resources.ApplyResources(this.splitContainer4, "splitContainer4");
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.conflicts);
            // 
            // splitContainer5
            // 
            resources.ApplyResources(this.splitContainer5, "splitContainer5");
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.PositionLink);
            this.splitContainer5.Panel1.Controls.Add(this.PositionLinkColorComboBox);
            this.splitContainer5.Panel1.Controls.Add(this.SetEditModeButton);
            this.splitContainer5.Panel1.Controls.Add(this.panel1);
            this.splitContainer5.Panel1.Controls.Add(this.freeStateRadioButton);
            this.splitContainer5.Panel1.Controls.Add(this.freeSecondsRadioButton);
            this.splitContainer5.Panel1.Controls.Add(this.occupiedSecondsRadioButton);
            this.splitContainer5.Panel1.Controls.Add(this.occupationCalcCheckBox);
            this.splitContainer5.Panel1.Controls.Add(this.commentPanel);
            this.splitContainer5.Panel1.Controls.Add(this.managersPanel);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.planningGrid);
            // 
            // PositionLink
            // 
            resources.ApplyResources(this.PositionLink, "PositionLink");
            this.PositionLink.Name = "PositionLink";
            // 
            // PositionLinkColorComboBox
            // 
            this.PositionLinkColorComboBox.Color = System.Drawing.Color.Empty;
            this.PositionLinkColorComboBox.DefaultColor = System.Drawing.Color.Empty;
            this.PositionLinkColorComboBox.DefaultColorRepr = System.Drawing.Color.Empty;
            resources.ApplyResources(this.PositionLinkColorComboBox, "PositionLinkColorComboBox");
            this.PositionLinkColorComboBox.Name = "PositionLinkColorComboBox";
            this.PositionLinkColorComboBox.SelectedIndex = -1;
            this.PositionLinkColorComboBox.SelectedTag = null;
            // 
            // SetEditModeButton
            // 
            this.SetEditModeButton.Image = global::MediaPlanner.Properties.Resources.edit_mp1;
            resources.ApplyResources(this.SetEditModeButton, "SetEditModeButton");
            this.SetEditModeButton.Name = "SetEditModeButton";
            this.toolTip.SetToolTip(this.SetEditModeButton, resources.GetString("SetEditModeButton.ToolTip"));
            this.SetEditModeButton.UseVisualStyleBackColor = true;
            this.SetEditModeButton.Click += new System.EventHandler(this.SetEditMobeButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.advertisingBlocksBtn,
            this.newsBlocksBtn,
            this.showBlocksBtn,
            this.musicBlocksBtn,
            this.untypedBlocksBtn,
            this.onlyFilledRowsBtn,
            this.onlyFilledColumnsBtn,
            this.showAirButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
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
            this.newsBlocksBtn.Click += new System.EventHandler(this.newsBlocksBtn_Click);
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
            this.showBlocksBtn.Click += new System.EventHandler(this.showBlocksBtn_Click);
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
            this.musicBlocksBtn.Click += new System.EventHandler(this.musicBlocksBtn_Click);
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
            this.untypedBlocksBtn.Click += new System.EventHandler(this.untypedBlocksBtn_Click);
            // 
            // onlyFilledRowsBtn
            // 
            this.onlyFilledRowsBtn.CheckOnClick = true;
            this.onlyFilledRowsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.onlyFilledRowsBtn, "onlyFilledRowsBtn");
            this.onlyFilledRowsBtn.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.onlyFilledRowsBtn.Name = "onlyFilledRowsBtn";
            this.onlyFilledRowsBtn.Click += new System.EventHandler(this.onlyFilledRowsBtn_Click);
            // 
            // onlyFilledColumnsBtn
            // 
            this.onlyFilledColumnsBtn.CheckOnClick = true;
            this.onlyFilledColumnsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.onlyFilledColumnsBtn, "onlyFilledColumnsBtn");
            this.onlyFilledColumnsBtn.Name = "onlyFilledColumnsBtn";
            this.onlyFilledColumnsBtn.Click += new System.EventHandler(this.onlyFilledColumnsBtn_Click);
            // 
            // showAirButton
            // 
            this.showAirButton.CheckOnClick = true;
            this.showAirButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.showAirButton, "showAirButton");
            this.showAirButton.Name = "showAirButton";
            this.showAirButton.CheckedChanged += new System.EventHandler(this.showAirButton_CheckedChanged);
            // 
            // freeStateRadioButton
            // 
            resources.ApplyResources(this.freeStateRadioButton, "freeStateRadioButton");
            this.freeStateRadioButton.Image = global::MediaPlanner.Properties.Resources.mediaplan_spots;
            this.freeStateRadioButton.Name = "freeStateRadioButton";
            this.toolTip.SetToolTip(this.freeStateRadioButton, resources.GetString("freeStateRadioButton.ToolTip"));
            this.freeStateRadioButton.UseVisualStyleBackColor = true;
            this.freeStateRadioButton.CheckedChanged += new System.EventHandler(this.freeStateRadioButton_CheckedChanged);
            // 
            // freeSecondsRadioButton
            // 
            resources.ApplyResources(this.freeSecondsRadioButton, "freeSecondsRadioButton");
            this.freeSecondsRadioButton.Image = global::MediaPlanner.Properties.Resources.show_seconds;
            this.freeSecondsRadioButton.Name = "freeSecondsRadioButton";
            this.toolTip.SetToolTip(this.freeSecondsRadioButton, resources.GetString("freeSecondsRadioButton.ToolTip"));
            this.freeSecondsRadioButton.UseVisualStyleBackColor = true;
            this.freeSecondsRadioButton.CheckedChanged += new System.EventHandler(this.freeSecondsRadioButton_CheckedChanged);
            // 
            // occupiedSecondsRadioButton
            // 
            resources.ApplyResources(this.occupiedSecondsRadioButton, "occupiedSecondsRadioButton");
            this.occupiedSecondsRadioButton.Image = global::MediaPlanner.Properties.Resources.show_filled_seconds;
            this.occupiedSecondsRadioButton.Name = "occupiedSecondsRadioButton";
            this.toolTip.SetToolTip(this.occupiedSecondsRadioButton, resources.GetString("occupiedSecondsRadioButton.ToolTip"));
            this.occupiedSecondsRadioButton.UseVisualStyleBackColor = true;
            this.occupiedSecondsRadioButton.CheckedChanged += new System.EventHandler(this.occupiedSecondsRadioButton_CheckedChanged);
            // 
            // occupationCalcCheckBox
            // 
            resources.ApplyResources(this.occupationCalcCheckBox, "occupationCalcCheckBox");
            this.occupationCalcCheckBox.Checked = true;
            this.occupationCalcCheckBox.Image = global::MediaPlanner.Properties.Resources.show_numbers;
            this.occupationCalcCheckBox.Name = "occupationCalcCheckBox";
            this.occupationCalcCheckBox.TabStop = true;
            this.toolTip.SetToolTip(this.occupationCalcCheckBox, resources.GetString("occupationCalcCheckBox.ToolTip"));
            this.occupationCalcCheckBox.UseVisualStyleBackColor = true;
            this.occupationCalcCheckBox.CheckedChanged += new System.EventHandler(this.occupationCalcCheckBox_CheckedChanged);
            // 
            // commentPanel
            // 
            this.commentPanel.Controls.Add(this.editCommentButton);
            this.commentPanel.Controls.Add(this.commentLabel);
            this.commentPanel.Controls.Add(this.commentEdit);
            resources.ApplyResources(this.commentPanel, "commentPanel");
            this.commentPanel.Name = "commentPanel";
            // 
            // editCommentButton
            // 
            resources.ApplyResources(this.editCommentButton, "editCommentButton");
            this.editCommentButton.Name = "editCommentButton";
            this.editCommentButton.UseVisualStyleBackColor = true;
            this.editCommentButton.Click += new System.EventHandler(this.editCommentMediaPlanMenuItem_Click);
            // 
            // commentLabel
            // 
            resources.ApplyResources(this.commentLabel, "commentLabel");
            this.commentLabel.Name = "commentLabel";
            // 
            // commentEdit
            // 
            resources.ApplyResources(this.commentEdit, "commentEdit");
            this.commentEdit.Name = "commentEdit";
            this.commentEdit.DoubleClick += new System.EventHandler(this.OnCommentDoubleClick);
            // 
            // managersPanel
            // 
            this.managersPanel.Controls.Add(this.label_managers);
            this.managersPanel.Controls.Add(this.tb_managers);
            resources.ApplyResources(this.managersPanel, "managersPanel");
            this.managersPanel.Name = "managersPanel";
            // 
            // label_managers
            // 
            resources.ApplyResources(this.label_managers, "label_managers");
            this.label_managers.Name = "label_managers";
            // 
            // tb_managers
            // 
            resources.ApplyResources(this.tb_managers, "tb_managers");
            this.tb_managers.Name = "tb_managers";
            // 
            // planningGrid
            // 
            this.planningGrid.AllowDrop = true;
            this.planningGrid.ClosedDayCellColor = System.Drawing.Color.Transparent;
            this.planningGrid.CommaColor = System.Drawing.Color.Transparent;
            this.planningGrid.ConflictColor = System.Drawing.Color.Transparent;
            this.planningGrid.DisabledCellColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.planningGrid, "planningGrid");
            this.planningGrid.EmptyCellColor = System.Drawing.Color.Transparent;
            this.planningGrid.FirstOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid.FullCellColor = System.Drawing.Color.Transparent;
            this.planningGrid.FullCellOutlineColor = System.Drawing.Color.Transparent;
            this.planningGrid.LastOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid.MediaPlan = null;
            this.planningGrid.Name = "planningGrid";
            this.planningGrid.PartialCellColor = System.Drawing.Color.Transparent;
            this.planningGrid.ReadOnly = false;
            this.planningGrid.SecondOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid.ThirdOccupiedColor = System.Drawing.Color.Transparent;
            this.planningGrid.TrailerIndex = 0;
            this.planningGrid.VertScrollPos = 0;
            this.planningGrid.WeekendCellColor = System.Drawing.Color.Transparent;
            this.planningGrid.ShowingContextMenu += new System.EventHandler(this.planningGrid_ShowingContextMenu);
            this.planningGrid.ActiveCellChanged += new System.EventHandler(this.planningGrid_ActiveCellChanged);
            this.planningGrid.PerformingMouseAction += new System.EventHandler<storm.controls.planningGrid.MouseActionEventArgs>(this.planningGrid_PerformingMouseAction);
            this.planningGrid.PerformingClickAction += new System.EventHandler<storm.controls.planningGrid.ClickActionEventArgs>(this.planningGrid_PerformingClickAction);
            this.planningGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.planningGrid_KeyDown);
            // 
            // conflicts
            // 
            this.conflicts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.conflicts, "conflicts");
            this.conflicts.FormattingEnabled = true;
            this.conflicts.Name = "conflicts";
            // 
            // verticalViewGrid
            // 
            resources.ApplyResources(this.verticalViewGrid, "verticalViewGrid");
            this.verticalViewGrid.Name = "verticalViewGrid";
            this.verticalViewGrid.ReadOnlyState = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.spotsTabPage);
            this.tabControl1.Controls.Add(this.discountTabPage);
            this.tabControl1.Controls.Add(this.spotDiscountTabPage);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // spotsTabPage
            // 
            this.spotsTabPage.Controls.Add(this.trailersGrid);
            this.spotsTabPage.Controls.Add(this.bonusCheckBox);
            this.spotsTabPage.Controls.Add(this.trailersToolStrip);
            resources.ApplyResources(this.spotsTabPage, "spotsTabPage");
            this.spotsTabPage.Name = "spotsTabPage";
            this.spotsTabPage.UseVisualStyleBackColor = true;
            // 
            // trailersGrid
            // 
            this.trailersGrid.AllowUserToAddRows = false;
            this.trailersGrid.AllowUserToDeleteRows = false;
            this.trailersGrid.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.trailersGrid, "trailersGrid");
            this.trailersGrid.AutoGenerateColumns = false;
            this.trailersGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.trailersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.trailersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.trailerNumberColumn,
            this.PlanIdentifier,
            this.trailersDbId,
            this.PlaceWay,
            this.CovenanteeColumn,
            this.trailerTemplateTypeColumn,
            this.trailerTypeColumn,
            this.trailerTextColumn,
            this.trailerLengthColumn,
            this.trailerPlannedDurationColumn,
            this.trailerCommonDurationColumn,
            this.placementSpotsCount,
            this.trailerDaysCountColumn,
            this.PlacementMethod,
            this.BroadcastColumn,
            this.mediaPlanColum,
            this.externalPhsColumn,
            this.mediaPlanNameColumn});
            this.trailersGrid.ContextMenuStrip = this.gridContextMenu1;
            this.trailersGrid.DataSource = this.trailersSource;
            this.trailersGrid.DefaultSortedColumn = "";
            this.trailersGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.trailersGrid.MultiSelect = false;
            this.trailersGrid.Name = "trailersGrid";
            this.trailersGrid.RowTemplate.Height = 24;
            this.trailersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.trailersGrid.VirtualMode = true;
            this.trailersGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.trailersGrid_CellDoubleClick);
            this.trailersGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.trailersGrid_CellFormatting);
            this.trailersGrid.SelectionChanged += new System.EventHandler(this.trailersGrid_SelectionChanged);
            // 
            // gridContextMenu1
            // 
            this.gridContextMenu1.Name = "gridContextMenu1";
            resources.ApplyResources(this.gridContextMenu1, "gridContextMenu1");
            this.gridContextMenu1.ToolStrip = this.trailersToolStrip;
            // 
            // trailersToolStrip
            // 
            this.trailersToolStrip.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.trailersToolStrip, "trailersToolStrip");
            this.trailersToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.trailersToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.removeTrailerToolStripButton,
            this.createSpotCopyToolStripButton,
            this.changeSpotToolStripButton,
            this.changeBroadcastToolStripButton,
            this.trailerDurationTypeButton,
            this.updateSpotPositionToolStripButton,
            this.changeTrailerToolStripButton,
            this.addTrailerBtn,
            this.playTrailerToolStripButton,
            this.enableBroadcastFilterToolStripButton});
            this.trailersToolStrip.Name = "trailersToolStrip";
            this.trailersToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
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
            this.createSpotCopyToolStripButton.Image = global::MediaPlanner.Properties.Resources.copy;
            resources.ApplyResources(this.createSpotCopyToolStripButton, "createSpotCopyToolStripButton");
            this.createSpotCopyToolStripButton.Name = "createSpotCopyToolStripButton";
            this.createSpotCopyToolStripButton.Click += new System.EventHandler(this.OnCreateSpotCopyClick);
            // 
            // changeSpotToolStripButton
            // 
            this.changeSpotToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeSpotToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeSpotToolStripButton.Image = global::MediaPlanner.Properties.Resources.replace;
            resources.ApplyResources(this.changeSpotToolStripButton, "changeSpotToolStripButton");
            this.changeSpotToolStripButton.Name = "changeSpotToolStripButton";
            this.changeSpotToolStripButton.Click += new System.EventHandler(this.changeSpotToolStripButton_Click);
            // 
            // changeBroadcastToolStripButton
            // 
            this.changeBroadcastToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.changeBroadcastToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeBroadcastToolStripButton.Image = global::MediaPlanner.Properties.Resources.broadcast_attach;
            resources.ApplyResources(this.changeBroadcastToolStripButton, "changeBroadcastToolStripButton");
            this.changeBroadcastToolStripButton.Name = "changeBroadcastToolStripButton";
            this.changeBroadcastToolStripButton.Click += new System.EventHandler(this.changeBroadcastToolStripButton_Click);
            // 
            // trailerDurationTypeButton
            // 
            this.trailerDurationTypeButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.trailerDurationTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.trailerDurationTypeButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.plannedDurationMenuItem,
            this.runtimeDurationMenuItem});
            this.trailerDurationTypeButton.Image = global::MediaPlanner.Properties.Resources.edit_payment;
            resources.ApplyResources(this.trailerDurationTypeButton, "trailerDurationTypeButton");
            this.trailerDurationTypeButton.Name = "trailerDurationTypeButton";
            // 
            // plannedDurationMenuItem
            // 
            this.plannedDurationMenuItem.Name = "plannedDurationMenuItem";
            resources.ApplyResources(this.plannedDurationMenuItem, "plannedDurationMenuItem");
            this.plannedDurationMenuItem.Click += new System.EventHandler(this.plannedDurationMenuItem_Click);
            // 
            // runtimeDurationMenuItem
            // 
            this.runtimeDurationMenuItem.Name = "runtimeDurationMenuItem";
            resources.ApplyResources(this.runtimeDurationMenuItem, "runtimeDurationMenuItem");
            this.runtimeDurationMenuItem.Click += new System.EventHandler(this.runtimeDurationMenuItem_Click);
            // 
            // updateSpotPositionToolStripButton
            // 
            this.updateSpotPositionToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.updateSpotPositionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.updateSpotPositionToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clockBouncePosMenuItem,
            this.firstPosMenuItem,
            this.secondPosMenuItem,
            this.thirdPosMenuItem,
            this.lastPosMenuItem,
            this.freePosMenuItem});
            this.updateSpotPositionToolStripButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.updateSpotPositionToolStripButton, "updateSpotPositionToolStripButton");
            this.updateSpotPositionToolStripButton.Name = "updateSpotPositionToolStripButton";
            // 
            // clockBouncePosMenuItem
            // 
            this.clockBouncePosMenuItem.Name = "clockBouncePosMenuItem";
            resources.ApplyResources(this.clockBouncePosMenuItem, "clockBouncePosMenuItem");
            this.clockBouncePosMenuItem.Click += new System.EventHandler(this.clockBouncePosMenuItem_Click);
            // 
            // firstPosMenuItem
            // 
            this.firstPosMenuItem.Name = "firstPosMenuItem";
            resources.ApplyResources(this.firstPosMenuItem, "firstPosMenuItem");
            this.firstPosMenuItem.Click += new System.EventHandler(this.firstPosMenuItem_Click);
            // 
            // secondPosMenuItem
            // 
            this.secondPosMenuItem.Name = "secondPosMenuItem";
            resources.ApplyResources(this.secondPosMenuItem, "secondPosMenuItem");
            this.secondPosMenuItem.Click += new System.EventHandler(this.secondPosMenuItem_Click);
            // 
            // thirdPosMenuItem
            // 
            this.thirdPosMenuItem.Name = "thirdPosMenuItem";
            resources.ApplyResources(this.thirdPosMenuItem, "thirdPosMenuItem");
            this.thirdPosMenuItem.Click += new System.EventHandler(this.thirdPosMenuItem_Click);
            // 
            // lastPosMenuItem
            // 
            this.lastPosMenuItem.Name = "lastPosMenuItem";
            resources.ApplyResources(this.lastPosMenuItem, "lastPosMenuItem");
            this.lastPosMenuItem.Click += new System.EventHandler(this.lastPosMenuItem_Click);
            // 
            // freePosMenuItem
            // 
            this.freePosMenuItem.Name = "freePosMenuItem";
            resources.ApplyResources(this.freePosMenuItem, "freePosMenuItem");
            this.freePosMenuItem.Click += new System.EventHandler(this.freePosMenuItem_Click);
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
            // enableBroadcastFilterToolStripButton
            // 
            this.enableBroadcastFilterToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.enableBroadcastFilterToolStripButton.CheckOnClick = true;
            this.enableBroadcastFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enableBroadcastFilterToolStripButton.Image = global::MediaPlanner.Properties.Resources.broadcast_filter;
            resources.ApplyResources(this.enableBroadcastFilterToolStripButton, "enableBroadcastFilterToolStripButton");
            this.enableBroadcastFilterToolStripButton.Name = "enableBroadcastFilterToolStripButton";
            this.enableBroadcastFilterToolStripButton.Click += new System.EventHandler(this.enableBroadcastFilterToolStripButton_Click);
            // 
            // bonusCheckBox
            // 
            resources.ApplyResources(this.bonusCheckBox, "bonusCheckBox");
            this.bonusCheckBox.Name = "bonusCheckBox";
            this.bonusCheckBox.UseVisualStyleBackColor = true;
            this.bonusCheckBox.CheckedChanged += new System.EventHandler(this.bonusCheckBox_CheckedChanged);
            // 
            // discountTabPage
            // 
            this.discountTabPage.Controls.Add(this.groupBox1);
            this.discountTabPage.Controls.Add(this.discountsGroupBox);
            resources.ApplyResources(this.discountTabPage, "discountTabPage");
            this.discountTabPage.Name = "discountTabPage";
            this.discountTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.discountsToolStrip);
            this.groupBox1.Controls.Add(this.discountsGrid);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // discountsToolStrip
            // 
            this.discountsToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.discountsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.errorProvider.SetIconPadding(this.discountsToolStrip, ((int)(resources.GetObject("discountsToolStrip.IconPadding"))));
            this.discountsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editDiscountsToolStripButton,
            this.tariffScaleToolStripLabel,
            this.enableDiscountToolStripButton,
            this.changeTariffScaleButton});
            resources.ApplyResources(this.discountsToolStrip, "discountsToolStrip");
            this.discountsToolStrip.Name = "discountsToolStrip";
            this.discountsToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // editDiscountsToolStripButton
            // 
            this.editDiscountsToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.editDiscountsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editDiscountsToolStripButton, "editDiscountsToolStripButton");
            this.editDiscountsToolStripButton.Name = "editDiscountsToolStripButton";
            this.editDiscountsToolStripButton.Click += new System.EventHandler(this.OnDiscountEditClick);
            // 
            // tariffScaleToolStripLabel
            // 
            resources.ApplyResources(this.tariffScaleToolStripLabel, "tariffScaleToolStripLabel");
            this.tariffScaleToolStripLabel.Name = "tariffScaleToolStripLabel";
            // 
            // enableDiscountToolStripButton
            // 
            this.enableDiscountToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.enableDiscountToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enableDiscountToolStripButton.Image = global::MediaPlanner.Properties.Resources.mediaplan_spots;
            resources.ApplyResources(this.enableDiscountToolStripButton, "enableDiscountToolStripButton");
            this.enableDiscountToolStripButton.Name = "enableDiscountToolStripButton";
            this.enableDiscountToolStripButton.Click += new System.EventHandler(this.enableDiscountToolStripButton_Click);
            // 
            // changeTariffScaleButton
            // 
            this.changeTariffScaleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeTariffScaleButton.Image = global::MediaPlanner.Properties.Resources._16x16tariff;
            resources.ApplyResources(this.changeTariffScaleButton, "changeTariffScaleButton");
            this.changeTariffScaleButton.Name = "changeTariffScaleButton";
            this.changeTariffScaleButton.Click += new System.EventHandler(this.changeTariffScaleMenuItem_Click);
            // 
            // discountsGrid
            // 
            this.discountsGrid.AllowUserToAddRows = false;
            this.discountsGrid.AllowUserToDeleteRows = false;
            this.discountsGrid.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.discountsGrid, "discountsGrid");
            this.discountsGrid.AutoGenerateColumns = false;
            this.discountsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.discountsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.discountNameColumn,
            this.Type,
            this.discountValueColumn,
            this.discountSelectedColumn,
            this.CombinationType,
            this.mediaplanIdColumn});
            this.discountsGrid.ContextMenuStrip = this.discountContextMenu;
            this.discountsGrid.DataSource = this.discountsSource;
            this.discountsGrid.DefaultSortedColumn = "";
            this.discountsGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.discountsGrid.MultiSelect = false;
            this.discountsGrid.Name = "discountsGrid";
            this.discountsGrid.ReadOnly = true;
            this.discountsGrid.RowTemplate.Height = 24;
            this.discountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.discountsGrid.SelectionChanged += new System.EventHandler(this.OnDiscountGridSelectionChanged);
            // 
            // discountNameColumn
            // 
            this.discountNameColumn.DataPropertyName = "Name";
            this.discountNameColumn.FillWeight = 43.53209F;
            resources.ApplyResources(this.discountNameColumn, "discountNameColumn");
            this.discountNameColumn.Name = "discountNameColumn";
            this.discountNameColumn.ReadOnly = true;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "DiscountType";
            resources.ApplyResources(this.Type, "Type");
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // discountValueColumn
            // 
            this.discountValueColumn.DataPropertyName = "Value";
            dataGridViewCellStyle1.Format = "N2";
            dataGridViewCellStyle1.NullValue = null;
            this.discountValueColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.discountValueColumn.FillWeight = 50F;
            resources.ApplyResources(this.discountValueColumn, "discountValueColumn");
            this.discountValueColumn.Name = "discountValueColumn";
            this.discountValueColumn.ReadOnly = true;
            // 
            // discountSelectedColumn
            // 
            this.discountSelectedColumn.DataPropertyName = "UseDiscount";
            this.discountSelectedColumn.FillWeight = 9.330658F;
            resources.ApplyResources(this.discountSelectedColumn, "discountSelectedColumn");
            this.discountSelectedColumn.Name = "discountSelectedColumn";
            this.discountSelectedColumn.ReadOnly = true;
            this.discountSelectedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.discountSelectedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CombinationType
            // 
            this.CombinationType.DataPropertyName = "CombinationType";
            resources.ApplyResources(this.CombinationType, "CombinationType");
            this.CombinationType.Name = "CombinationType";
            this.CombinationType.ReadOnly = true;
            // 
            // mediaplanIdColumn
            // 
            this.mediaplanIdColumn.DataPropertyName = "Id";
            resources.ApplyResources(this.mediaplanIdColumn, "mediaplanIdColumn");
            this.mediaplanIdColumn.Name = "mediaplanIdColumn";
            this.mediaplanIdColumn.ReadOnly = true;
            // 
            // discountContextMenu
            // 
            this.discountContextMenu.Name = "discountContextMenu";
            resources.ApplyResources(this.discountContextMenu, "discountContextMenu");
            this.discountContextMenu.ToolStrip = this.discountsToolStrip;
            // 
            // discountsGroupBox
            // 
            resources.ApplyResources(this.discountsGroupBox, "discountsGroupBox");
            this.discountsGroupBox.Controls.Add(this.totalRuntimeTextBox);
            this.discountsGroupBox.Controls.Add(this.label10);
            this.discountsGroupBox.Controls.Add(this.vatPanel);
            this.discountsGroupBox.Controls.Add(this.payerLabel);
            this.discountsGroupBox.Controls.Add(this.payersList);
            this.discountsGroupBox.Controls.Add(this.label1);
            this.discountsGroupBox.Controls.Add(this.bonusReleasesCostTextBox);
            this.discountsGroupBox.Controls.Add(this.paymentWay);
            this.discountsGroupBox.Controls.Add(this.bonusReleasesCostLabel);
            this.discountsGroupBox.Controls.Add(this.bonusReleasesCountTextBox);
            this.discountsGroupBox.Controls.Add(this.bonusReleasesCountLabel);
            this.discountsGroupBox.Controls.Add(this.totalPhonogramsTextBox);
            this.discountsGroupBox.Controls.Add(this.label6);
            this.discountsGroupBox.Controls.Add(this.totalCostWithoutDiscoutsTextBox);
            this.discountsGroupBox.Controls.Add(this.label5);
            this.discountsGroupBox.Controls.Add(this.totalCostWithDiscoutsTextBox);
            this.discountsGroupBox.Controls.Add(this.costLabel);
            this.discountsGroupBox.Name = "discountsGroupBox";
            this.discountsGroupBox.TabStop = false;
            // 
            // totalRuntimeTextBox
            // 
            resources.ApplyResources(this.totalRuntimeTextBox, "totalRuntimeTextBox");
            this.totalRuntimeTextBox.Name = "totalRuntimeTextBox";
            this.totalRuntimeTextBox.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // vatPanel
            // 
            this.vatPanel.Controls.Add(this.withOutVatValueTextBox);
            this.vatPanel.Controls.Add(this.withVatValueTextBox);
            this.vatPanel.Controls.Add(this.label3);
            this.vatPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.vatPanel, "vatPanel");
            this.vatPanel.Name = "vatPanel";
            // 
            // withOutVatValueTextBox
            // 
            resources.ApplyResources(this.withOutVatValueTextBox, "withOutVatValueTextBox");
            this.withOutVatValueTextBox.Name = "withOutVatValueTextBox";
            this.withOutVatValueTextBox.ReadOnly = true;
            // 
            // withVatValueTextBox
            // 
            resources.ApplyResources(this.withVatValueTextBox, "withVatValueTextBox");
            this.withVatValueTextBox.Name = "withVatValueTextBox";
            this.withVatValueTextBox.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // payerLabel
            // 
            resources.ApplyResources(this.payerLabel, "payerLabel");
            this.payerLabel.Name = "payerLabel";
            // 
            // payersList
            // 
            this.payersList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.payersList.FormattingEnabled = true;
            resources.ApplyResources(this.payersList, "payersList");
            this.payersList.Name = "payersList";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bonusReleasesCostTextBox
            // 
            resources.ApplyResources(this.bonusReleasesCostTextBox, "bonusReleasesCostTextBox");
            this.bonusReleasesCostTextBox.Name = "bonusReleasesCostTextBox";
            this.bonusReleasesCostTextBox.ReadOnly = true;
            // 
            // paymentWay
            // 
            this.paymentWay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paymentWay.FormattingEnabled = true;
            resources.ApplyResources(this.paymentWay, "paymentWay");
            this.paymentWay.Name = "paymentWay";
            // 
            // bonusReleasesCostLabel
            // 
            resources.ApplyResources(this.bonusReleasesCostLabel, "bonusReleasesCostLabel");
            this.bonusReleasesCostLabel.Name = "bonusReleasesCostLabel";
            // 
            // bonusReleasesCountTextBox
            // 
            resources.ApplyResources(this.bonusReleasesCountTextBox, "bonusReleasesCountTextBox");
            this.bonusReleasesCountTextBox.Name = "bonusReleasesCountTextBox";
            this.bonusReleasesCountTextBox.ReadOnly = true;
            // 
            // bonusReleasesCountLabel
            // 
            resources.ApplyResources(this.bonusReleasesCountLabel, "bonusReleasesCountLabel");
            this.bonusReleasesCountLabel.Name = "bonusReleasesCountLabel";
            // 
            // totalPhonogramsTextBox
            // 
            resources.ApplyResources(this.totalPhonogramsTextBox, "totalPhonogramsTextBox");
            this.totalPhonogramsTextBox.Name = "totalPhonogramsTextBox";
            this.totalPhonogramsTextBox.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // totalCostWithoutDiscoutsTextBox
            // 
            resources.ApplyResources(this.totalCostWithoutDiscoutsTextBox, "totalCostWithoutDiscoutsTextBox");
            this.totalCostWithoutDiscoutsTextBox.Name = "totalCostWithoutDiscoutsTextBox";
            this.totalCostWithoutDiscoutsTextBox.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // totalCostWithDiscoutsTextBox
            // 
            resources.ApplyResources(this.totalCostWithDiscoutsTextBox, "totalCostWithDiscoutsTextBox");
            this.totalCostWithDiscoutsTextBox.Name = "totalCostWithDiscoutsTextBox";
            this.totalCostWithDiscoutsTextBox.ReadOnly = true;
            // 
            // costLabel
            // 
            resources.ApplyResources(this.costLabel, "costLabel");
            this.costLabel.Name = "costLabel";
            // 
            // spotDiscountTabPage
            // 
            this.spotDiscountTabPage.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.spotDiscountTabPage, "spotDiscountTabPage");
            this.spotDiscountTabPage.Name = "spotDiscountTabPage";
            this.spotDiscountTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.toolStrip2);
            this.groupBox2.Controls.Add(this.spotDiscountsGrid);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.errorProvider.SetIconPadding(this.toolStrip2, ((int)(resources.GetObject("toolStrip2.IconPadding"))));
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2,
            this.toolStripLabel3});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::MediaPlanner.Properties.Resources.mediaplan_spots;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.OnSetSelectedDiscountForSpot);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            // 
            // spotDiscountsGrid
            // 
            this.spotDiscountsGrid.AllowUserToAddRows = false;
            this.spotDiscountsGrid.AllowUserToDeleteRows = false;
            this.spotDiscountsGrid.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.spotDiscountsGrid, "spotDiscountsGrid");
            this.spotDiscountsGrid.AutoGenerateColumns = false;
            this.spotDiscountsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.spotDiscountsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SpotName,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.IsUsed,
            this.dataGridViewTextBoxColumn9});
            this.spotDiscountsGrid.DataSource = this.spotDiscountsSource;
            this.spotDiscountsGrid.DefaultSortedColumn = "";
            this.spotDiscountsGrid.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
            this.spotDiscountsGrid.MultiSelect = false;
            this.spotDiscountsGrid.Name = "spotDiscountsGrid";
            this.spotDiscountsGrid.ReadOnly = true;
            this.spotDiscountsGrid.RowTemplate.Height = 24;
            this.spotDiscountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // SpotName
            // 
            this.SpotName.DataPropertyName = "SpotName";
            this.SpotName.FillWeight = 224.989F;
            resources.ApplyResources(this.SpotName, "SpotName");
            this.SpotName.Name = "SpotName";
            this.SpotName.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "DiscountName";
            this.dataGridViewTextBoxColumn4.FillWeight = 500F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "DiscountType";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Value";
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // IsUsed
            // 
            this.IsUsed.DataPropertyName = "IsUsedText";
            resources.ApplyResources(this.IsUsed, "IsUsed");
            this.IsUsed.Name = "IsUsed";
            this.IsUsed.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "Id";
            resources.ApplyResources(this.dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // mediaplanNameTextBox
            // 
            resources.ApplyResources(this.mediaplanNameTextBox, "mediaplanNameTextBox");
            this.mediaplanNameTextBox.Name = "mediaplanNameTextBox";
            // 
            // mediaplanNameLabel
            // 
            resources.ApplyResources(this.mediaplanNameLabel, "mediaplanNameLabel");
            this.mediaplanNameLabel.Name = "mediaplanNameLabel";
            // 
            // changePeriodButton
            // 
            resources.ApplyResources(this.changePeriodButton, "changePeriodButton");
            this.changePeriodButton.Name = "changePeriodButton";
            this.changePeriodButton.UseVisualStyleBackColor = true;
            this.changePeriodButton.Click += new System.EventHandler(this.changePeriodButton_Click);
            // 
            // endPeriodPicker
            // 
            this.errorProvider.SetIconPadding(this.endPeriodPicker, ((int)(resources.GetObject("endPeriodPicker.IconPadding"))));
            this.warningProvider.SetIconPadding(this.endPeriodPicker, ((int)(resources.GetObject("endPeriodPicker.IconPadding1"))));
            resources.ApplyResources(this.endPeriodPicker, "endPeriodPicker");
            this.endPeriodPicker.Name = "endPeriodPicker";
            this.endPeriodPicker.ValueChanged += new System.EventHandler(this.beginPeriodPicker_ValueChanged);
            // 
            // frequencyLabel
            // 
            resources.ApplyResources(this.frequencyLabel, "frequencyLabel");
            this.frequencyLabel.Name = "frequencyLabel";
            // 
            // beginPeriodLabel
            // 
            resources.ApplyResources(this.beginPeriodLabel, "beginPeriodLabel");
            this.beginPeriodLabel.Name = "beginPeriodLabel";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.applyButton);
            this.bottomPanel.Controls.Add(this.statusLabel);
            this.bottomPanel.Controls.Add(this.progressControl);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // progressControl
            // 
            resources.ApplyResources(this.progressControl, "progressControl");
            this.progressControl.Name = "progressControl";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.SetIconPadding(this.beginPeriodPicker, ((int)(resources.GetObject("beginPeriodPicker.IconPadding"))));
            this.warningProvider.SetIconPadding(this.beginPeriodPicker, ((int)(resources.GetObject("beginPeriodPicker.IconPadding1"))));
            // 
            // beginPeriodPicker
            // 
            resources.ApplyResources(this.beginPeriodPicker, "beginPeriodPicker");
            this.beginPeriodPicker.Name = "beginPeriodPicker";
            this.beginPeriodPicker.ValueChanged += new System.EventHandler(this.beginPeriodPicker_ValueChanged);
            // 
            // covenanteeName
            // 
            resources.ApplyResources(this.covenanteeName, "covenanteeName");
            this.covenanteeName.BackColor = System.Drawing.SystemColors.Info;
            this.covenanteeName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.covenanteeName.Name = "covenanteeName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // showVersions
            // 
            resources.ApplyResources(this.showVersions, "showVersions");
            this.showVersions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.showVersions.FormattingEnabled = true;
            this.showVersions.Name = "showVersions";
            this.showVersions.SelectedIndexChanged += new System.EventHandler(this.showVersions_SelectedIndexChanged);
            this.showVersions.SelectionChangeCommitted += new System.EventHandler(this.showVersions_SelectionChangeCommitted);
            // 
            // versionSelectionPanel
            // 
            resources.ApplyResources(this.versionSelectionPanel, "versionSelectionPanel");
            this.versionSelectionPanel.Controls.Add(this.showVersions);
            this.versionSelectionPanel.Controls.Add(this.label4);
            this.versionSelectionPanel.Name = "versionSelectionPanel";
            // 
            // menuButton
            // 
            resources.ApplyResources(this.menuButton, "menuButton");
            this.menuButton.Name = "menuButton";
            this.menuButton.UseVisualStyleBackColor = true;
            this.menuButton.Click += new System.EventHandler(this.menuButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mediaPlanMenuItem});
            this.mainMenu.Name = "mainMenu";
            resources.ApplyResources(this.mainMenu, "mainMenu");
            // 
            // mediaPlanMenuItem
            // 
            this.mediaPlanMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCommentMediaPlanMenuItem,
            this.changeTariffScaleMenuItem,
            this.arrangePhonogramsMenuItem,
            this.toolStripSeparator1,
            this.refreshMenuItem});
            this.mediaPlanMenuItem.Name = "mediaPlanMenuItem";
            resources.ApplyResources(this.mediaPlanMenuItem, "mediaPlanMenuItem");
            // 
            // editCommentMediaPlanMenuItem
            // 
            this.editCommentMediaPlanMenuItem.Name = "editCommentMediaPlanMenuItem";
            resources.ApplyResources(this.editCommentMediaPlanMenuItem, "editCommentMediaPlanMenuItem");
            this.editCommentMediaPlanMenuItem.Click += new System.EventHandler(this.editCommentMediaPlanMenuItem_Click);
            // 
            // changeTariffScaleMenuItem
            // 
            this.changeTariffScaleMenuItem.Name = "changeTariffScaleMenuItem";
            resources.ApplyResources(this.changeTariffScaleMenuItem, "changeTariffScaleMenuItem");
            this.changeTariffScaleMenuItem.Click += new System.EventHandler(this.changeTariffScaleMenuItem_Click);
            // 
            // arrangePhonogramsMenuItem
            // 
            this.arrangePhonogramsMenuItem.Name = "arrangePhonogramsMenuItem";
            resources.ApplyResources(this.arrangePhonogramsMenuItem, "arrangePhonogramsMenuItem");
            this.arrangePhonogramsMenuItem.Click += new System.EventHandler(this.arrangePhonogramsMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Name = "refreshMenuItem";
            resources.ApplyResources(this.refreshMenuItem, "refreshMenuItem");
            this.refreshMenuItem.Click += new System.EventHandler(this.refreshMenuItem_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // schedulesComboBox
            // 
            resources.ApplyResources(this.schedulesComboBox, "schedulesComboBox");
            this.schedulesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.schedulesComboBox.FormattingEnabled = true;
            this.schedulesComboBox.Name = "schedulesComboBox";
            this.schedulesComboBox.SelectedIndexChanged += new System.EventHandler(this.OnScheduleIndexChanged);
            // 
            // networkNameLabel
            // 
            resources.ApplyResources(this.networkNameLabel, "networkNameLabel");
            this.networkNameLabel.Name = "networkNameLabel";
            // 
            // scrollPeriodForwardButton
            // 
            resources.ApplyResources(this.scrollPeriodForwardButton, "scrollPeriodForwardButton");
            this.scrollPeriodForwardButton.Name = "scrollPeriodForwardButton";
            this.scrollPeriodForwardButton.UseVisualStyleBackColor = true;
            this.scrollPeriodForwardButton.Click += new System.EventHandler(this.scrollPeriodForwardButton_Click);
            // 
            // scrollPeriodBackwardButton
            // 
            resources.ApplyResources(this.scrollPeriodBackwardButton, "scrollPeriodBackwardButton");
            this.scrollPeriodBackwardButton.Name = "scrollPeriodBackwardButton";
            this.scrollPeriodBackwardButton.UseVisualStyleBackColor = true;
            this.scrollPeriodBackwardButton.Click += new System.EventHandler(this.scrollPeriodBackwardButton_Click);
            // 
            // periodSelectorComboBox
            // 
            this.periodSelectorComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.periodSelectorComboBox, "periodSelectorComboBox");
            this.periodSelectorComboBox.Name = "periodSelectorComboBox";
            this.periodSelectorComboBox.SelectedIndexChanged += new System.EventHandler(this.periodSelectorComboBox_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // endPeriodLabel
            // 
            resources.ApplyResources(this.endPeriodLabel, "endPeriodLabel");
            this.endPeriodLabel.Name = "endPeriodLabel";
            // 
            // selectDaypartButton
            // 
            resources.ApplyResources(this.selectDaypartButton, "selectDaypartButton");
            this.selectDaypartButton.Name = "selectDaypartButton";
            this.selectDaypartButton.UseVisualStyleBackColor = true;
            this.selectDaypartButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // daypartPanel
            // 
            this.daypartPanel.Controls.Add(this.selecetedDaypartTextBox);
            this.daypartPanel.Controls.Add(this.daypartLabel);
            this.daypartPanel.Controls.Add(this.resetDaypartButton);
            this.daypartPanel.Controls.Add(this.selectDaypartButton);
            resources.ApplyResources(this.daypartPanel, "daypartPanel");
            this.daypartPanel.Name = "daypartPanel";
            // 
            // selecetedDaypartTextBox
            // 
            resources.ApplyResources(this.selecetedDaypartTextBox, "selecetedDaypartTextBox");
            this.selecetedDaypartTextBox.Name = "selecetedDaypartTextBox";
            this.selecetedDaypartTextBox.ReadOnly = true;
            // 
            // daypartLabel
            // 
            resources.ApplyResources(this.daypartLabel, "daypartLabel");
            this.daypartLabel.Name = "daypartLabel";
            // 
            // resetDaypartButton
            // 
            resources.ApplyResources(this.resetDaypartButton, "resetDaypartButton");
            this.resetDaypartButton.Name = "resetDaypartButton";
            this.resetDaypartButton.UseVisualStyleBackColor = true;
            this.resetDaypartButton.Click += new System.EventHandler(this.resetDaypartButton_Click);
            // 
            // dataGridViewColumnSelector1
            // 
            this.dataGridViewColumnSelector1.Name = "dataGridViewColumnSelector1";
            resources.ApplyResources(this.dataGridViewColumnSelector1, "dataGridViewColumnSelector1");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.broadcastsList);
            this.panel2.Controls.Add(this.label9);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // broadcastsList
            // 
            this.broadcastsList.CheckOnClick = true;
            this.broadcastsList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.broadcastsList.DropDownHeight = 1;
            this.broadcastsList.FormattingEnabled = true;
            resources.ApplyResources(this.broadcastsList, "broadcastsList");
            this.broadcastsList.Name = "broadcastsList";
            this.broadcastsList.Sorted = true;
            this.broadcastsList.ValueSeparator = ", ";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "Enabled";
            this.dataGridViewCheckBoxColumn1.FillWeight = 29.52304F;
            this.dataGridViewCheckBoxColumn1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn1.FillWeight = 150.5655F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn2.FillWeight = 179.1064F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn3.FillWeight = 91.37057F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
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
            // PlanIdentifier
            // 
            this.PlanIdentifier.DataPropertyName = "PlanIdentifier";
            resources.ApplyResources(this.PlanIdentifier, "PlanIdentifier");
            this.PlanIdentifier.Name = "PlanIdentifier";
            this.PlanIdentifier.ReadOnly = true;
            // 
            // trailersDbId
            // 
            this.trailersDbId.DataPropertyName = "DDB_ID";
            resources.ApplyResources(this.trailersDbId, "trailersDbId");
            this.trailersDbId.Name = "trailersDbId";
            this.trailersDbId.ReadOnly = true;
            // 
            // PlaceWay
            // 
            this.PlaceWay.DataPropertyName = "MultilocalPlaceName";
            resources.ApplyResources(this.PlaceWay, "PlaceWay");
            this.PlaceWay.Name = "PlaceWay";
            // 
            // CovenanteeColumn
            // 
            this.CovenanteeColumn.DataPropertyName = "CovenanteeName";
            resources.ApplyResources(this.CovenanteeColumn, "CovenanteeColumn");
            this.CovenanteeColumn.Name = "CovenanteeColumn";
            this.CovenanteeColumn.ReadOnly = true;
            this.CovenanteeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.CovenanteeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerTemplateTypeColumn
            // 
            this.trailerTemplateTypeColumn.DataPropertyName = "TypeTemplateName";
            resources.ApplyResources(this.trailerTemplateTypeColumn, "trailerTemplateTypeColumn");
            this.trailerTemplateTypeColumn.Name = "trailerTemplateTypeColumn";
            this.trailerTemplateTypeColumn.ReadOnly = true;
            this.trailerTemplateTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerTemplateTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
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
            // trailerPlannedDurationColumn
            // 
            this.trailerPlannedDurationColumn.DataPropertyName = "PlannedDuration";
            resources.ApplyResources(this.trailerPlannedDurationColumn, "trailerPlannedDurationColumn");
            this.trailerPlannedDurationColumn.Name = "trailerPlannedDurationColumn";
            this.trailerPlannedDurationColumn.ReadOnly = true;
            this.trailerPlannedDurationColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.trailerPlannedDurationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerCommonDurationColumn
            // 
            this.trailerCommonDurationColumn.DataPropertyName = "CommonDuration";
            resources.ApplyResources(this.trailerCommonDurationColumn, "trailerCommonDurationColumn");
            this.trailerCommonDurationColumn.Name = "trailerCommonDurationColumn";
            this.trailerCommonDurationColumn.ReadOnly = true;
            // 
            // placementSpotsCount
            // 
            this.placementSpotsCount.DataPropertyName = "SpotsCountExt";
            resources.ApplyResources(this.placementSpotsCount, "placementSpotsCount");
            this.placementSpotsCount.Name = "placementSpotsCount";
            this.placementSpotsCount.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.placementSpotsCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // trailerDaysCountColumn
            // 
            this.trailerDaysCountColumn.DataPropertyName = "DaysCount";
            resources.ApplyResources(this.trailerDaysCountColumn, "trailerDaysCountColumn");
            this.trailerDaysCountColumn.Name = "trailerDaysCountColumn";
            this.trailerDaysCountColumn.ReadOnly = true;
            // 
            // PlacementMethod
            // 
            this.PlacementMethod.DataPropertyName = "PlacementMethodName";
            resources.ApplyResources(this.PlacementMethod, "PlacementMethod");
            this.PlacementMethod.Name = "PlacementMethod";
            this.PlacementMethod.ReadOnly = true;
            this.PlacementMethod.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.PlacementMethod.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BroadcastColumn
            // 
            this.BroadcastColumn.DataPropertyName = "BroadcastName";
            resources.ApplyResources(this.BroadcastColumn, "BroadcastColumn");
            this.BroadcastColumn.Name = "BroadcastColumn";
            this.BroadcastColumn.ReadOnly = true;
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
            // MediaPlanForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.daypartPanel);
            this.Controls.Add(this.periodSelectorComboBox);
            this.Controls.Add(this.endPeriodLabel);
            this.Controls.Add(this.changePeriodButton);
            this.Controls.Add(this.beginPeriodLabel);
            this.Controls.Add(this.beginPeriodPicker);
            this.Controls.Add(this.endPeriodPicker);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.networkNameLabel);
            this.Controls.Add(this.schedulesComboBox);
            this.Controls.Add(this.menuButton);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.covenanteeName);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.frequencyLabel);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.versionSelectionPanel);
            this.Controls.Add(this.mediaplanNameLabel);
            this.Controls.Add(this.mediaplanNameTextBox);
            this.Controls.Add(this.scrollPeriodForwardButton);
            this.Controls.Add(this.scrollPeriodBackwardButton);
            this.Name = "MediaPlanForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MediaPlanForm_FormClosing);
            this.Load += new System.EventHandler(this.MediaPlanForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
             ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.commentPanel.ResumeLayout(false);
            this.commentPanel.PerformLayout();
            this.managersPanel.ResumeLayout(false);
            this.managersPanel.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.spotsTabPage.ResumeLayout(false);
            this.spotsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersGrid)).EndInit();
            this.trailersToolStrip.ResumeLayout(false);
             this.trailersToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trailersSource)).EndInit();
            this.discountTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.discountsToolStrip.ResumeLayout(false);
            this.discountsToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.discountsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.discountsSource)).EndInit();
            this.discountsGroupBox.ResumeLayout(false);
            this.discountsGroupBox.PerformLayout();
            this.vatPanel.ResumeLayout(false);
            this.vatPanel.PerformLayout();
            this.spotDiscountTabPage.ResumeLayout(false);
             this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spotDiscountsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spotDiscountsSource)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.versionSelectionPanel.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.daypartPanel.ResumeLayout(false);
            this.daypartPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
             this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        private System.Windows.Forms.DataGridViewTextBoxColumn BroadcastColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CombinationType;
        private DataGridViewTextBoxColumnEx CovenanteeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsUsed;
        private System.Windows.Forms.DataGridViewTextBoxColumn PlaceWay;
        private System.Windows.Forms.DataGridViewTextBoxColumn PlacementMethod;
        private System.Windows.Forms.DataGridViewTextBoxColumn PlanIdentifier;
        private System.Windows.Forms.Label PositionLink;
        private storm.controls.ColorComboBoxEx PositionLinkColorComboBox;
        private System.Windows.Forms.Button SetEditModeButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn SpotName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.ToolStripDropDownButton addTrailerBtn;
        private System.Windows.Forms.ToolStripMenuItem addTrailerMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addTrailerMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem addTrailerMenuItem3;
        private System.Windows.Forms.ToolStripButton advertisingBlocksBtn;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.ToolStripMenuItem arrangePhonogramsMenuItem;
        private System.Windows.Forms.Label beginPeriodLabel;
        private System.Windows.Forms.DateTimePicker beginPeriodPicker;
        private System.Windows.Forms.CheckBox bonusCheckBox;
        private System.Windows.Forms.Label bonusReleasesCostLabel;
        private System.Windows.Forms.TextBox bonusReleasesCostTextBox;
        private System.Windows.Forms.Label bonusReleasesCountLabel;
        private System.Windows.Forms.TextBox bonusReleasesCountTextBox;
        private System.Windows.Forms.Panel bottomPanel;
        private storm.controls.CheckedComboBox broadcastsList;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolStripButton changeBroadcastToolStripButton;
        private System.Windows.Forms.Button changePeriodButton;
        private System.Windows.Forms.ToolStripButton changeSpotToolStripButton;
        private System.Windows.Forms.ToolStripButton changeTariffScaleButton;
        private System.Windows.Forms.ToolStripMenuItem changeTariffScaleMenuItem;
        private System.Windows.Forms.ToolStripButton changeTrailerToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem clockBouncePosMenuItem;
        private System.Windows.Forms.TextBox commentEdit;
        private System.Windows.Forms.Label commentLabel;
        private System.Windows.Forms.Panel commentPanel;
        private System.Windows.Forms.ListBox conflicts;
        private System.Windows.Forms.Label costLabel;
        private System.Windows.Forms.Label covenanteeName;
        private System.Windows.Forms.ToolStripButton createSpotCopyToolStripButton;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewColumnSelector dataGridViewColumnSelector1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.Label daypartLabel;
        private System.Windows.Forms.Panel daypartPanel;
        private GridContextMenu discountContextMenu;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountSelectedColumn;
        private System.Windows.Forms.TabPage discountTabPage;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountValueColumn;
        private DataGridViewEx discountsGrid;
        private System.Windows.Forms.GroupBox discountsGroupBox;
        private System.Windows.Forms.BindingSource discountsSource;
        private System.Windows.Forms.ToolStrip discountsToolStrip;
        private System.Windows.Forms.Button editCommentButton;
        private System.Windows.Forms.ToolStripMenuItem editCommentMediaPlanMenuItem;
        private System.Windows.Forms.ToolStripButton editDiscountsToolStripButton;
        private System.Windows.Forms.ToolStripButton enableBroadcastFilterToolStripButton;
        private System.Windows.Forms.ToolStripButton enableDiscountToolStripButton;
        private System.Windows.Forms.Label endPeriodLabel;
        private System.Windows.Forms.DateTimePicker endPeriodPicker;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn externalPhsColumn;
        private System.Windows.Forms.ToolStripMenuItem firstPosMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freePosMenuItem;
        private System.Windows.Forms.RadioButton freeSecondsRadioButton;
        private System.Windows.Forms.RadioButton freeStateRadioButton;
        private System.Windows.Forms.Label frequencyLabel;
        private GridContextMenu gridContextMenu1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label_managers;
        private System.Windows.Forms.ToolStripMenuItem lastPosMenuItem;
        private System.Windows.Forms.ContextMenuStrip mainMenu;
        private System.Windows.Forms.Panel managersPanel;
        private System.Windows.Forms.DataGridViewTextBoxColumn mediaPlanColum;
        private System.Windows.Forms.ToolStripMenuItem mediaPlanMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn mediaPlanNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mediaplanIdColumn;
        private System.Windows.Forms.Label mediaplanNameLabel;
        private System.Windows.Forms.TextBox mediaplanNameTextBox;
        private System.Windows.Forms.Button menuButton;
        private System.Windows.Forms.ToolStripButton musicBlocksBtn;
        private System.Windows.Forms.Label networkNameLabel;
        private System.Windows.Forms.ToolStripButton newsBlocksBtn;
        private System.Windows.Forms.RadioButton occupationCalcCheckBox;
        private System.Windows.Forms.RadioButton occupiedSecondsRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ToolStripButton onlyFilledColumnsBtn;
        private System.Windows.Forms.ToolStripButton onlyFilledRowsBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label payerLabel;
        private System.Windows.Forms.ComboBox payersList;
        private System.Windows.Forms.ComboBox paymentWay;
        private System.Windows.Forms.ComboBox periodSelectorComboBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn placementSpotsCount;
        private System.Windows.Forms.ToolStripMenuItem plannedDurationMenuItem;
        private storm.controls.planningGrid.PlanningGrid planningGrid;
        private System.Windows.Forms.ToolStripButton playTrailerToolStripButton;
        private ProgressControl progressControl;
        private System.Windows.Forms.ToolStripMenuItem refreshMenuItem;
        private System.Windows.Forms.ToolStripButton removeTrailerToolStripButton;
        private System.Windows.Forms.Button resetDaypartButton;
        private System.Windows.Forms.ToolStripMenuItem runtimeDurationMenuItem;
        private System.Windows.Forms.ComboBox schedulesComboBox;
        private System.Windows.Forms.Button scrollPeriodBackwardButton;
        private System.Windows.Forms.Button scrollPeriodForwardButton;
        private System.Windows.Forms.ToolStripMenuItem secondPosMenuItem;
        private System.Windows.Forms.TextBox selecetedDaypartTextBox;
        private System.Windows.Forms.Button selectDaypartButton;
        private System.Windows.Forms.ToolStripButton showAirButton;
        private System.Windows.Forms.ToolStripButton showBlocksBtn;
        private System.Windows.Forms.ComboBox showVersions;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.TabPage spotDiscountTabPage;
        private DataGridViewEx spotDiscountsGrid;
        private System.Windows.Forms.BindingSource spotDiscountsSource;
        private System.Windows.Forms.TabPage spotsTabPage;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ToolStripLabel tariffScaleToolStripLabel;
        private storm.controls.TextBoxWithButton tb_managers;
        private System.Windows.Forms.ToolStripMenuItem thirdPosMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox totalCostWithDiscoutsTextBox;
        private System.Windows.Forms.TextBox totalCostWithoutDiscoutsTextBox;
        private System.Windows.Forms.TextBox totalPhonogramsTextBox;
        private System.Windows.Forms.TextBox totalRuntimeTextBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn trailerCommonDurationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn trailerDaysCountColumn;
        private System.Windows.Forms.ToolStripDropDownButton trailerDurationTypeButton;
        private DataGridViewTextBoxColumnEx trailerLengthColumn;
        private DataGridViewTextBoxColumnEx trailerNumberColumn;
        private DataGridViewTextBoxColumnEx trailerPlannedDurationColumn;
        private DataGridViewTextBoxColumnEx trailerTemplateTypeColumn;
        private DataGridViewTextBoxColumnEx trailerTextColumn;
        private DataGridViewTextBoxColumnEx trailerTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn trailersDbId;
        private DataGridViewEx trailersGrid;
        private System.Windows.Forms.BindingSource trailersSource;
        private System.Windows.Forms.ToolStrip trailersToolStrip;
        private System.Windows.Forms.ToolStripButton untypedBlocksBtn;
        private System.Windows.Forms.ToolStripDropDownButton updateSpotPositionToolStripButton;
        private System.Windows.Forms.Panel vatPanel;
        private System.Windows.Forms.Panel versionSelectionPanel;
        private VerticalViewGrid verticalViewGrid;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.TextBox withOutVatValueTextBox;
        private System.Windows.Forms.TextBox withVatValueTextBox;
        private System.ComponentModel.IContainer components;
    }
}
