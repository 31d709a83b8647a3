using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using storm.controls;

namespace MediaPlanner.Forms
{
	public partial class OptionsForm
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel2 = new System.Windows.Forms.Panel();
			this.reportTemplatesGrid = new System.Windows.Forms.DataGridView();
			this.reportTemplateNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.reportTemplateApplicationColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.IsActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.reportTemplateIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ActiveApplication = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ReportType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TemplateStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label25 = new System.Windows.Forms.Label();
			this.externalReportProcessorGroupBox = new System.Windows.Forms.GroupBox();
			this.label26 = new System.Windows.Forms.Label();
			this.selectedExternalProcessorComboBox = new System.Windows.Forms.ComboBox();
			this.xsltTemplateGroupBox = new System.Windows.Forms.GroupBox();
			this.xsltTemplateTextBox = new System.Windows.Forms.TextBox();
			this.reportProcessorTypeComboBox = new System.Windows.Forms.ComboBox();
			this.EditReportButton = new System.Windows.Forms.Button();
			this.RemoveReport = new System.Windows.Forms.Button();
			this.AddNewReport = new System.Windows.Forms.Button();
			this.pasteFileButton = new System.Windows.Forms.Button();
			this.pasteClipboardButton = new System.Windows.Forms.Button();
			this.PaymentTypesDataGridView = new System.Windows.Forms.DataGridView();
			this.PaymentTypeColumn = new storm.controls.DataGridViewColoredColumn();
			this.SetColorButtonColumn = new System.Windows.Forms.DataGridViewButtonColumn();
			this.ColorTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PaymentTypesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.optionsTabControl = new System.Windows.Forms.TabControl();
			this.generalOptionsTabPage = new System.Windows.Forms.TabPage();
			this.ExtInfoForOccupationTimeCheckBox = new System.Windows.Forms.CheckBox();
			this.BillAutoNameGenerateCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.ClosedForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.AgreedForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.NoneForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.ApprovedForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.OnAirForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.ReservedForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.BlockedForBalanceCheckBox = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.defaultPeridDelayForBillTextBox = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.ApprovedForReadingCheckBox = new System.Windows.Forms.CheckBox();
			this.OnAirForReadingCheckBox = new System.Windows.Forms.CheckBox();
			this.ReservedForReadingCheckBox = new System.Windows.Forms.CheckBox();
			this.BlockedForReadingCheckBox = new System.Windows.Forms.CheckBox();
			this.disableEqualsMpNameСheckBox = new System.Windows.Forms.CheckBox();
			this.useStaticSpotsInBlock = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.defaultDurationInnerPhonogramTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.defaultDirectInclusionDurationTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.defaultPhonogramDuration = new System.Windows.Forms.TextBox();
			this.currencyNameTextBox = new System.Windows.Forms.TextBox();
			this.currencyNameLabel = new System.Windows.Forms.Label();
			this.simplifiedStateControlСheckBox = new System.Windows.Forms.CheckBox();
			this.ViewTabPage = new System.Windows.Forms.TabPage();
			this.FillingProgressScale = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.MediaplanPeriodBySpotsCheckBox = new System.Windows.Forms.CheckBox();
			this.FillingProgressEnabled = new System.Windows.Forms.CheckBox();
			this.HorizontalGridScale = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.SpotsViewStyleList = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.namingTabPage = new System.Windows.Forms.TabPage();
			this.MpNameTemplateGroupBox = new System.Windows.Forms.GroupBox();
			this.MpTemplateCounterTextBox = new System.Windows.Forms.TextBox();
			this.ChangeMpTemplateCounterButton = new System.Windows.Forms.Button();
			this.label18 = new System.Windows.Forms.Label();
			this.MpNameTemplateButton = new System.Windows.Forms.Button();
			this.MpNameTemplateTextBox = new System.Windows.Forms.TextBox();
			this.MpNameTemplateLabel = new System.Windows.Forms.Label();
			this.templatesTabPage = new System.Windows.Forms.TabPage();
			this.colorsPage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fontGroupBox = new System.Windows.Forms.GroupBox();
			this.underlineCheckBox = new System.Windows.Forms.CheckBox();
			this.italicCheckBox = new System.Windows.Forms.CheckBox();
			this.boldCheckBox = new System.Windows.Forms.CheckBox();
			this.customBackColorButton = new System.Windows.Forms.Button();
			this.customForeColorButton = new System.Windows.Forms.Button();
			this.backColorComboBox = new storm.controls.ColorComboBox();
			this.foreColorComboBox = new storm.controls.ColorComboBox();
			this.useDefaultsButton = new System.Windows.Forms.Button();
			this.elementsListBox = new System.Windows.Forms.ListBox();
			this.foreColorLabel = new System.Windows.Forms.Label();
			this.backColorLabel = new System.Windows.Forms.Label();
			this.elementsLabel = new System.Windows.Forms.Label();
			this.mousePage = new System.Windows.Forms.TabPage();
			this.removeMouseClickButton = new System.Windows.Forms.Button();
			this.mouseClicksListBox = new System.Windows.Forms.ListBox();
			this.clickSensorLabel = new System.Windows.Forms.Label();
			this.mouseActionsListBox = new System.Windows.Forms.ListBox();
			this.label7 = new System.Windows.Forms.Label();
			this.conflictPage = new System.Windows.Forms.TabPage();
			this.controlPhWithoutBroadcastList = new System.Windows.Forms.ComboBox();
			this.label28 = new System.Windows.Forms.Label();
			this.controlBlocWithoutBroadcastList = new System.Windows.Forms.ComboBox();
			this.label27 = new System.Windows.Forms.Label();
			this.checkSpotsPositionsList = new System.Windows.Forms.ComboBox();
			this.label22 = new System.Windows.Forms.Label();
			this.notEmptyBlockOverflowCheckableGroupBox = new storm.controls.CheckableGroupBox();
			this.notEmptyBlocklengthControlOverflowLabel = new System.Windows.Forms.Label();
			this.notEmptyBlockOverflowLenghtTextBox = new System.Windows.Forms.TextBox();
			this.disallowAddSpotToOverflowBlockCheck = new System.Windows.Forms.CheckBox();
			this.emptyPhLabelsList = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.voiceRepeatCheckBox = new System.Windows.Forms.CheckBox();
			this.controlBlockPhBroadcastsList = new System.Windows.Forms.ComboBox();
			this.severalSpotsInBlockList = new System.Windows.Forms.ComboBox();
			this.label21 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.oneClientConflictCheck = new System.Windows.Forms.CheckBox();
			this.lengthControlOverflowCheckableGroupBox = new storm.controls.CheckableGroupBox();
			this.disallowChangeStateToReservedWithOverflowBlockCheck = new System.Windows.Forms.CheckBox();
			this.lengthControlOverflowLabel = new System.Windows.Forms.Label();
			this.lengthControlOverflowTextBox = new System.Windows.Forms.TextBox();
			this.attrConflictsPage = new System.Windows.Forms.TabPage();
			this.NewsRbtn = new System.Windows.Forms.RadioButton();
			this.IssueRbtn = new System.Windows.Forms.RadioButton();
			this.MusicRbtn = new System.Windows.Forms.RadioButton();
			this.JingleRbtn = new System.Windows.Forms.RadioButton();
			this.AdvertismentRbtn = new System.Windows.Forms.RadioButton();
			this.dataGridViewEx1 = new storm.controls.DataGridViewEx();
			this.attrNameColumn = new storm.controls.DataGridViewTextBoxColumnEx();
			this.DisplayInAdvertisimentGrid = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.checkConflictColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.disallowConflictColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.attrSource = new System.Windows.Forms.BindingSource(this.components);
			this.possibleConflicts = new System.Windows.Forms.TabPage();
			this.dataGridPossibleConflicts = new System.Windows.Forms.DataGridView();
			this.ConflictType = new storm.controls.DataGridViewTextBoxColumnEx();
			this.Impossible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Conflict = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label8 = new System.Windows.Forms.Label();
			this.logSettingsPage = new System.Windows.Forms.TabPage();
			this.ActionsDataGrid = new System.Windows.Forms.DataGridView();
			this.Action = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ActionName = new storm.controls.DataGridViewTextBoxColumnEx();
			this.Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.label10 = new System.Windows.Forms.Label();
			this.cashbookBox = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.CacheBookPath = new System.Windows.Forms.TextBox();
			this.SetLogPathBtn = new System.Windows.Forms.Button();
			this.EnableLogWriter = new System.Windows.Forms.CheckBox();
			this.keyboardPage = new System.Windows.Forms.TabPage();
			this.ShortcutsDataGrid = new System.Windows.Forms.DataGridView();
			this.ShortCutAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ShortCutType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ShortCutObjectId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Shortcut = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ShortCutCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.shortCutsLabel = new System.Windows.Forms.Label();
			this.presetEditorPage = new System.Windows.Forms.TabPage();
			this.label13 = new System.Windows.Forms.Label();
			this.NetworksList = new System.Windows.Forms.ComboBox();
			this.InsertScheduleBtn = new System.Windows.Forms.Button();
			this.RemoveScheduleBtn = new System.Windows.Forms.Button();
			this.SchedulesLabel = new System.Windows.Forms.Label();
			this.AvailableSchedules = new System.Windows.Forms.CheckedListBox();
			this.label12 = new System.Windows.Forms.Label();
			this.RegionsTreeView = new System.Windows.Forms.TreeView();
			this.paymentWayTabPage = new System.Windows.Forms.TabPage();
			this.label15 = new System.Windows.Forms.Label();
			this.RemoveSpotType = new System.Windows.Forms.Button();
			this.AddSpotType = new System.Windows.Forms.Button();
			this.SpotsType = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.staticBlockOffsetPage = new System.Windows.Forms.TabPage();
			this.SheduleServiceDataGrid = new System.Windows.Forms.DataGridView();
			this.NetworkName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.StaticOffsetValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NetworkId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label20 = new System.Windows.Forms.Label();
			this.reportSaveParamsPage = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.createNewReportRadioButton = new System.Windows.Forms.RadioButton();
			this.askReportRadioButton = new System.Windows.Forms.RadioButton();
			this.overrideReportRadioButton = new System.Windows.Forms.RadioButton();
			this.openReportCheckBox = new System.Windows.Forms.CheckBox();
			this.SelectCatalogButton = new System.Windows.Forms.Button();
			this.ReportCatalogTextBox = new System.Windows.Forms.TextBox();
			this.ReportSaveCatalogLabel = new System.Windows.Forms.Label();
			this.spotTypesPage = new System.Windows.Forms.TabPage();
			this.SpotTypesDataGridView = new System.Windows.Forms.DataGridView();
			this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SpotTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SpotTypeTemplate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.addSpotTypeButton = new System.Windows.Forms.ToolStripButton();
			this.editSpotTypeButton = new System.Windows.Forms.ToolStripButton();
			this.removeSpotTypeButton = new System.Windows.Forms.ToolStripButton();
			this.accountingTabPage = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.roundTypePrecissionComboBox = new System.Windows.Forms.ComboBox();
			this.label24 = new System.Windows.Forms.Label();
			this.roundPrecissionComboBox = new System.Windows.Forms.ComboBox();
			this.label23 = new System.Windows.Forms.Label();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.vatValueTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.vatEnableCheckBox = new System.Windows.Forms.CheckBox();
			this.nonrepeatableIntervalCheckableGroupBox = new storm.controls.CheckableGroupBox();
			this.nonrepeatableIntervalLabel = new System.Windows.Forms.Label();
			this.nonrepeatableIntervalTextBox = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.dataGridViewEx2 = new storm.controls.DataGridViewEx();
			this.PresetEditContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.AddRegionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RemoveRegionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsListView = new System.Windows.Forms.ListView();
			this.optionsNameColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.MpNameTemplateContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.userTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.counterRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.counterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.counter2DigitalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.counter3DigitalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.counter4DigitalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.covenanteeNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.trariffScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.networkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.monthRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.monthDigitalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.monthNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.yearRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.year2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.year4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.doubleClickTimer = new System.Windows.Forms.Timer(this.components);
			this.dataGridViewTextBoxColumnEx1 = new storm.controls.DataGridViewTextBoxColumnEx();
			this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.FolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.reportTemplatesGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.externalReportProcessorGroupBox.SuspendLayout();
			this.xsltTemplateGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PaymentTypesDataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PaymentTypesBindingSource)).BeginInit();
			this.optionsTabControl.SuspendLayout();
			this.generalOptionsTabPage.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.ViewTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FillingProgressScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalGridScale)).BeginInit();
			this.namingTabPage.SuspendLayout();
			this.MpNameTemplateGroupBox.SuspendLayout();
			this.templatesTabPage.SuspendLayout();
			this.colorsPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.fontGroupBox.SuspendLayout();
			this.mousePage.SuspendLayout();
			this.conflictPage.SuspendLayout();
			this.notEmptyBlockOverflowCheckableGroupBox.SuspendLayout();
			this.lengthControlOverflowCheckableGroupBox.SuspendLayout();
			this.attrConflictsPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.attrSource)).BeginInit();
			this.possibleConflicts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridPossibleConflicts)).BeginInit();
			this.logSettingsPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ActionsDataGrid)).BeginInit();
			this.cashbookBox.SuspendLayout();
			this.keyboardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShortcutsDataGrid)).BeginInit();
			this.presetEditorPage.SuspendLayout();
			this.paymentWayTabPage.SuspendLayout();
			this.staticBlockOffsetPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SheduleServiceDataGrid)).BeginInit();
			this.reportSaveParamsPage.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.spotTypesPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SpotTypesDataGridView)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.accountingTabPage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.nonrepeatableIntervalCheckableGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx2)).BeginInit();
			this.PresetEditContextMenu.SuspendLayout();
			this.MpNameTemplateContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.errorProvider.SetError(this.splitContainer1, resources.GetString("splitContainer1.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer1, ((int)(resources.GetObject("splitContainer1.IconPadding"))));
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
			this.splitContainer1.Panel1.Controls.Add(this.panel2);
			this.errorProvider.SetError(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer1.Panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.Panel1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer1.Panel1, ((int)(resources.GetObject("splitContainer1.Panel1.IconPadding"))));
			// 
			// splitContainer1.Panel2
			// 
			resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
			this.splitContainer1.Panel2.Controls.Add(this.panel1);
			this.errorProvider.SetError(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer1.Panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.Panel2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer1.Panel2, ((int)(resources.GetObject("splitContainer1.Panel2.IconPadding"))));
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.reportTemplatesGrid);
			this.errorProvider.SetError(this.panel2, resources.GetString("panel2.Error"));
			this.errorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding"))));
			this.panel2.Name = "panel2";
			// 
			// reportTemplatesGrid
			// 
			resources.ApplyResources(this.reportTemplatesGrid, "reportTemplatesGrid");
			this.reportTemplatesGrid.AllowUserToAddRows = false;
			this.reportTemplatesGrid.AllowUserToDeleteRows = false;
			this.reportTemplatesGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.reportTemplatesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.reportTemplatesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.reportTemplateNameColumn,
            this.reportTemplateApplicationColumn,
            this.IsActive,
            this.reportTemplateIdColumn,
            this.ActiveApplication,
            this.ReportType,
            this.TemplateStatus});
			this.errorProvider.SetError(this.reportTemplatesGrid, resources.GetString("reportTemplatesGrid.Error"));
			this.errorProvider.SetIconAlignment(this.reportTemplatesGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("reportTemplatesGrid.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.reportTemplatesGrid, ((int)(resources.GetObject("reportTemplatesGrid.IconPadding"))));
			this.reportTemplatesGrid.MultiSelect = false;
			this.reportTemplatesGrid.Name = "reportTemplatesGrid";
			this.reportTemplatesGrid.RowTemplate.Height = 24;
			this.reportTemplatesGrid.ShowEditingIcon = false;
			this.reportTemplatesGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.reportTemplatesGrid_CellValueChanged);
			this.reportTemplatesGrid.CurrentCellChanged += new System.EventHandler(this.reportTemplatesGrid_CurrentCellChanged);
			this.reportTemplatesGrid.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.reportTemplatesGrid_RowValidating);
			// 
			// reportTemplateNameColumn
			// 
			this.reportTemplateNameColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.reportTemplateNameColumn, "reportTemplateNameColumn");
			this.reportTemplateNameColumn.Name = "reportTemplateNameColumn";
			this.reportTemplateNameColumn.ReadOnly = true;
			// 
			// reportTemplateApplicationColumn
			// 
			this.reportTemplateApplicationColumn.DataPropertyName = "ActiveApplicationName";
			resources.ApplyResources(this.reportTemplateApplicationColumn, "reportTemplateApplicationColumn");
			this.reportTemplateApplicationColumn.Items.AddRange(new object[] {
            "iexplorer",
            "excel",
            "word"});
			this.reportTemplateApplicationColumn.Name = "reportTemplateApplicationColumn";
			this.reportTemplateApplicationColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.reportTemplateApplicationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// IsActive
			// 
			this.IsActive.DataPropertyName = "IsActive";
			resources.ApplyResources(this.IsActive, "IsActive");
			this.IsActive.Name = "IsActive";
			this.IsActive.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.IsActive.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// reportTemplateIdColumn
			// 
			this.reportTemplateIdColumn.DataPropertyName = "Id";
			resources.ApplyResources(this.reportTemplateIdColumn, "reportTemplateIdColumn");
			this.reportTemplateIdColumn.Name = "reportTemplateIdColumn";
			// 
			// ActiveApplication
			// 
			this.ActiveApplication.DataPropertyName = "ActiveApplication";
			resources.ApplyResources(this.ActiveApplication, "ActiveApplication");
			this.ActiveApplication.Name = "ActiveApplication";
			// 
			// ReportType
			// 
			this.ReportType.DataPropertyName = "ReportType";
			resources.ApplyResources(this.ReportType, "ReportType");
			this.ReportType.Name = "ReportType";
			// 
			// TemplateStatus
			// 
			this.TemplateStatus.DataPropertyName = "TemplateStatus";
			resources.ApplyResources(this.TemplateStatus, "TemplateStatus");
			this.TemplateStatus.Name = "TemplateStatus";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.label25);
			this.panel1.Controls.Add(this.externalReportProcessorGroupBox);
			this.panel1.Controls.Add(this.xsltTemplateGroupBox);
			this.panel1.Controls.Add(this.reportProcessorTypeComboBox);
			this.panel1.Controls.Add(this.EditReportButton);
			this.panel1.Controls.Add(this.RemoveReport);
			this.panel1.Controls.Add(this.AddNewReport);
			this.panel1.Controls.Add(this.pasteFileButton);
			this.panel1.Controls.Add(this.pasteClipboardButton);
			this.errorProvider.SetError(this.panel1, resources.GetString("panel1.Error"));
			this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panel1, ((int)(resources.GetObject("panel1.IconPadding"))));
			this.panel1.Name = "panel1";
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.errorProvider.SetError(this.label25, resources.GetString("label25.Error"));
			this.errorProvider.SetIconAlignment(this.label25, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label25.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label25, ((int)(resources.GetObject("label25.IconPadding"))));
			this.label25.Name = "label25";
			// 
			// externalReportProcessorGroupBox
			// 
			resources.ApplyResources(this.externalReportProcessorGroupBox, "externalReportProcessorGroupBox");
			this.externalReportProcessorGroupBox.Controls.Add(this.label26);
			this.externalReportProcessorGroupBox.Controls.Add(this.selectedExternalProcessorComboBox);
			this.errorProvider.SetError(this.externalReportProcessorGroupBox, resources.GetString("externalReportProcessorGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.externalReportProcessorGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("externalReportProcessorGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.externalReportProcessorGroupBox, ((int)(resources.GetObject("externalReportProcessorGroupBox.IconPadding"))));
			this.externalReportProcessorGroupBox.Name = "externalReportProcessorGroupBox";
			this.externalReportProcessorGroupBox.TabStop = false;
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.errorProvider.SetError(this.label26, resources.GetString("label26.Error"));
			this.errorProvider.SetIconAlignment(this.label26, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label26.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label26, ((int)(resources.GetObject("label26.IconPadding"))));
			this.label26.Name = "label26";
			// 
			// selectedExternalProcessorComboBox
			// 
			resources.ApplyResources(this.selectedExternalProcessorComboBox, "selectedExternalProcessorComboBox");
			this.selectedExternalProcessorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.selectedExternalProcessorComboBox, resources.GetString("selectedExternalProcessorComboBox.Error"));
			this.selectedExternalProcessorComboBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.selectedExternalProcessorComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("selectedExternalProcessorComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.selectedExternalProcessorComboBox, ((int)(resources.GetObject("selectedExternalProcessorComboBox.IconPadding"))));
			this.selectedExternalProcessorComboBox.Name = "selectedExternalProcessorComboBox";
			this.selectedExternalProcessorComboBox.SelectedValueChanged += new System.EventHandler(this.selectedExternalProcessorComboBox_SelectedValueChanged);
			// 
			// xsltTemplateGroupBox
			// 
			resources.ApplyResources(this.xsltTemplateGroupBox, "xsltTemplateGroupBox");
			this.xsltTemplateGroupBox.Controls.Add(this.xsltTemplateTextBox);
			this.errorProvider.SetError(this.xsltTemplateGroupBox, resources.GetString("xsltTemplateGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.xsltTemplateGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("xsltTemplateGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.xsltTemplateGroupBox, ((int)(resources.GetObject("xsltTemplateGroupBox.IconPadding"))));
			this.xsltTemplateGroupBox.Name = "xsltTemplateGroupBox";
			this.xsltTemplateGroupBox.TabStop = false;
			// 
			// xsltTemplateTextBox
			// 
			this.xsltTemplateTextBox.AcceptsReturn = true;
			this.xsltTemplateTextBox.AcceptsTab = true;
			resources.ApplyResources(this.xsltTemplateTextBox, "xsltTemplateTextBox");
			this.errorProvider.SetError(this.xsltTemplateTextBox, resources.GetString("xsltTemplateTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.xsltTemplateTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("xsltTemplateTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.xsltTemplateTextBox, ((int)(resources.GetObject("xsltTemplateTextBox.IconPadding"))));
			this.xsltTemplateTextBox.Name = "xsltTemplateTextBox";
			// 
			// reportProcessorTypeComboBox
			// 
			resources.ApplyResources(this.reportProcessorTypeComboBox, "reportProcessorTypeComboBox");
			this.reportProcessorTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.reportProcessorTypeComboBox, resources.GetString("reportProcessorTypeComboBox.Error"));
			this.reportProcessorTypeComboBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.reportProcessorTypeComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("reportProcessorTypeComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.reportProcessorTypeComboBox, ((int)(resources.GetObject("reportProcessorTypeComboBox.IconPadding"))));
			this.reportProcessorTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("reportProcessorTypeComboBox.Items"),
            resources.GetString("reportProcessorTypeComboBox.Items1")});
			this.reportProcessorTypeComboBox.Name = "reportProcessorTypeComboBox";
			this.reportProcessorTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ReportProcessorTypeComboBox_SelectedIndexChanged);
			// 
			// EditReportButton
			// 
			resources.ApplyResources(this.EditReportButton, "EditReportButton");
			this.errorProvider.SetError(this.EditReportButton, resources.GetString("EditReportButton.Error"));
			this.errorProvider.SetIconAlignment(this.EditReportButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("EditReportButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.EditReportButton, ((int)(resources.GetObject("EditReportButton.IconPadding"))));
			this.EditReportButton.Name = "EditReportButton";
			this.EditReportButton.UseVisualStyleBackColor = true;
			this.EditReportButton.Click += new System.EventHandler(this.EditReportButton_Click);
			// 
			// RemoveReport
			// 
			resources.ApplyResources(this.RemoveReport, "RemoveReport");
			this.errorProvider.SetError(this.RemoveReport, resources.GetString("RemoveReport.Error"));
			this.errorProvider.SetIconAlignment(this.RemoveReport, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RemoveReport.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.RemoveReport, ((int)(resources.GetObject("RemoveReport.IconPadding"))));
			this.RemoveReport.Name = "RemoveReport";
			this.RemoveReport.UseVisualStyleBackColor = true;
			this.RemoveReport.Click += new System.EventHandler(this.RemoveReport_Click);
			// 
			// AddNewReport
			// 
			resources.ApplyResources(this.AddNewReport, "AddNewReport");
			this.errorProvider.SetError(this.AddNewReport, resources.GetString("AddNewReport.Error"));
			this.errorProvider.SetIconAlignment(this.AddNewReport, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AddNewReport.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.AddNewReport, ((int)(resources.GetObject("AddNewReport.IconPadding"))));
			this.AddNewReport.Name = "AddNewReport";
			this.AddNewReport.UseVisualStyleBackColor = true;
			this.AddNewReport.Click += new System.EventHandler(this.AddNewReport_Click);
			// 
			// pasteFileButton
			// 
			resources.ApplyResources(this.pasteFileButton, "pasteFileButton");
			this.errorProvider.SetError(this.pasteFileButton, resources.GetString("pasteFileButton.Error"));
			this.errorProvider.SetIconAlignment(this.pasteFileButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pasteFileButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.pasteFileButton, ((int)(resources.GetObject("pasteFileButton.IconPadding"))));
			this.pasteFileButton.Name = "pasteFileButton";
			this.pasteFileButton.UseVisualStyleBackColor = true;
			this.pasteFileButton.Click += new System.EventHandler(this.pasteFileButton_Click);
			// 
			// pasteClipboardButton
			// 
			resources.ApplyResources(this.pasteClipboardButton, "pasteClipboardButton");
			this.errorProvider.SetError(this.pasteClipboardButton, resources.GetString("pasteClipboardButton.Error"));
			this.errorProvider.SetIconAlignment(this.pasteClipboardButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pasteClipboardButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.pasteClipboardButton, ((int)(resources.GetObject("pasteClipboardButton.IconPadding"))));
			this.pasteClipboardButton.Image = global::MediaPlanner.Properties.Resources.paste;
			this.pasteClipboardButton.Name = "pasteClipboardButton";
			this.pasteClipboardButton.UseVisualStyleBackColor = true;
			this.pasteClipboardButton.Click += new System.EventHandler(this.pasteClipboardButton_Click);
			// 
			// PaymentTypesDataGridView
			// 
			resources.ApplyResources(this.PaymentTypesDataGridView, "PaymentTypesDataGridView");
			this.PaymentTypesDataGridView.AllowUserToAddRows = false;
			this.PaymentTypesDataGridView.AllowUserToDeleteRows = false;
			this.PaymentTypesDataGridView.AutoGenerateColumns = false;
			this.PaymentTypesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.PaymentTypesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.PaymentTypesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PaymentTypeColumn,
            this.SetColorButtonColumn,
            this.ColorTypeColumn});
			this.PaymentTypesDataGridView.DataSource = this.PaymentTypesBindingSource;
			this.errorProvider.SetError(this.PaymentTypesDataGridView, resources.GetString("PaymentTypesDataGridView.Error"));
			this.errorProvider.SetIconAlignment(this.PaymentTypesDataGridView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("PaymentTypesDataGridView.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.PaymentTypesDataGridView, ((int)(resources.GetObject("PaymentTypesDataGridView.IconPadding"))));
			this.PaymentTypesDataGridView.MultiSelect = false;
			this.PaymentTypesDataGridView.Name = "PaymentTypesDataGridView";
			this.PaymentTypesDataGridView.ReadOnly = true;
			this.PaymentTypesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.PaymentTypesDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnSpotTypesGridCellClick);
			// 
			// PaymentTypeColumn
			// 
			this.PaymentTypeColumn.ColorColumnName = "";
			this.PaymentTypeColumn.DataPropertyName = "Name";
			this.PaymentTypeColumn.FillWeight = 10F;
			resources.ApplyResources(this.PaymentTypeColumn, "PaymentTypeColumn");
			this.PaymentTypeColumn.Name = "PaymentTypeColumn";
			this.PaymentTypeColumn.ReadOnly = true;
			this.PaymentTypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.PaymentTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// SetColorButtonColumn
			// 
			dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
			dataGridViewCellStyle.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle.NullValue = global::MediaPlanner.Properties.Resources.Str_ChangeColor;
			dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.ButtonFace;
			dataGridViewCellStyle.SelectionForeColor = System.Drawing.Color.Black;
			this.SetColorButtonColumn.DefaultCellStyle = dataGridViewCellStyle;
			this.SetColorButtonColumn.FillWeight = 2.586433F;
			resources.ApplyResources(this.SetColorButtonColumn, "SetColorButtonColumn");
			this.SetColorButtonColumn.Name = "SetColorButtonColumn";
			this.SetColorButtonColumn.ReadOnly = true;
			// 
			// ColorTypeColumn
			// 
			this.ColorTypeColumn.DataPropertyName = "Color";
			resources.ApplyResources(this.ColorTypeColumn, "ColorTypeColumn");
			this.ColorTypeColumn.Name = "ColorTypeColumn";
			this.ColorTypeColumn.ReadOnly = true;
			// 
			// optionsTabControl
			// 
			resources.ApplyResources(this.optionsTabControl, "optionsTabControl");
			this.optionsTabControl.Controls.Add(this.generalOptionsTabPage);
			this.optionsTabControl.Controls.Add(this.ViewTabPage);
			this.optionsTabControl.Controls.Add(this.namingTabPage);
			this.optionsTabControl.Controls.Add(this.templatesTabPage);
			this.optionsTabControl.Controls.Add(this.colorsPage);
			this.optionsTabControl.Controls.Add(this.mousePage);
			this.optionsTabControl.Controls.Add(this.conflictPage);
			this.optionsTabControl.Controls.Add(this.attrConflictsPage);
			this.optionsTabControl.Controls.Add(this.possibleConflicts);
			this.optionsTabControl.Controls.Add(this.logSettingsPage);
			this.optionsTabControl.Controls.Add(this.keyboardPage);
			this.optionsTabControl.Controls.Add(this.presetEditorPage);
			this.optionsTabControl.Controls.Add(this.paymentWayTabPage);
			this.optionsTabControl.Controls.Add(this.staticBlockOffsetPage);
			this.optionsTabControl.Controls.Add(this.reportSaveParamsPage);
			this.optionsTabControl.Controls.Add(this.spotTypesPage);
			this.optionsTabControl.Controls.Add(this.accountingTabPage);
			this.errorProvider.SetError(this.optionsTabControl, resources.GetString("optionsTabControl.Error"));
			this.errorProvider.SetIconAlignment(this.optionsTabControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("optionsTabControl.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.optionsTabControl, ((int)(resources.GetObject("optionsTabControl.IconPadding"))));
			this.optionsTabControl.Name = "optionsTabControl";
			this.optionsTabControl.SelectedIndex = 0;
			// 
			// generalOptionsTabPage
			// 
			resources.ApplyResources(this.generalOptionsTabPage, "generalOptionsTabPage");
			this.generalOptionsTabPage.Controls.Add(this.ExtInfoForOccupationTimeCheckBox);
			this.generalOptionsTabPage.Controls.Add(this.BillAutoNameGenerateCheckBox);
			this.generalOptionsTabPage.Controls.Add(this.groupBox6);
			this.generalOptionsTabPage.Controls.Add(this.label2);
			this.generalOptionsTabPage.Controls.Add(this.defaultPeridDelayForBillTextBox);
			this.generalOptionsTabPage.Controls.Add(this.groupBox4);
			this.generalOptionsTabPage.Controls.Add(this.disableEqualsMpNameСheckBox);
			this.generalOptionsTabPage.Controls.Add(this.useStaticSpotsInBlock);
			this.generalOptionsTabPage.Controls.Add(this.label6);
			this.generalOptionsTabPage.Controls.Add(this.defaultDurationInnerPhonogramTextBox);
			this.generalOptionsTabPage.Controls.Add(this.label4);
			this.generalOptionsTabPage.Controls.Add(this.defaultDirectInclusionDurationTextBox);
			this.generalOptionsTabPage.Controls.Add(this.label1);
			this.generalOptionsTabPage.Controls.Add(this.defaultPhonogramDuration);
			this.generalOptionsTabPage.Controls.Add(this.currencyNameTextBox);
			this.generalOptionsTabPage.Controls.Add(this.currencyNameLabel);
			this.generalOptionsTabPage.Controls.Add(this.simplifiedStateControlСheckBox);
			this.errorProvider.SetError(this.generalOptionsTabPage, resources.GetString("generalOptionsTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.generalOptionsTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("generalOptionsTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.generalOptionsTabPage, ((int)(resources.GetObject("generalOptionsTabPage.IconPadding"))));
			this.generalOptionsTabPage.Name = "generalOptionsTabPage";
			this.generalOptionsTabPage.UseVisualStyleBackColor = true;
			// 
			// ExtInfoForOccupationTimeCheckBox
			// 
			resources.ApplyResources(this.ExtInfoForOccupationTimeCheckBox, "ExtInfoForOccupationTimeCheckBox");
			this.errorProvider.SetError(this.ExtInfoForOccupationTimeCheckBox, resources.GetString("ExtInfoForOccupationTimeCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ExtInfoForOccupationTimeCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ExtInfoForOccupationTimeCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ExtInfoForOccupationTimeCheckBox, ((int)(resources.GetObject("ExtInfoForOccupationTimeCheckBox.IconPadding"))));
			this.ExtInfoForOccupationTimeCheckBox.Name = "ExtInfoForOccupationTimeCheckBox";
			this.ExtInfoForOccupationTimeCheckBox.UseVisualStyleBackColor = true;
			// 
			// BillAutoNameGenerateCheckBox
			// 
			resources.ApplyResources(this.BillAutoNameGenerateCheckBox, "BillAutoNameGenerateCheckBox");
			this.errorProvider.SetError(this.BillAutoNameGenerateCheckBox, resources.GetString("BillAutoNameGenerateCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.BillAutoNameGenerateCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BillAutoNameGenerateCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.BillAutoNameGenerateCheckBox, ((int)(resources.GetObject("BillAutoNameGenerateCheckBox.IconPadding"))));
			this.BillAutoNameGenerateCheckBox.Name = "BillAutoNameGenerateCheckBox";
			this.BillAutoNameGenerateCheckBox.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Controls.Add(this.ClosedForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.AgreedForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.NoneForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.ApprovedForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.OnAirForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.ReservedForBalanceCheckBox);
			this.groupBox6.Controls.Add(this.BlockedForBalanceCheckBox);
			this.errorProvider.SetError(this.groupBox6, resources.GetString("groupBox6.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox6.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox6, ((int)(resources.GetObject("groupBox6.IconPadding"))));
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// ClosedForBalanceCheckBox
			// 
			resources.ApplyResources(this.ClosedForBalanceCheckBox, "ClosedForBalanceCheckBox");
			this.errorProvider.SetError(this.ClosedForBalanceCheckBox, resources.GetString("ClosedForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ClosedForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ClosedForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ClosedForBalanceCheckBox, ((int)(resources.GetObject("ClosedForBalanceCheckBox.IconPadding"))));
			this.ClosedForBalanceCheckBox.Name = "ClosedForBalanceCheckBox";
			this.ClosedForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// AgreedForBalanceCheckBox
			// 
			resources.ApplyResources(this.AgreedForBalanceCheckBox, "AgreedForBalanceCheckBox");
			this.errorProvider.SetError(this.AgreedForBalanceCheckBox, resources.GetString("AgreedForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.AgreedForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AgreedForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.AgreedForBalanceCheckBox, ((int)(resources.GetObject("AgreedForBalanceCheckBox.IconPadding"))));
			this.AgreedForBalanceCheckBox.Name = "AgreedForBalanceCheckBox";
			this.AgreedForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// NoneForBalanceCheckBox
			// 
			resources.ApplyResources(this.NoneForBalanceCheckBox, "NoneForBalanceCheckBox");
			this.errorProvider.SetError(this.NoneForBalanceCheckBox, resources.GetString("NoneForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.NoneForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("NoneForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.NoneForBalanceCheckBox, ((int)(resources.GetObject("NoneForBalanceCheckBox.IconPadding"))));
			this.NoneForBalanceCheckBox.Name = "NoneForBalanceCheckBox";
			this.NoneForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// ApprovedForBalanceCheckBox
			// 
			resources.ApplyResources(this.ApprovedForBalanceCheckBox, "ApprovedForBalanceCheckBox");
			this.errorProvider.SetError(this.ApprovedForBalanceCheckBox, resources.GetString("ApprovedForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ApprovedForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ApprovedForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ApprovedForBalanceCheckBox, ((int)(resources.GetObject("ApprovedForBalanceCheckBox.IconPadding"))));
			this.ApprovedForBalanceCheckBox.Name = "ApprovedForBalanceCheckBox";
			this.ApprovedForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// OnAirForBalanceCheckBox
			// 
			resources.ApplyResources(this.OnAirForBalanceCheckBox, "OnAirForBalanceCheckBox");
			this.errorProvider.SetError(this.OnAirForBalanceCheckBox, resources.GetString("OnAirForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.OnAirForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("OnAirForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.OnAirForBalanceCheckBox, ((int)(resources.GetObject("OnAirForBalanceCheckBox.IconPadding"))));
			this.OnAirForBalanceCheckBox.Name = "OnAirForBalanceCheckBox";
			this.OnAirForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// ReservedForBalanceCheckBox
			// 
			resources.ApplyResources(this.ReservedForBalanceCheckBox, "ReservedForBalanceCheckBox");
			this.errorProvider.SetError(this.ReservedForBalanceCheckBox, resources.GetString("ReservedForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ReservedForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ReservedForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ReservedForBalanceCheckBox, ((int)(resources.GetObject("ReservedForBalanceCheckBox.IconPadding"))));
			this.ReservedForBalanceCheckBox.Name = "ReservedForBalanceCheckBox";
			this.ReservedForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// BlockedForBalanceCheckBox
			// 
			resources.ApplyResources(this.BlockedForBalanceCheckBox, "BlockedForBalanceCheckBox");
			this.errorProvider.SetError(this.BlockedForBalanceCheckBox, resources.GetString("BlockedForBalanceCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.BlockedForBalanceCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BlockedForBalanceCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.BlockedForBalanceCheckBox, ((int)(resources.GetObject("BlockedForBalanceCheckBox.IconPadding"))));
			this.BlockedForBalanceCheckBox.Name = "BlockedForBalanceCheckBox";
			this.BlockedForBalanceCheckBox.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
			this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
			this.label2.Name = "label2";
			// 
			// defaultPeridDelayForBillTextBox
			// 
			resources.ApplyResources(this.defaultPeridDelayForBillTextBox, "defaultPeridDelayForBillTextBox");
			this.errorProvider.SetError(this.defaultPeridDelayForBillTextBox, resources.GetString("defaultPeridDelayForBillTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.defaultPeridDelayForBillTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("defaultPeridDelayForBillTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.defaultPeridDelayForBillTextBox, ((int)(resources.GetObject("defaultPeridDelayForBillTextBox.IconPadding"))));
			this.defaultPeridDelayForBillTextBox.Name = "defaultPeridDelayForBillTextBox";
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.ApprovedForReadingCheckBox);
			this.groupBox4.Controls.Add(this.OnAirForReadingCheckBox);
			this.groupBox4.Controls.Add(this.ReservedForReadingCheckBox);
			this.groupBox4.Controls.Add(this.BlockedForReadingCheckBox);
			this.errorProvider.SetError(this.groupBox4, resources.GetString("groupBox4.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox4, ((int)(resources.GetObject("groupBox4.IconPadding"))));
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// ApprovedForReadingCheckBox
			// 
			resources.ApplyResources(this.ApprovedForReadingCheckBox, "ApprovedForReadingCheckBox");
			this.errorProvider.SetError(this.ApprovedForReadingCheckBox, resources.GetString("ApprovedForReadingCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ApprovedForReadingCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ApprovedForReadingCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ApprovedForReadingCheckBox, ((int)(resources.GetObject("ApprovedForReadingCheckBox.IconPadding"))));
			this.ApprovedForReadingCheckBox.Name = "ApprovedForReadingCheckBox";
			this.ApprovedForReadingCheckBox.UseVisualStyleBackColor = true;
			// 
			// OnAirForReadingCheckBox
			// 
			resources.ApplyResources(this.OnAirForReadingCheckBox, "OnAirForReadingCheckBox");
			this.errorProvider.SetError(this.OnAirForReadingCheckBox, resources.GetString("OnAirForReadingCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.OnAirForReadingCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("OnAirForReadingCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.OnAirForReadingCheckBox, ((int)(resources.GetObject("OnAirForReadingCheckBox.IconPadding"))));
			this.OnAirForReadingCheckBox.Name = "OnAirForReadingCheckBox";
			this.OnAirForReadingCheckBox.UseVisualStyleBackColor = true;
			// 
			// ReservedForReadingCheckBox
			// 
			resources.ApplyResources(this.ReservedForReadingCheckBox, "ReservedForReadingCheckBox");
			this.errorProvider.SetError(this.ReservedForReadingCheckBox, resources.GetString("ReservedForReadingCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.ReservedForReadingCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ReservedForReadingCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ReservedForReadingCheckBox, ((int)(resources.GetObject("ReservedForReadingCheckBox.IconPadding"))));
			this.ReservedForReadingCheckBox.Name = "ReservedForReadingCheckBox";
			this.ReservedForReadingCheckBox.UseVisualStyleBackColor = true;
			// 
			// BlockedForReadingCheckBox
			// 
			resources.ApplyResources(this.BlockedForReadingCheckBox, "BlockedForReadingCheckBox");
			this.errorProvider.SetError(this.BlockedForReadingCheckBox, resources.GetString("BlockedForReadingCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.BlockedForReadingCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BlockedForReadingCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.BlockedForReadingCheckBox, ((int)(resources.GetObject("BlockedForReadingCheckBox.IconPadding"))));
			this.BlockedForReadingCheckBox.Name = "BlockedForReadingCheckBox";
			this.BlockedForReadingCheckBox.UseVisualStyleBackColor = true;
			// 
			// disableEqualsMpNameСheckBox
			// 
			resources.ApplyResources(this.disableEqualsMpNameСheckBox, "disableEqualsMpNameСheckBox");
			this.errorProvider.SetError(this.disableEqualsMpNameСheckBox, resources.GetString("disableEqualsMpNameСheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.disableEqualsMpNameСheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disableEqualsMpNameСheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.disableEqualsMpNameСheckBox, ((int)(resources.GetObject("disableEqualsMpNameСheckBox.IconPadding"))));
			this.disableEqualsMpNameСheckBox.Name = "disableEqualsMpNameСheckBox";
			this.disableEqualsMpNameСheckBox.UseVisualStyleBackColor = true;
			// 
			// useStaticSpotsInBlock
			// 
			resources.ApplyResources(this.useStaticSpotsInBlock, "useStaticSpotsInBlock");
			this.errorProvider.SetError(this.useStaticSpotsInBlock, resources.GetString("useStaticSpotsInBlock.Error"));
			this.errorProvider.SetIconAlignment(this.useStaticSpotsInBlock, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("useStaticSpotsInBlock.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.useStaticSpotsInBlock, ((int)(resources.GetObject("useStaticSpotsInBlock.IconPadding"))));
			this.useStaticSpotsInBlock.Name = "useStaticSpotsInBlock";
			this.useStaticSpotsInBlock.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.errorProvider.SetError(this.label6, resources.GetString("label6.Error"));
			this.errorProvider.SetIconAlignment(this.label6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label6, ((int)(resources.GetObject("label6.IconPadding"))));
			this.label6.Name = "label6";
			// 
			// defaultDurationInnerPhonogramTextBox
			// 
			resources.ApplyResources(this.defaultDurationInnerPhonogramTextBox, "defaultDurationInnerPhonogramTextBox");
			this.errorProvider.SetError(this.defaultDurationInnerPhonogramTextBox, resources.GetString("defaultDurationInnerPhonogramTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.defaultDurationInnerPhonogramTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("defaultDurationInnerPhonogramTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.defaultDurationInnerPhonogramTextBox, ((int)(resources.GetObject("defaultDurationInnerPhonogramTextBox.IconPadding"))));
			this.defaultDurationInnerPhonogramTextBox.Name = "defaultDurationInnerPhonogramTextBox";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.errorProvider.SetError(this.label4, resources.GetString("label4.Error"));
			this.errorProvider.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
			this.label4.Name = "label4";
			// 
			// defaultDirectInclusionDurationTextBox
			// 
			resources.ApplyResources(this.defaultDirectInclusionDurationTextBox, "defaultDirectInclusionDurationTextBox");
			this.errorProvider.SetError(this.defaultDirectInclusionDurationTextBox, resources.GetString("defaultDirectInclusionDurationTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.defaultDirectInclusionDurationTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("defaultDirectInclusionDurationTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.defaultDirectInclusionDurationTextBox, ((int)(resources.GetObject("defaultDirectInclusionDurationTextBox.IconPadding"))));
			this.defaultDirectInclusionDurationTextBox.Name = "defaultDirectInclusionDurationTextBox";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
			this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
			this.label1.Name = "label1";
			// 
			// defaultPhonogramDuration
			// 
			resources.ApplyResources(this.defaultPhonogramDuration, "defaultPhonogramDuration");
			this.errorProvider.SetError(this.defaultPhonogramDuration, resources.GetString("defaultPhonogramDuration.Error"));
			this.errorProvider.SetIconAlignment(this.defaultPhonogramDuration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("defaultPhonogramDuration.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.defaultPhonogramDuration, ((int)(resources.GetObject("defaultPhonogramDuration.IconPadding"))));
			this.defaultPhonogramDuration.Name = "defaultPhonogramDuration";
			// 
			// currencyNameTextBox
			// 
			resources.ApplyResources(this.currencyNameTextBox, "currencyNameTextBox");
			this.errorProvider.SetError(this.currencyNameTextBox, resources.GetString("currencyNameTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.currencyNameTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("currencyNameTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.currencyNameTextBox, ((int)(resources.GetObject("currencyNameTextBox.IconPadding"))));
			this.currencyNameTextBox.Name = "currencyNameTextBox";
			// 
			// currencyNameLabel
			// 
			resources.ApplyResources(this.currencyNameLabel, "currencyNameLabel");
			this.errorProvider.SetError(this.currencyNameLabel, resources.GetString("currencyNameLabel.Error"));
			this.errorProvider.SetIconAlignment(this.currencyNameLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("currencyNameLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.currencyNameLabel, ((int)(resources.GetObject("currencyNameLabel.IconPadding"))));
			this.currencyNameLabel.Name = "currencyNameLabel";
			// 
			// simplifiedStateControlСheckBox
			// 
			resources.ApplyResources(this.simplifiedStateControlСheckBox, "simplifiedStateControlСheckBox");
			this.errorProvider.SetError(this.simplifiedStateControlСheckBox, resources.GetString("simplifiedStateControlСheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.simplifiedStateControlСheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("simplifiedStateControlСheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.simplifiedStateControlСheckBox, ((int)(resources.GetObject("simplifiedStateControlСheckBox.IconPadding"))));
			this.simplifiedStateControlСheckBox.Name = "simplifiedStateControlСheckBox";
			this.simplifiedStateControlСheckBox.UseVisualStyleBackColor = true;
			// 
			// ViewTabPage
			// 
			resources.ApplyResources(this.ViewTabPage, "ViewTabPage");
			this.ViewTabPage.Controls.Add(this.FillingProgressScale);
			this.ViewTabPage.Controls.Add(this.label5);
			this.ViewTabPage.Controls.Add(this.MediaplanPeriodBySpotsCheckBox);
			this.ViewTabPage.Controls.Add(this.FillingProgressEnabled);
			this.ViewTabPage.Controls.Add(this.HorizontalGridScale);
			this.ViewTabPage.Controls.Add(this.label17);
			this.ViewTabPage.Controls.Add(this.SpotsViewStyleList);
			this.ViewTabPage.Controls.Add(this.label11);
			this.errorProvider.SetError(this.ViewTabPage, resources.GetString("ViewTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.ViewTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ViewTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ViewTabPage, ((int)(resources.GetObject("ViewTabPage.IconPadding"))));
			this.ViewTabPage.Name = "ViewTabPage";
			this.ViewTabPage.UseVisualStyleBackColor = true;
			// 
			// FillingProgressScale
			// 
			resources.ApplyResources(this.FillingProgressScale, "FillingProgressScale");
			this.errorProvider.SetError(this.FillingProgressScale, resources.GetString("FillingProgressScale.Error"));
			this.errorProvider.SetIconAlignment(this.FillingProgressScale, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("FillingProgressScale.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.FillingProgressScale, ((int)(resources.GetObject("FillingProgressScale.IconPadding"))));
			this.FillingProgressScale.Name = "FillingProgressScale";
			this.FillingProgressScale.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.errorProvider.SetError(this.label5, resources.GetString("label5.Error"));
			this.errorProvider.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label5, ((int)(resources.GetObject("label5.IconPadding"))));
			this.label5.Name = "label5";
			// 
			// MediaplanPeriodBySpotsCheckBox
			// 
			resources.ApplyResources(this.MediaplanPeriodBySpotsCheckBox, "MediaplanPeriodBySpotsCheckBox");
			this.errorProvider.SetError(this.MediaplanPeriodBySpotsCheckBox, resources.GetString("MediaplanPeriodBySpotsCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.MediaplanPeriodBySpotsCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MediaplanPeriodBySpotsCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MediaplanPeriodBySpotsCheckBox, ((int)(resources.GetObject("MediaplanPeriodBySpotsCheckBox.IconPadding"))));
			this.MediaplanPeriodBySpotsCheckBox.Name = "MediaplanPeriodBySpotsCheckBox";
			this.MediaplanPeriodBySpotsCheckBox.UseVisualStyleBackColor = true;
			// 
			// FillingProgressEnabled
			// 
			resources.ApplyResources(this.FillingProgressEnabled, "FillingProgressEnabled");
			this.errorProvider.SetError(this.FillingProgressEnabled, resources.GetString("FillingProgressEnabled.Error"));
			this.errorProvider.SetIconAlignment(this.FillingProgressEnabled, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("FillingProgressEnabled.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.FillingProgressEnabled, ((int)(resources.GetObject("FillingProgressEnabled.IconPadding"))));
			this.FillingProgressEnabled.Name = "FillingProgressEnabled";
			this.FillingProgressEnabled.UseVisualStyleBackColor = true;
			this.FillingProgressEnabled.CheckedChanged += new System.EventHandler(this.FillingProgressEnabled_CheckedChanged);
			// 
			// HorizontalGridScale
			// 
			resources.ApplyResources(this.HorizontalGridScale, "HorizontalGridScale");
			this.errorProvider.SetError(this.HorizontalGridScale, resources.GetString("HorizontalGridScale.Error"));
			this.errorProvider.SetIconAlignment(this.HorizontalGridScale, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("HorizontalGridScale.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.HorizontalGridScale, ((int)(resources.GetObject("HorizontalGridScale.IconPadding"))));
			this.HorizontalGridScale.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
			this.HorizontalGridScale.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.HorizontalGridScale.Name = "HorizontalGridScale";
			this.HorizontalGridScale.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.errorProvider.SetError(this.label17, resources.GetString("label17.Error"));
			this.errorProvider.SetIconAlignment(this.label17, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label17.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label17, ((int)(resources.GetObject("label17.IconPadding"))));
			this.label17.Name = "label17";
			// 
			// SpotsViewStyleList
			// 
			resources.ApplyResources(this.SpotsViewStyleList, "SpotsViewStyleList");
			this.SpotsViewStyleList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.SpotsViewStyleList, resources.GetString("SpotsViewStyleList.Error"));
			this.SpotsViewStyleList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.SpotsViewStyleList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SpotsViewStyleList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SpotsViewStyleList, ((int)(resources.GetObject("SpotsViewStyleList.IconPadding"))));
			this.SpotsViewStyleList.Items.AddRange(new object[] {
            resources.GetString("SpotsViewStyleList.Items"),
            resources.GetString("SpotsViewStyleList.Items1")});
			this.SpotsViewStyleList.Name = "SpotsViewStyleList";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.errorProvider.SetError(this.label11, resources.GetString("label11.Error"));
			this.errorProvider.SetIconAlignment(this.label11, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label11.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label11, ((int)(resources.GetObject("label11.IconPadding"))));
			this.label11.Name = "label11";
			// 
			// namingTabPage
			// 
			resources.ApplyResources(this.namingTabPage, "namingTabPage");
			this.namingTabPage.Controls.Add(this.MpNameTemplateGroupBox);
			this.errorProvider.SetError(this.namingTabPage, resources.GetString("namingTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.namingTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("namingTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.namingTabPage, ((int)(resources.GetObject("namingTabPage.IconPadding"))));
			this.namingTabPage.Name = "namingTabPage";
			this.namingTabPage.UseVisualStyleBackColor = true;
			// 
			// MpNameTemplateGroupBox
			// 
			resources.ApplyResources(this.MpNameTemplateGroupBox, "MpNameTemplateGroupBox");
			this.MpNameTemplateGroupBox.Controls.Add(this.MpTemplateCounterTextBox);
			this.MpNameTemplateGroupBox.Controls.Add(this.ChangeMpTemplateCounterButton);
			this.MpNameTemplateGroupBox.Controls.Add(this.label18);
			this.MpNameTemplateGroupBox.Controls.Add(this.MpNameTemplateButton);
			this.MpNameTemplateGroupBox.Controls.Add(this.MpNameTemplateTextBox);
			this.MpNameTemplateGroupBox.Controls.Add(this.MpNameTemplateLabel);
			this.errorProvider.SetError(this.MpNameTemplateGroupBox, resources.GetString("MpNameTemplateGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.MpNameTemplateGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpNameTemplateGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpNameTemplateGroupBox, ((int)(resources.GetObject("MpNameTemplateGroupBox.IconPadding"))));
			this.MpNameTemplateGroupBox.Name = "MpNameTemplateGroupBox";
			this.MpNameTemplateGroupBox.TabStop = false;
			// 
			// MpTemplateCounterTextBox
			// 
			resources.ApplyResources(this.MpTemplateCounterTextBox, "MpTemplateCounterTextBox");
			this.errorProvider.SetError(this.MpTemplateCounterTextBox, resources.GetString("MpTemplateCounterTextBox.Error"));
			this.MpTemplateCounterTextBox.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.MpTemplateCounterTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpTemplateCounterTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpTemplateCounterTextBox, ((int)(resources.GetObject("MpTemplateCounterTextBox.IconPadding"))));
			this.MpTemplateCounterTextBox.Name = "MpTemplateCounterTextBox";
			this.MpTemplateCounterTextBox.ReadOnly = true;
			// 
			// ChangeMpTemplateCounterButton
			// 
			resources.ApplyResources(this.ChangeMpTemplateCounterButton, "ChangeMpTemplateCounterButton");
			this.errorProvider.SetError(this.ChangeMpTemplateCounterButton, resources.GetString("ChangeMpTemplateCounterButton.Error"));
			this.errorProvider.SetIconAlignment(this.ChangeMpTemplateCounterButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ChangeMpTemplateCounterButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ChangeMpTemplateCounterButton, ((int)(resources.GetObject("ChangeMpTemplateCounterButton.IconPadding"))));
			this.ChangeMpTemplateCounterButton.Name = "ChangeMpTemplateCounterButton";
			this.ChangeMpTemplateCounterButton.UseVisualStyleBackColor = true;
			this.ChangeMpTemplateCounterButton.Click += new System.EventHandler(this.ChangeMpTemplateCounterButton_Click);
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.errorProvider.SetError(this.label18, resources.GetString("label18.Error"));
			this.errorProvider.SetIconAlignment(this.label18, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label18.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label18, ((int)(resources.GetObject("label18.IconPadding"))));
			this.label18.Name = "label18";
			// 
			// MpNameTemplateButton
			// 
			resources.ApplyResources(this.MpNameTemplateButton, "MpNameTemplateButton");
			this.errorProvider.SetError(this.MpNameTemplateButton, resources.GetString("MpNameTemplateButton.Error"));
			this.errorProvider.SetIconAlignment(this.MpNameTemplateButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpNameTemplateButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpNameTemplateButton, ((int)(resources.GetObject("MpNameTemplateButton.IconPadding"))));
			this.MpNameTemplateButton.Name = "MpNameTemplateButton";
			this.MpNameTemplateButton.UseVisualStyleBackColor = true;
			this.MpNameTemplateButton.Click += new System.EventHandler(this.MpNameTemplateButton_Click);
			// 
			// MpNameTemplateTextBox
			// 
			resources.ApplyResources(this.MpNameTemplateTextBox, "MpNameTemplateTextBox");
			this.errorProvider.SetError(this.MpNameTemplateTextBox, resources.GetString("MpNameTemplateTextBox.Error"));
			this.MpNameTemplateTextBox.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.MpNameTemplateTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpNameTemplateTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpNameTemplateTextBox, ((int)(resources.GetObject("MpNameTemplateTextBox.IconPadding"))));
			this.MpNameTemplateTextBox.Name = "MpNameTemplateTextBox";
			// 
			// MpNameTemplateLabel
			// 
			resources.ApplyResources(this.MpNameTemplateLabel, "MpNameTemplateLabel");
			this.errorProvider.SetError(this.MpNameTemplateLabel, resources.GetString("MpNameTemplateLabel.Error"));
			this.errorProvider.SetIconAlignment(this.MpNameTemplateLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpNameTemplateLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpNameTemplateLabel, ((int)(resources.GetObject("MpNameTemplateLabel.IconPadding"))));
			this.MpNameTemplateLabel.Name = "MpNameTemplateLabel";
			// 
			// templatesTabPage
			// 
			resources.ApplyResources(this.templatesTabPage, "templatesTabPage");
			this.templatesTabPage.Controls.Add(this.splitContainer1);
			this.errorProvider.SetError(this.templatesTabPage, resources.GetString("templatesTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.templatesTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("templatesTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.templatesTabPage, ((int)(resources.GetObject("templatesTabPage.IconPadding"))));
			this.templatesTabPage.Name = "templatesTabPage";
			this.templatesTabPage.UseVisualStyleBackColor = true;
			// 
			// colorsPage
			// 
			resources.ApplyResources(this.colorsPage, "colorsPage");
			this.colorsPage.Controls.Add(this.groupBox1);
			this.errorProvider.SetError(this.colorsPage, resources.GetString("colorsPage.Error"));
			this.errorProvider.SetIconAlignment(this.colorsPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("colorsPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.colorsPage, ((int)(resources.GetObject("colorsPage.IconPadding"))));
			this.colorsPage.Name = "colorsPage";
			this.colorsPage.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.fontGroupBox);
			this.groupBox1.Controls.Add(this.customBackColorButton);
			this.groupBox1.Controls.Add(this.customForeColorButton);
			this.groupBox1.Controls.Add(this.backColorComboBox);
			this.groupBox1.Controls.Add(this.foreColorComboBox);
			this.groupBox1.Controls.Add(this.useDefaultsButton);
			this.groupBox1.Controls.Add(this.elementsListBox);
			this.groupBox1.Controls.Add(this.foreColorLabel);
			this.groupBox1.Controls.Add(this.backColorLabel);
			this.groupBox1.Controls.Add(this.elementsLabel);
			this.errorProvider.SetError(this.groupBox1, resources.GetString("groupBox1.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox1, ((int)(resources.GetObject("groupBox1.IconPadding"))));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// fontGroupBox
			// 
			resources.ApplyResources(this.fontGroupBox, "fontGroupBox");
			this.fontGroupBox.Controls.Add(this.underlineCheckBox);
			this.fontGroupBox.Controls.Add(this.italicCheckBox);
			this.fontGroupBox.Controls.Add(this.boldCheckBox);
			this.errorProvider.SetError(this.fontGroupBox, resources.GetString("fontGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.fontGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("fontGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.fontGroupBox, ((int)(resources.GetObject("fontGroupBox.IconPadding"))));
			this.fontGroupBox.Name = "fontGroupBox";
			this.fontGroupBox.TabStop = false;
			// 
			// underlineCheckBox
			// 
			resources.ApplyResources(this.underlineCheckBox, "underlineCheckBox");
			this.underlineCheckBox.Checked = true;
			this.underlineCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.errorProvider.SetError(this.underlineCheckBox, resources.GetString("underlineCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.underlineCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("underlineCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.underlineCheckBox, ((int)(resources.GetObject("underlineCheckBox.IconPadding"))));
			this.underlineCheckBox.Name = "underlineCheckBox";
			this.underlineCheckBox.UseVisualStyleBackColor = true;
			// 
			// italicCheckBox
			// 
			resources.ApplyResources(this.italicCheckBox, "italicCheckBox");
			this.italicCheckBox.Checked = true;
			this.italicCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.errorProvider.SetError(this.italicCheckBox, resources.GetString("italicCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.italicCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("italicCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.italicCheckBox, ((int)(resources.GetObject("italicCheckBox.IconPadding"))));
			this.italicCheckBox.Name = "italicCheckBox";
			this.italicCheckBox.UseVisualStyleBackColor = true;
			// 
			// boldCheckBox
			// 
			resources.ApplyResources(this.boldCheckBox, "boldCheckBox");
			this.boldCheckBox.Checked = true;
			this.boldCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.errorProvider.SetError(this.boldCheckBox, resources.GetString("boldCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.boldCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("boldCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.boldCheckBox, ((int)(resources.GetObject("boldCheckBox.IconPadding"))));
			this.boldCheckBox.Name = "boldCheckBox";
			this.boldCheckBox.UseVisualStyleBackColor = true;
			// 
			// customBackColorButton
			// 
			resources.ApplyResources(this.customBackColorButton, "customBackColorButton");
			this.errorProvider.SetError(this.customBackColorButton, resources.GetString("customBackColorButton.Error"));
			this.errorProvider.SetIconAlignment(this.customBackColorButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customBackColorButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.customBackColorButton, ((int)(resources.GetObject("customBackColorButton.IconPadding"))));
			this.customBackColorButton.Name = "customBackColorButton";
			this.customBackColorButton.UseVisualStyleBackColor = true;
			this.customBackColorButton.Click += new System.EventHandler(this.customBackColorButton_Click);
			// 
			// customForeColorButton
			// 
			resources.ApplyResources(this.customForeColorButton, "customForeColorButton");
			this.errorProvider.SetError(this.customForeColorButton, resources.GetString("customForeColorButton.Error"));
			this.errorProvider.SetIconAlignment(this.customForeColorButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customForeColorButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.customForeColorButton, ((int)(resources.GetObject("customForeColorButton.IconPadding"))));
			this.customForeColorButton.Name = "customForeColorButton";
			this.customForeColorButton.UseVisualStyleBackColor = true;
			this.customForeColorButton.Click += new System.EventHandler(this.customForeColorButton_Click);
			// 
			// backColorComboBox
			// 
			resources.ApplyResources(this.backColorComboBox, "backColorComboBox");
			this.backColorComboBox.Color = System.Drawing.Color.Empty;
			this.backColorComboBox.DefaultColor = System.Drawing.Color.Empty;
			this.backColorComboBox.DefaultColorRepr = System.Drawing.Color.Empty;
			this.errorProvider.SetError(this.backColorComboBox, resources.GetString("backColorComboBox.Error"));
			this.errorProvider.SetIconAlignment(this.backColorComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("backColorComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.backColorComboBox, ((int)(resources.GetObject("backColorComboBox.IconPadding"))));
			this.backColorComboBox.Name = "backColorComboBox";
			// 
			// foreColorComboBox
			// 
			resources.ApplyResources(this.foreColorComboBox, "foreColorComboBox");
			this.foreColorComboBox.Color = System.Drawing.Color.Empty;
			this.foreColorComboBox.DefaultColor = System.Drawing.Color.Empty;
			this.foreColorComboBox.DefaultColorRepr = System.Drawing.Color.Empty;
			this.errorProvider.SetError(this.foreColorComboBox, resources.GetString("foreColorComboBox.Error"));
			this.errorProvider.SetIconAlignment(this.foreColorComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("foreColorComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.foreColorComboBox, ((int)(resources.GetObject("foreColorComboBox.IconPadding"))));
			this.foreColorComboBox.Name = "foreColorComboBox";
			// 
			// useDefaultsButton
			// 
			resources.ApplyResources(this.useDefaultsButton, "useDefaultsButton");
			this.errorProvider.SetError(this.useDefaultsButton, resources.GetString("useDefaultsButton.Error"));
			this.errorProvider.SetIconAlignment(this.useDefaultsButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("useDefaultsButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.useDefaultsButton, ((int)(resources.GetObject("useDefaultsButton.IconPadding"))));
			this.useDefaultsButton.Name = "useDefaultsButton";
			this.useDefaultsButton.UseVisualStyleBackColor = true;
			this.useDefaultsButton.Click += new System.EventHandler(this.useDefaultsButton_Click);
			// 
			// elementsListBox
			// 
			resources.ApplyResources(this.elementsListBox, "elementsListBox");
			this.errorProvider.SetError(this.elementsListBox, resources.GetString("elementsListBox.Error"));
			this.elementsListBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.elementsListBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("elementsListBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.elementsListBox, ((int)(resources.GetObject("elementsListBox.IconPadding"))));
			this.elementsListBox.Name = "elementsListBox";
			this.elementsListBox.SelectedIndexChanged += new System.EventHandler(this.elementsListBox_SelectedIndexChanged);
			// 
			// foreColorLabel
			// 
			resources.ApplyResources(this.foreColorLabel, "foreColorLabel");
			this.errorProvider.SetError(this.foreColorLabel, resources.GetString("foreColorLabel.Error"));
			this.errorProvider.SetIconAlignment(this.foreColorLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("foreColorLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.foreColorLabel, ((int)(resources.GetObject("foreColorLabel.IconPadding"))));
			this.foreColorLabel.Name = "foreColorLabel";
			// 
			// backColorLabel
			// 
			resources.ApplyResources(this.backColorLabel, "backColorLabel");
			this.errorProvider.SetError(this.backColorLabel, resources.GetString("backColorLabel.Error"));
			this.errorProvider.SetIconAlignment(this.backColorLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("backColorLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.backColorLabel, ((int)(resources.GetObject("backColorLabel.IconPadding"))));
			this.backColorLabel.Name = "backColorLabel";
			// 
			// elementsLabel
			// 
			resources.ApplyResources(this.elementsLabel, "elementsLabel");
			this.errorProvider.SetError(this.elementsLabel, resources.GetString("elementsLabel.Error"));
			this.errorProvider.SetIconAlignment(this.elementsLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("elementsLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.elementsLabel, ((int)(resources.GetObject("elementsLabel.IconPadding"))));
			this.elementsLabel.Name = "elementsLabel";
			// 
			// mousePage
			// 
			resources.ApplyResources(this.mousePage, "mousePage");
			this.mousePage.Controls.Add(this.removeMouseClickButton);
			this.mousePage.Controls.Add(this.mouseClicksListBox);
			this.mousePage.Controls.Add(this.clickSensorLabel);
			this.mousePage.Controls.Add(this.mouseActionsListBox);
			this.mousePage.Controls.Add(this.label7);
			this.errorProvider.SetError(this.mousePage, resources.GetString("mousePage.Error"));
			this.errorProvider.SetIconAlignment(this.mousePage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mousePage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.mousePage, ((int)(resources.GetObject("mousePage.IconPadding"))));
			this.mousePage.Name = "mousePage";
			this.mousePage.UseVisualStyleBackColor = true;
			// 
			// removeMouseClickButton
			// 
			resources.ApplyResources(this.removeMouseClickButton, "removeMouseClickButton");
			this.errorProvider.SetError(this.removeMouseClickButton, resources.GetString("removeMouseClickButton.Error"));
			this.errorProvider.SetIconAlignment(this.removeMouseClickButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("removeMouseClickButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.removeMouseClickButton, ((int)(resources.GetObject("removeMouseClickButton.IconPadding"))));
			this.removeMouseClickButton.Name = "removeMouseClickButton";
			this.removeMouseClickButton.UseVisualStyleBackColor = true;
			this.removeMouseClickButton.Click += new System.EventHandler(this.removeMouseClickButton_Click);
			// 
			// mouseClicksListBox
			// 
			resources.ApplyResources(this.mouseClicksListBox, "mouseClicksListBox");
			this.errorProvider.SetError(this.mouseClicksListBox, resources.GetString("mouseClicksListBox.Error"));
			this.mouseClicksListBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.mouseClicksListBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mouseClicksListBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.mouseClicksListBox, ((int)(resources.GetObject("mouseClicksListBox.IconPadding"))));
			this.mouseClicksListBox.Name = "mouseClicksListBox";
			this.mouseClicksListBox.SelectedIndexChanged += new System.EventHandler(this.mouseClicksListBox_SelectedIndexChanged);
			// 
			// clickSensorLabel
			// 
			resources.ApplyResources(this.clickSensorLabel, "clickSensorLabel");
			this.clickSensorLabel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.clickSensorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.errorProvider.SetError(this.clickSensorLabel, resources.GetString("clickSensorLabel.Error"));
			this.errorProvider.SetIconAlignment(this.clickSensorLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("clickSensorLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.clickSensorLabel, ((int)(resources.GetObject("clickSensorLabel.IconPadding"))));
			this.clickSensorLabel.Name = "clickSensorLabel";
			this.clickSensorLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.clickSensorLabel_MouseClick);
			this.clickSensorLabel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.clickSensorLabel_MouseDoubleClick);
			// 
			// mouseActionsListBox
			// 
			resources.ApplyResources(this.mouseActionsListBox, "mouseActionsListBox");
			this.errorProvider.SetError(this.mouseActionsListBox, resources.GetString("mouseActionsListBox.Error"));
			this.mouseActionsListBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.mouseActionsListBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mouseActionsListBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.mouseActionsListBox, ((int)(resources.GetObject("mouseActionsListBox.IconPadding"))));
			this.mouseActionsListBox.Name = "mouseActionsListBox";
			this.mouseActionsListBox.SelectedIndexChanged += new System.EventHandler(this.mouseActionsListBox_SelectedIndexChanged);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.errorProvider.SetError(this.label7, resources.GetString("label7.Error"));
			this.errorProvider.SetIconAlignment(this.label7, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label7.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label7, ((int)(resources.GetObject("label7.IconPadding"))));
			this.label7.Name = "label7";
			// 
			// conflictPage
			// 
			resources.ApplyResources(this.conflictPage, "conflictPage");
			this.conflictPage.Controls.Add(this.controlPhWithoutBroadcastList);
			this.conflictPage.Controls.Add(this.label28);
			this.conflictPage.Controls.Add(this.controlBlocWithoutBroadcastList);
			this.conflictPage.Controls.Add(this.label27);
			this.conflictPage.Controls.Add(this.checkSpotsPositionsList);
			this.conflictPage.Controls.Add(this.label22);
			this.conflictPage.Controls.Add(this.notEmptyBlockOverflowCheckableGroupBox);
			this.conflictPage.Controls.Add(this.disallowAddSpotToOverflowBlockCheck);
			this.conflictPage.Controls.Add(this.emptyPhLabelsList);
			this.conflictPage.Controls.Add(this.label19);
			this.conflictPage.Controls.Add(this.voiceRepeatCheckBox);
			this.conflictPage.Controls.Add(this.controlBlockPhBroadcastsList);
			this.conflictPage.Controls.Add(this.severalSpotsInBlockList);
			this.conflictPage.Controls.Add(this.label21);
			this.conflictPage.Controls.Add(this.label16);
			this.conflictPage.Controls.Add(this.oneClientConflictCheck);
			this.conflictPage.Controls.Add(this.lengthControlOverflowCheckableGroupBox);
			this.errorProvider.SetError(this.conflictPage, resources.GetString("conflictPage.Error"));
			this.errorProvider.SetIconAlignment(this.conflictPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("conflictPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.conflictPage, ((int)(resources.GetObject("conflictPage.IconPadding"))));
			this.conflictPage.Name = "conflictPage";
			this.conflictPage.UseVisualStyleBackColor = true;
			// 
			// controlPhWithoutBroadcastList
			// 
			resources.ApplyResources(this.controlPhWithoutBroadcastList, "controlPhWithoutBroadcastList");
			this.controlPhWithoutBroadcastList.BackColor = System.Drawing.SystemColors.Window;
			this.controlPhWithoutBroadcastList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.controlPhWithoutBroadcastList, resources.GetString("controlPhWithoutBroadcastList.Error"));
			this.controlPhWithoutBroadcastList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.controlPhWithoutBroadcastList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("controlPhWithoutBroadcastList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.controlPhWithoutBroadcastList, ((int)(resources.GetObject("controlPhWithoutBroadcastList.IconPadding"))));
			this.controlPhWithoutBroadcastList.Items.AddRange(new object[] {
            resources.GetString("controlPhWithoutBroadcastList.Items"),
            resources.GetString("controlPhWithoutBroadcastList.Items1"),
            resources.GetString("controlPhWithoutBroadcastList.Items2")});
			this.controlPhWithoutBroadcastList.Name = "controlPhWithoutBroadcastList";
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.errorProvider.SetError(this.label28, resources.GetString("label28.Error"));
			this.errorProvider.SetIconAlignment(this.label28, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label28.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label28, ((int)(resources.GetObject("label28.IconPadding"))));
			this.label28.Name = "label28";
			// 
			// controlBlocWithoutBroadcastList
			// 
			resources.ApplyResources(this.controlBlocWithoutBroadcastList, "controlBlocWithoutBroadcastList");
			this.controlBlocWithoutBroadcastList.BackColor = System.Drawing.SystemColors.Window;
			this.controlBlocWithoutBroadcastList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.controlBlocWithoutBroadcastList, resources.GetString("controlBlocWithoutBroadcastList.Error"));
			this.controlBlocWithoutBroadcastList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.controlBlocWithoutBroadcastList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("controlBlocWithoutBroadcastList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.controlBlocWithoutBroadcastList, ((int)(resources.GetObject("controlBlocWithoutBroadcastList.IconPadding"))));
			this.controlBlocWithoutBroadcastList.Items.AddRange(new object[] {
            resources.GetString("controlBlocWithoutBroadcastList.Items"),
            resources.GetString("controlBlocWithoutBroadcastList.Items1"),
            resources.GetString("controlBlocWithoutBroadcastList.Items2")});
			this.controlBlocWithoutBroadcastList.Name = "controlBlocWithoutBroadcastList";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.errorProvider.SetError(this.label27, resources.GetString("label27.Error"));
			this.errorProvider.SetIconAlignment(this.label27, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label27.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label27, ((int)(resources.GetObject("label27.IconPadding"))));
			this.label27.Name = "label27";
			// 
			// checkSpotsPositionsList
			// 
			resources.ApplyResources(this.checkSpotsPositionsList, "checkSpotsPositionsList");
			this.checkSpotsPositionsList.BackColor = System.Drawing.SystemColors.Window;
			this.checkSpotsPositionsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.checkSpotsPositionsList, resources.GetString("checkSpotsPositionsList.Error"));
			this.checkSpotsPositionsList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.checkSpotsPositionsList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkSpotsPositionsList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.checkSpotsPositionsList, ((int)(resources.GetObject("checkSpotsPositionsList.IconPadding"))));
			this.checkSpotsPositionsList.Items.AddRange(new object[] {
            resources.GetString("checkSpotsPositionsList.Items"),
            resources.GetString("checkSpotsPositionsList.Items1")});
			this.checkSpotsPositionsList.Name = "checkSpotsPositionsList";
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.errorProvider.SetError(this.label22, resources.GetString("label22.Error"));
			this.errorProvider.SetIconAlignment(this.label22, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label22.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label22, ((int)(resources.GetObject("label22.IconPadding"))));
			this.label22.Name = "label22";
			// 
			// notEmptyBlockOverflowCheckableGroupBox
			// 
			resources.ApplyResources(this.notEmptyBlockOverflowCheckableGroupBox, "notEmptyBlockOverflowCheckableGroupBox");
			this.notEmptyBlockOverflowCheckableGroupBox.Controls.Add(this.notEmptyBlocklengthControlOverflowLabel);
			this.notEmptyBlockOverflowCheckableGroupBox.Controls.Add(this.notEmptyBlockOverflowLenghtTextBox);
			this.errorProvider.SetError(this.notEmptyBlockOverflowCheckableGroupBox, resources.GetString("notEmptyBlockOverflowCheckableGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.notEmptyBlockOverflowCheckableGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("notEmptyBlockOverflowCheckableGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.notEmptyBlockOverflowCheckableGroupBox, ((int)(resources.GetObject("notEmptyBlockOverflowCheckableGroupBox.IconPadding"))));
			this.notEmptyBlockOverflowCheckableGroupBox.Name = "notEmptyBlockOverflowCheckableGroupBox";
			this.notEmptyBlockOverflowCheckableGroupBox.TabStop = false;
			// 
			// notEmptyBlocklengthControlOverflowLabel
			// 
			resources.ApplyResources(this.notEmptyBlocklengthControlOverflowLabel, "notEmptyBlocklengthControlOverflowLabel");
			this.errorProvider.SetError(this.notEmptyBlocklengthControlOverflowLabel, resources.GetString("notEmptyBlocklengthControlOverflowLabel.Error"));
			this.errorProvider.SetIconAlignment(this.notEmptyBlocklengthControlOverflowLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("notEmptyBlocklengthControlOverflowLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.notEmptyBlocklengthControlOverflowLabel, ((int)(resources.GetObject("notEmptyBlocklengthControlOverflowLabel.IconPadding"))));
			this.notEmptyBlocklengthControlOverflowLabel.Name = "notEmptyBlocklengthControlOverflowLabel";
			// 
			// notEmptyBlockOverflowLenghtTextBox
			// 
			resources.ApplyResources(this.notEmptyBlockOverflowLenghtTextBox, "notEmptyBlockOverflowLenghtTextBox");
			this.errorProvider.SetError(this.notEmptyBlockOverflowLenghtTextBox, resources.GetString("notEmptyBlockOverflowLenghtTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.notEmptyBlockOverflowLenghtTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("notEmptyBlockOverflowLenghtTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.notEmptyBlockOverflowLenghtTextBox, ((int)(resources.GetObject("notEmptyBlockOverflowLenghtTextBox.IconPadding"))));
			this.notEmptyBlockOverflowLenghtTextBox.Name = "notEmptyBlockOverflowLenghtTextBox";
			// 
			// disallowAddSpotToOverflowBlockCheck
			// 
			resources.ApplyResources(this.disallowAddSpotToOverflowBlockCheck, "disallowAddSpotToOverflowBlockCheck");
			this.errorProvider.SetError(this.disallowAddSpotToOverflowBlockCheck, resources.GetString("disallowAddSpotToOverflowBlockCheck.Error"));
			this.errorProvider.SetIconAlignment(this.disallowAddSpotToOverflowBlockCheck, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disallowAddSpotToOverflowBlockCheck.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.disallowAddSpotToOverflowBlockCheck, ((int)(resources.GetObject("disallowAddSpotToOverflowBlockCheck.IconPadding"))));
			this.disallowAddSpotToOverflowBlockCheck.Name = "disallowAddSpotToOverflowBlockCheck";
			this.disallowAddSpotToOverflowBlockCheck.UseVisualStyleBackColor = true;
			// 
			// emptyPhLabelsList
			// 
			resources.ApplyResources(this.emptyPhLabelsList, "emptyPhLabelsList");
			this.emptyPhLabelsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.emptyPhLabelsList, resources.GetString("emptyPhLabelsList.Error"));
			this.emptyPhLabelsList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.emptyPhLabelsList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("emptyPhLabelsList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.emptyPhLabelsList, ((int)(resources.GetObject("emptyPhLabelsList.IconPadding"))));
			this.emptyPhLabelsList.Name = "emptyPhLabelsList";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.errorProvider.SetError(this.label19, resources.GetString("label19.Error"));
			this.errorProvider.SetIconAlignment(this.label19, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label19.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label19, ((int)(resources.GetObject("label19.IconPadding"))));
			this.label19.Name = "label19";
			// 
			// voiceRepeatCheckBox
			// 
			resources.ApplyResources(this.voiceRepeatCheckBox, "voiceRepeatCheckBox");
			this.errorProvider.SetError(this.voiceRepeatCheckBox, resources.GetString("voiceRepeatCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.voiceRepeatCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("voiceRepeatCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.voiceRepeatCheckBox, ((int)(resources.GetObject("voiceRepeatCheckBox.IconPadding"))));
			this.voiceRepeatCheckBox.Name = "voiceRepeatCheckBox";
			this.voiceRepeatCheckBox.UseVisualStyleBackColor = true;
			// 
			// controlBlockPhBroadcastsList
			// 
			resources.ApplyResources(this.controlBlockPhBroadcastsList, "controlBlockPhBroadcastsList");
			this.controlBlockPhBroadcastsList.BackColor = System.Drawing.SystemColors.Window;
			this.controlBlockPhBroadcastsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.controlBlockPhBroadcastsList, resources.GetString("controlBlockPhBroadcastsList.Error"));
			this.controlBlockPhBroadcastsList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.controlBlockPhBroadcastsList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("controlBlockPhBroadcastsList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.controlBlockPhBroadcastsList, ((int)(resources.GetObject("controlBlockPhBroadcastsList.IconPadding"))));
			this.controlBlockPhBroadcastsList.Items.AddRange(new object[] {
            resources.GetString("controlBlockPhBroadcastsList.Items"),
            resources.GetString("controlBlockPhBroadcastsList.Items1"),
            resources.GetString("controlBlockPhBroadcastsList.Items2")});
			this.controlBlockPhBroadcastsList.Name = "controlBlockPhBroadcastsList";
			// 
			// severalSpotsInBlockList
			// 
			resources.ApplyResources(this.severalSpotsInBlockList, "severalSpotsInBlockList");
			this.severalSpotsInBlockList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.severalSpotsInBlockList, resources.GetString("severalSpotsInBlockList.Error"));
			this.severalSpotsInBlockList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.severalSpotsInBlockList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("severalSpotsInBlockList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.severalSpotsInBlockList, ((int)(resources.GetObject("severalSpotsInBlockList.IconPadding"))));
			this.severalSpotsInBlockList.Items.AddRange(new object[] {
            resources.GetString("severalSpotsInBlockList.Items"),
            resources.GetString("severalSpotsInBlockList.Items1"),
            resources.GetString("severalSpotsInBlockList.Items2")});
			this.severalSpotsInBlockList.Name = "severalSpotsInBlockList";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.errorProvider.SetError(this.label21, resources.GetString("label21.Error"));
			this.errorProvider.SetIconAlignment(this.label21, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label21.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label21, ((int)(resources.GetObject("label21.IconPadding"))));
			this.label21.Name = "label21";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.errorProvider.SetError(this.label16, resources.GetString("label16.Error"));
			this.errorProvider.SetIconAlignment(this.label16, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label16.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label16, ((int)(resources.GetObject("label16.IconPadding"))));
			this.label16.Name = "label16";
			// 
			// oneClientConflictCheck
			// 
			resources.ApplyResources(this.oneClientConflictCheck, "oneClientConflictCheck");
			this.errorProvider.SetError(this.oneClientConflictCheck, resources.GetString("oneClientConflictCheck.Error"));
			this.errorProvider.SetIconAlignment(this.oneClientConflictCheck, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("oneClientConflictCheck.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.oneClientConflictCheck, ((int)(resources.GetObject("oneClientConflictCheck.IconPadding"))));
			this.oneClientConflictCheck.Name = "oneClientConflictCheck";
			this.oneClientConflictCheck.UseVisualStyleBackColor = true;
			// 
			// lengthControlOverflowCheckableGroupBox
			// 
			resources.ApplyResources(this.lengthControlOverflowCheckableGroupBox, "lengthControlOverflowCheckableGroupBox");
			this.lengthControlOverflowCheckableGroupBox.Controls.Add(this.disallowChangeStateToReservedWithOverflowBlockCheck);
			this.lengthControlOverflowCheckableGroupBox.Controls.Add(this.lengthControlOverflowLabel);
			this.lengthControlOverflowCheckableGroupBox.Controls.Add(this.lengthControlOverflowTextBox);
			this.errorProvider.SetError(this.lengthControlOverflowCheckableGroupBox, resources.GetString("lengthControlOverflowCheckableGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.lengthControlOverflowCheckableGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lengthControlOverflowCheckableGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lengthControlOverflowCheckableGroupBox, ((int)(resources.GetObject("lengthControlOverflowCheckableGroupBox.IconPadding"))));
			this.lengthControlOverflowCheckableGroupBox.Name = "lengthControlOverflowCheckableGroupBox";
			this.lengthControlOverflowCheckableGroupBox.TabStop = false;
			// 
			// disallowChangeStateToReservedWithOverflowBlockCheck
			// 
			resources.ApplyResources(this.disallowChangeStateToReservedWithOverflowBlockCheck, "disallowChangeStateToReservedWithOverflowBlockCheck");
			this.errorProvider.SetError(this.disallowChangeStateToReservedWithOverflowBlockCheck, resources.GetString("disallowChangeStateToReservedWithOverflowBlockCheck.Error"));
			this.errorProvider.SetIconAlignment(this.disallowChangeStateToReservedWithOverflowBlockCheck, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disallowChangeStateToReservedWithOverflowBlockCheck.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.disallowChangeStateToReservedWithOverflowBlockCheck, ((int)(resources.GetObject("disallowChangeStateToReservedWithOverflowBlockCheck.IconPadding"))));
			this.disallowChangeStateToReservedWithOverflowBlockCheck.Name = "disallowChangeStateToReservedWithOverflowBlockCheck";
			this.disallowChangeStateToReservedWithOverflowBlockCheck.UseVisualStyleBackColor = true;
			// 
			// lengthControlOverflowLabel
			// 
			resources.ApplyResources(this.lengthControlOverflowLabel, "lengthControlOverflowLabel");
			this.errorProvider.SetError(this.lengthControlOverflowLabel, resources.GetString("lengthControlOverflowLabel.Error"));
			this.errorProvider.SetIconAlignment(this.lengthControlOverflowLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lengthControlOverflowLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lengthControlOverflowLabel, ((int)(resources.GetObject("lengthControlOverflowLabel.IconPadding"))));
			this.lengthControlOverflowLabel.Name = "lengthControlOverflowLabel";
			// 
			// lengthControlOverflowTextBox
			// 
			resources.ApplyResources(this.lengthControlOverflowTextBox, "lengthControlOverflowTextBox");
			this.errorProvider.SetError(this.lengthControlOverflowTextBox, resources.GetString("lengthControlOverflowTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.lengthControlOverflowTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lengthControlOverflowTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lengthControlOverflowTextBox, ((int)(resources.GetObject("lengthControlOverflowTextBox.IconPadding"))));
			this.lengthControlOverflowTextBox.Name = "lengthControlOverflowTextBox";
			// 
			// attrConflictsPage
			// 
			resources.ApplyResources(this.attrConflictsPage, "attrConflictsPage");
			this.attrConflictsPage.Controls.Add(this.NewsRbtn);
			this.attrConflictsPage.Controls.Add(this.IssueRbtn);
			this.attrConflictsPage.Controls.Add(this.MusicRbtn);
			this.attrConflictsPage.Controls.Add(this.JingleRbtn);
			this.attrConflictsPage.Controls.Add(this.AdvertismentRbtn);
			this.attrConflictsPage.Controls.Add(this.dataGridViewEx1);
			this.errorProvider.SetError(this.attrConflictsPage, resources.GetString("attrConflictsPage.Error"));
			this.errorProvider.SetIconAlignment(this.attrConflictsPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("attrConflictsPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.attrConflictsPage, ((int)(resources.GetObject("attrConflictsPage.IconPadding"))));
			this.attrConflictsPage.Name = "attrConflictsPage";
			this.attrConflictsPage.UseVisualStyleBackColor = true;
			// 
			// NewsRbtn
			// 
			resources.ApplyResources(this.NewsRbtn, "NewsRbtn");
			this.errorProvider.SetError(this.NewsRbtn, resources.GetString("NewsRbtn.Error"));
			this.errorProvider.SetIconAlignment(this.NewsRbtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("NewsRbtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.NewsRbtn, ((int)(resources.GetObject("NewsRbtn.IconPadding"))));
			this.NewsRbtn.Name = "NewsRbtn";
			this.NewsRbtn.Tag = "5";
			this.NewsRbtn.UseVisualStyleBackColor = true;
			this.NewsRbtn.CheckedChanged += new System.EventHandler(this.OnChangeAttributeType);
			// 
			// IssueRbtn
			// 
			resources.ApplyResources(this.IssueRbtn, "IssueRbtn");
			this.errorProvider.SetError(this.IssueRbtn, resources.GetString("IssueRbtn.Error"));
			this.errorProvider.SetIconAlignment(this.IssueRbtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("IssueRbtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.IssueRbtn, ((int)(resources.GetObject("IssueRbtn.IconPadding"))));
			this.IssueRbtn.Name = "IssueRbtn";
			this.IssueRbtn.Tag = "4";
			this.IssueRbtn.UseVisualStyleBackColor = true;
			this.IssueRbtn.CheckedChanged += new System.EventHandler(this.OnChangeAttributeType);
			// 
			// MusicRbtn
			// 
			resources.ApplyResources(this.MusicRbtn, "MusicRbtn");
			this.errorProvider.SetError(this.MusicRbtn, resources.GetString("MusicRbtn.Error"));
			this.errorProvider.SetIconAlignment(this.MusicRbtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MusicRbtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MusicRbtn, ((int)(resources.GetObject("MusicRbtn.IconPadding"))));
			this.MusicRbtn.Name = "MusicRbtn";
			this.MusicRbtn.Tag = "3";
			this.MusicRbtn.UseVisualStyleBackColor = true;
			this.MusicRbtn.CheckedChanged += new System.EventHandler(this.OnChangeAttributeType);
			// 
			// JingleRbtn
			// 
			resources.ApplyResources(this.JingleRbtn, "JingleRbtn");
			this.errorProvider.SetError(this.JingleRbtn, resources.GetString("JingleRbtn.Error"));
			this.errorProvider.SetIconAlignment(this.JingleRbtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("JingleRbtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.JingleRbtn, ((int)(resources.GetObject("JingleRbtn.IconPadding"))));
			this.JingleRbtn.Name = "JingleRbtn";
			this.JingleRbtn.Tag = "2";
			this.JingleRbtn.UseVisualStyleBackColor = true;
			this.JingleRbtn.CheckedChanged += new System.EventHandler(this.OnChangeAttributeType);
			// 
			// AdvertismentRbtn
			// 
			resources.ApplyResources(this.AdvertismentRbtn, "AdvertismentRbtn");
			this.AdvertismentRbtn.Checked = true;
			this.errorProvider.SetError(this.AdvertismentRbtn, resources.GetString("AdvertismentRbtn.Error"));
			this.errorProvider.SetIconAlignment(this.AdvertismentRbtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AdvertismentRbtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.AdvertismentRbtn, ((int)(resources.GetObject("AdvertismentRbtn.IconPadding"))));
			this.AdvertismentRbtn.Name = "AdvertismentRbtn";
			this.AdvertismentRbtn.TabStop = true;
			this.AdvertismentRbtn.Tag = "1";
			this.AdvertismentRbtn.UseVisualStyleBackColor = true;
			this.AdvertismentRbtn.CheckedChanged += new System.EventHandler(this.OnChangeAttributeType);
			// 
			// dataGridViewEx1
			// 
			resources.ApplyResources(this.dataGridViewEx1, "dataGridViewEx1");
			this.dataGridViewEx1.AllowUserToAddRows = false;
			this.dataGridViewEx1.AllowUserToDeleteRows = false;
			this.dataGridViewEx1.AutoGenerateColumns = false;
			this.dataGridViewEx1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewEx1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.attrNameColumn,
            this.DisplayInAdvertisimentGrid,
            this.checkConflictColumn,
            this.disallowConflictColumn});
			this.dataGridViewEx1.DataSource = this.attrSource;
			this.dataGridViewEx1.DefaultSortedColumn = "";
			this.dataGridViewEx1.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
			this.errorProvider.SetError(this.dataGridViewEx1, resources.GetString("dataGridViewEx1.Error"));
			this.errorProvider.SetIconAlignment(this.dataGridViewEx1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dataGridViewEx1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.dataGridViewEx1, ((int)(resources.GetObject("dataGridViewEx1.IconPadding"))));
			this.dataGridViewEx1.Name = "dataGridViewEx1";
			// 
			// attrNameColumn
			// 
			this.attrNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.attrNameColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.attrNameColumn, "attrNameColumn");
			this.attrNameColumn.Name = "attrNameColumn";
			this.attrNameColumn.ReadOnly = true;
			this.attrNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// DisplayInAdvertisimentGrid
			// 
			this.DisplayInAdvertisimentGrid.DataPropertyName = "AdvertisingGridShowing";
			resources.ApplyResources(this.DisplayInAdvertisimentGrid, "DisplayInAdvertisimentGrid");
			this.DisplayInAdvertisimentGrid.Name = "DisplayInAdvertisimentGrid";
			// 
			// checkConflictColumn
			// 
			this.checkConflictColumn.DataPropertyName = "CheckConflicts";
			resources.ApplyResources(this.checkConflictColumn, "checkConflictColumn");
			this.checkConflictColumn.Name = "checkConflictColumn";
			this.checkConflictColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// disallowConflictColumn
			// 
			this.disallowConflictColumn.DataPropertyName = "DisallowConflicts";
			resources.ApplyResources(this.disallowConflictColumn, "disallowConflictColumn");
			this.disallowConflictColumn.Name = "disallowConflictColumn";
			// 
			// possibleConflicts
			// 
			resources.ApplyResources(this.possibleConflicts, "possibleConflicts");
			this.possibleConflicts.Controls.Add(this.dataGridPossibleConflicts);
			this.possibleConflicts.Controls.Add(this.label8);
			this.errorProvider.SetError(this.possibleConflicts, resources.GetString("possibleConflicts.Error"));
			this.errorProvider.SetIconAlignment(this.possibleConflicts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("possibleConflicts.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.possibleConflicts, ((int)(resources.GetObject("possibleConflicts.IconPadding"))));
			this.possibleConflicts.Name = "possibleConflicts";
			this.possibleConflicts.UseVisualStyleBackColor = true;
			// 
			// dataGridPossibleConflicts
			// 
			resources.ApplyResources(this.dataGridPossibleConflicts, "dataGridPossibleConflicts");
			this.dataGridPossibleConflicts.AllowUserToAddRows = false;
			this.dataGridPossibleConflicts.AllowUserToDeleteRows = false;
			this.dataGridPossibleConflicts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridPossibleConflicts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ConflictType,
            this.Impossible,
            this.Conflict});
			this.errorProvider.SetError(this.dataGridPossibleConflicts, resources.GetString("dataGridPossibleConflicts.Error"));
			this.errorProvider.SetIconAlignment(this.dataGridPossibleConflicts, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dataGridPossibleConflicts.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.dataGridPossibleConflicts, ((int)(resources.GetObject("dataGridPossibleConflicts.IconPadding"))));
			this.dataGridPossibleConflicts.MultiSelect = false;
			this.dataGridPossibleConflicts.Name = "dataGridPossibleConflicts";
			// 
			// ConflictType
			// 
			this.ConflictType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ConflictType.DataPropertyName = "Name";
			resources.ApplyResources(this.ConflictType, "ConflictType");
			this.ConflictType.Name = "ConflictType";
			this.ConflictType.ReadOnly = true;
			this.ConflictType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ConflictType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// Impossible
			// 
			this.Impossible.DataPropertyName = "Checked";
			resources.ApplyResources(this.Impossible, "Impossible");
			this.Impossible.Name = "Impossible";
			// 
			// Conflict
			// 
			this.Conflict.DataPropertyName = "Conflict";
			resources.ApplyResources(this.Conflict, "Conflict");
			this.Conflict.Name = "Conflict";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.errorProvider.SetError(this.label8, resources.GetString("label8.Error"));
			this.errorProvider.SetIconAlignment(this.label8, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label8.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label8, ((int)(resources.GetObject("label8.IconPadding"))));
			this.label8.Name = "label8";
			// 
			// logSettingsPage
			// 
			resources.ApplyResources(this.logSettingsPage, "logSettingsPage");
			this.logSettingsPage.Controls.Add(this.ActionsDataGrid);
			this.logSettingsPage.Controls.Add(this.label10);
			this.logSettingsPage.Controls.Add(this.cashbookBox);
			this.errorProvider.SetError(this.logSettingsPage, resources.GetString("logSettingsPage.Error"));
			this.errorProvider.SetIconAlignment(this.logSettingsPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("logSettingsPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.logSettingsPage, ((int)(resources.GetObject("logSettingsPage.IconPadding"))));
			this.logSettingsPage.Name = "logSettingsPage";
			this.logSettingsPage.UseVisualStyleBackColor = true;
			// 
			// ActionsDataGrid
			// 
			resources.ApplyResources(this.ActionsDataGrid, "ActionsDataGrid");
			this.ActionsDataGrid.AllowUserToAddRows = false;
			this.ActionsDataGrid.AllowUserToDeleteRows = false;
			this.ActionsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ActionsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Action,
            this.ActionName,
            this.Checked});
			this.errorProvider.SetError(this.ActionsDataGrid, resources.GetString("ActionsDataGrid.Error"));
			this.errorProvider.SetIconAlignment(this.ActionsDataGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ActionsDataGrid.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ActionsDataGrid, ((int)(resources.GetObject("ActionsDataGrid.IconPadding"))));
			this.ActionsDataGrid.MultiSelect = false;
			this.ActionsDataGrid.Name = "ActionsDataGrid";
			// 
			// Action
			// 
			this.Action.DataPropertyName = "Action";
			resources.ApplyResources(this.Action, "Action");
			this.Action.Name = "Action";
			this.Action.ReadOnly = true;
			// 
			// ActionName
			// 
			this.ActionName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ActionName.DataPropertyName = "ActionName";
			resources.ApplyResources(this.ActionName, "ActionName");
			this.ActionName.Name = "ActionName";
			this.ActionName.ReadOnly = true;
			this.ActionName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ActionName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// Checked
			// 
			this.Checked.DataPropertyName = "Checked";
			resources.ApplyResources(this.Checked, "Checked");
			this.Checked.Name = "Checked";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.errorProvider.SetError(this.label10, resources.GetString("label10.Error"));
			this.errorProvider.SetIconAlignment(this.label10, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label10.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label10, ((int)(resources.GetObject("label10.IconPadding"))));
			this.label10.Name = "label10";
			// 
			// cashbookBox
			// 
			resources.ApplyResources(this.cashbookBox, "cashbookBox");
			this.cashbookBox.Controls.Add(this.label9);
			this.cashbookBox.Controls.Add(this.CacheBookPath);
			this.cashbookBox.Controls.Add(this.SetLogPathBtn);
			this.cashbookBox.Controls.Add(this.EnableLogWriter);
			this.errorProvider.SetError(this.cashbookBox, resources.GetString("cashbookBox.Error"));
			this.cashbookBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.errorProvider.SetIconAlignment(this.cashbookBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cashbookBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.cashbookBox, ((int)(resources.GetObject("cashbookBox.IconPadding"))));
			this.cashbookBox.Name = "cashbookBox";
			this.cashbookBox.TabStop = false;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.errorProvider.SetError(this.label9, resources.GetString("label9.Error"));
			this.errorProvider.SetIconAlignment(this.label9, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label9.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label9, ((int)(resources.GetObject("label9.IconPadding"))));
			this.label9.Name = "label9";
			// 
			// CacheBookPath
			// 
			resources.ApplyResources(this.CacheBookPath, "CacheBookPath");
			this.errorProvider.SetError(this.CacheBookPath, resources.GetString("CacheBookPath.Error"));
			this.errorProvider.SetIconAlignment(this.CacheBookPath, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("CacheBookPath.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.CacheBookPath, ((int)(resources.GetObject("CacheBookPath.IconPadding"))));
			this.CacheBookPath.Name = "CacheBookPath";
			this.CacheBookPath.ReadOnly = true;
			// 
			// SetLogPathBtn
			// 
			resources.ApplyResources(this.SetLogPathBtn, "SetLogPathBtn");
			this.errorProvider.SetError(this.SetLogPathBtn, resources.GetString("SetLogPathBtn.Error"));
			this.errorProvider.SetIconAlignment(this.SetLogPathBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SetLogPathBtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SetLogPathBtn, ((int)(resources.GetObject("SetLogPathBtn.IconPadding"))));
			this.SetLogPathBtn.Name = "SetLogPathBtn";
			this.SetLogPathBtn.UseVisualStyleBackColor = true;
			this.SetLogPathBtn.Click += new System.EventHandler(this.SetLogPathBtn_Click);
			// 
			// EnableLogWriter
			// 
			resources.ApplyResources(this.EnableLogWriter, "EnableLogWriter");
			this.errorProvider.SetError(this.EnableLogWriter, resources.GetString("EnableLogWriter.Error"));
			this.errorProvider.SetIconAlignment(this.EnableLogWriter, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("EnableLogWriter.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.EnableLogWriter, ((int)(resources.GetObject("EnableLogWriter.IconPadding"))));
			this.EnableLogWriter.Name = "EnableLogWriter";
			this.EnableLogWriter.UseVisualStyleBackColor = true;
			// 
			// keyboardPage
			// 
			resources.ApplyResources(this.keyboardPage, "keyboardPage");
			this.keyboardPage.Controls.Add(this.ShortcutsDataGrid);
			this.keyboardPage.Controls.Add(this.shortCutsLabel);
			this.errorProvider.SetError(this.keyboardPage, resources.GetString("keyboardPage.Error"));
			this.errorProvider.SetIconAlignment(this.keyboardPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("keyboardPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.keyboardPage, ((int)(resources.GetObject("keyboardPage.IconPadding"))));
			this.keyboardPage.Name = "keyboardPage";
			this.keyboardPage.UseVisualStyleBackColor = true;
			// 
			// ShortcutsDataGrid
			// 
			resources.ApplyResources(this.ShortcutsDataGrid, "ShortcutsDataGrid");
			this.ShortcutsDataGrid.AllowUserToAddRows = false;
			this.ShortcutsDataGrid.AllowUserToDeleteRows = false;
			this.ShortcutsDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.ShortcutsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ShortcutsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ShortCutAction,
            this.ShortCutType,
            this.ShortCutObjectId,
            this.Shortcut,
            this.ShortCutCode});
			this.errorProvider.SetError(this.ShortcutsDataGrid, resources.GetString("ShortcutsDataGrid.Error"));
			this.errorProvider.SetIconAlignment(this.ShortcutsDataGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ShortcutsDataGrid.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ShortcutsDataGrid, ((int)(resources.GetObject("ShortcutsDataGrid.IconPadding"))));
			this.ShortcutsDataGrid.MultiSelect = false;
			this.ShortcutsDataGrid.Name = "ShortcutsDataGrid";
			this.ShortcutsDataGrid.ReadOnly = true;
			this.ShortcutsDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.ShortcutsDataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyboardEdit_OnKeyDown);
			// 
			// ShortCutAction
			// 
			this.ShortCutAction.DataPropertyName = "Description";
			resources.ApplyResources(this.ShortCutAction, "ShortCutAction");
			this.ShortCutAction.Name = "ShortCutAction";
			this.ShortCutAction.ReadOnly = true;
			// 
			// ShortCutType
			// 
			this.ShortCutType.DataPropertyName = "ShortCutType";
			resources.ApplyResources(this.ShortCutType, "ShortCutType");
			this.ShortCutType.Name = "ShortCutType";
			this.ShortCutType.ReadOnly = true;
			// 
			// ShortCutObjectId
			// 
			this.ShortCutObjectId.DataPropertyName = "ShortCutObjectId";
			resources.ApplyResources(this.ShortCutObjectId, "ShortCutObjectId");
			this.ShortCutObjectId.Name = "ShortCutObjectId";
			this.ShortCutObjectId.ReadOnly = true;
			// 
			// Shortcut
			// 
			this.Shortcut.DataPropertyName = "ShortCut";
			resources.ApplyResources(this.Shortcut, "Shortcut");
			this.Shortcut.Name = "Shortcut";
			this.Shortcut.ReadOnly = true;
			// 
			// ShortCutCode
			// 
			this.ShortCutCode.DataPropertyName = "ShortCutCode";
			resources.ApplyResources(this.ShortCutCode, "ShortCutCode");
			this.ShortCutCode.Name = "ShortCutCode";
			this.ShortCutCode.ReadOnly = true;
			// 
			// shortCutsLabel
			// 
			resources.ApplyResources(this.shortCutsLabel, "shortCutsLabel");
			this.errorProvider.SetError(this.shortCutsLabel, resources.GetString("shortCutsLabel.Error"));
			this.errorProvider.SetIconAlignment(this.shortCutsLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("shortCutsLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.shortCutsLabel, ((int)(resources.GetObject("shortCutsLabel.IconPadding"))));
			this.shortCutsLabel.Name = "shortCutsLabel";
			// 
			// presetEditorPage
			// 
			resources.ApplyResources(this.presetEditorPage, "presetEditorPage");
			this.presetEditorPage.Controls.Add(this.label13);
			this.presetEditorPage.Controls.Add(this.NetworksList);
			this.presetEditorPage.Controls.Add(this.InsertScheduleBtn);
			this.presetEditorPage.Controls.Add(this.RemoveScheduleBtn);
			this.presetEditorPage.Controls.Add(this.SchedulesLabel);
			this.presetEditorPage.Controls.Add(this.AvailableSchedules);
			this.presetEditorPage.Controls.Add(this.label12);
			this.presetEditorPage.Controls.Add(this.RegionsTreeView);
			this.errorProvider.SetError(this.presetEditorPage, resources.GetString("presetEditorPage.Error"));
			this.errorProvider.SetIconAlignment(this.presetEditorPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("presetEditorPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.presetEditorPage, ((int)(resources.GetObject("presetEditorPage.IconPadding"))));
			this.presetEditorPage.Name = "presetEditorPage";
			this.presetEditorPage.UseVisualStyleBackColor = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.errorProvider.SetError(this.label13, resources.GetString("label13.Error"));
			this.errorProvider.SetIconAlignment(this.label13, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label13.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label13, ((int)(resources.GetObject("label13.IconPadding"))));
			this.label13.Name = "label13";
			// 
			// NetworksList
			// 
			resources.ApplyResources(this.NetworksList, "NetworksList");
			this.NetworksList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.NetworksList, resources.GetString("NetworksList.Error"));
			this.NetworksList.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.NetworksList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("NetworksList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.NetworksList, ((int)(resources.GetObject("NetworksList.IconPadding"))));
			this.NetworksList.Name = "NetworksList";
			this.NetworksList.SelectedIndexChanged += new System.EventHandler(this.OnNetworkChanged);
			// 
			// InsertScheduleBtn
			// 
			resources.ApplyResources(this.InsertScheduleBtn, "InsertScheduleBtn");
			this.errorProvider.SetError(this.InsertScheduleBtn, resources.GetString("InsertScheduleBtn.Error"));
			this.errorProvider.SetIconAlignment(this.InsertScheduleBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("InsertScheduleBtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.InsertScheduleBtn, ((int)(resources.GetObject("InsertScheduleBtn.IconPadding"))));
			this.InsertScheduleBtn.Name = "InsertScheduleBtn";
			this.InsertScheduleBtn.UseVisualStyleBackColor = true;
			this.InsertScheduleBtn.Click += new System.EventHandler(this.InsertScheduleBtn_Click);
			// 
			// RemoveScheduleBtn
			// 
			resources.ApplyResources(this.RemoveScheduleBtn, "RemoveScheduleBtn");
			this.errorProvider.SetError(this.RemoveScheduleBtn, resources.GetString("RemoveScheduleBtn.Error"));
			this.errorProvider.SetIconAlignment(this.RemoveScheduleBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RemoveScheduleBtn.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.RemoveScheduleBtn, ((int)(resources.GetObject("RemoveScheduleBtn.IconPadding"))));
			this.RemoveScheduleBtn.Name = "RemoveScheduleBtn";
			this.RemoveScheduleBtn.UseVisualStyleBackColor = true;
			this.RemoveScheduleBtn.Click += new System.EventHandler(this.RemoveScheduleBtn_Click);
			// 
			// SchedulesLabel
			// 
			resources.ApplyResources(this.SchedulesLabel, "SchedulesLabel");
			this.errorProvider.SetError(this.SchedulesLabel, resources.GetString("SchedulesLabel.Error"));
			this.errorProvider.SetIconAlignment(this.SchedulesLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SchedulesLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SchedulesLabel, ((int)(resources.GetObject("SchedulesLabel.IconPadding"))));
			this.SchedulesLabel.Name = "SchedulesLabel";
			// 
			// AvailableSchedules
			// 
			resources.ApplyResources(this.AvailableSchedules, "AvailableSchedules");
			this.AvailableSchedules.CheckOnClick = true;
			this.errorProvider.SetError(this.AvailableSchedules, resources.GetString("AvailableSchedules.Error"));
			this.AvailableSchedules.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.AvailableSchedules, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AvailableSchedules.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.AvailableSchedules, ((int)(resources.GetObject("AvailableSchedules.IconPadding"))));
			this.AvailableSchedules.Name = "AvailableSchedules";
			this.AvailableSchedules.SelectedIndexChanged += new System.EventHandler(this.OnAvailableSchedulesChecked);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.errorProvider.SetError(this.label12, resources.GetString("label12.Error"));
			this.errorProvider.SetIconAlignment(this.label12, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label12.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label12, ((int)(resources.GetObject("label12.IconPadding"))));
			this.label12.Name = "label12";
			// 
			// RegionsTreeView
			// 
			resources.ApplyResources(this.RegionsTreeView, "RegionsTreeView");
			this.errorProvider.SetError(this.RegionsTreeView, resources.GetString("RegionsTreeView.Error"));
			this.RegionsTreeView.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.RegionsTreeView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RegionsTreeView.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.RegionsTreeView, ((int)(resources.GetObject("RegionsTreeView.IconPadding"))));
			this.RegionsTreeView.Name = "RegionsTreeView";
			this.RegionsTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnNodeMouseClick);
			// 
			// paymentWayTabPage
			// 
			resources.ApplyResources(this.paymentWayTabPage, "paymentWayTabPage");
			this.paymentWayTabPage.Controls.Add(this.PaymentTypesDataGridView);
			this.paymentWayTabPage.Controls.Add(this.label15);
			this.paymentWayTabPage.Controls.Add(this.RemoveSpotType);
			this.paymentWayTabPage.Controls.Add(this.AddSpotType);
			this.paymentWayTabPage.Controls.Add(this.SpotsType);
			this.paymentWayTabPage.Controls.Add(this.label14);
			this.errorProvider.SetError(this.paymentWayTabPage, resources.GetString("paymentWayTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.paymentWayTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("paymentWayTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.paymentWayTabPage, ((int)(resources.GetObject("paymentWayTabPage.IconPadding"))));
			this.paymentWayTabPage.Name = "paymentWayTabPage";
			this.paymentWayTabPage.UseVisualStyleBackColor = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.errorProvider.SetError(this.label15, resources.GetString("label15.Error"));
			this.errorProvider.SetIconAlignment(this.label15, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label15.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label15, ((int)(resources.GetObject("label15.IconPadding"))));
			this.label15.Name = "label15";
			// 
			// RemoveSpotType
			// 
			resources.ApplyResources(this.RemoveSpotType, "RemoveSpotType");
			this.errorProvider.SetError(this.RemoveSpotType, resources.GetString("RemoveSpotType.Error"));
			this.errorProvider.SetIconAlignment(this.RemoveSpotType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("RemoveSpotType.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.RemoveSpotType, ((int)(resources.GetObject("RemoveSpotType.IconPadding"))));
			this.RemoveSpotType.Name = "RemoveSpotType";
			this.RemoveSpotType.UseVisualStyleBackColor = true;
			this.RemoveSpotType.Click += new System.EventHandler(this.RemoveSpotType_Click);
			// 
			// AddSpotType
			// 
			resources.ApplyResources(this.AddSpotType, "AddSpotType");
			this.errorProvider.SetError(this.AddSpotType, resources.GetString("AddSpotType.Error"));
			this.errorProvider.SetIconAlignment(this.AddSpotType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("AddSpotType.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.AddSpotType, ((int)(resources.GetObject("AddSpotType.IconPadding"))));
			this.AddSpotType.Name = "AddSpotType";
			this.AddSpotType.UseVisualStyleBackColor = true;
			this.AddSpotType.Click += new System.EventHandler(this.AddSpotType_Click);
			// 
			// SpotsType
			// 
			resources.ApplyResources(this.SpotsType, "SpotsType");
			this.errorProvider.SetError(this.SpotsType, resources.GetString("SpotsType.Error"));
			this.errorProvider.SetIconAlignment(this.SpotsType, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SpotsType.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SpotsType, ((int)(resources.GetObject("SpotsType.IconPadding"))));
			this.SpotsType.Name = "SpotsType";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.errorProvider.SetError(this.label14, resources.GetString("label14.Error"));
			this.errorProvider.SetIconAlignment(this.label14, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label14.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label14, ((int)(resources.GetObject("label14.IconPadding"))));
			this.label14.Name = "label14";
			// 
			// staticBlockOffsetPage
			// 
			resources.ApplyResources(this.staticBlockOffsetPage, "staticBlockOffsetPage");
			this.staticBlockOffsetPage.Controls.Add(this.SheduleServiceDataGrid);
			this.staticBlockOffsetPage.Controls.Add(this.label20);
			this.errorProvider.SetError(this.staticBlockOffsetPage, resources.GetString("staticBlockOffsetPage.Error"));
			this.errorProvider.SetIconAlignment(this.staticBlockOffsetPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("staticBlockOffsetPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.staticBlockOffsetPage, ((int)(resources.GetObject("staticBlockOffsetPage.IconPadding"))));
			this.staticBlockOffsetPage.Name = "staticBlockOffsetPage";
			this.staticBlockOffsetPage.UseVisualStyleBackColor = true;
			// 
			// SheduleServiceDataGrid
			// 
			resources.ApplyResources(this.SheduleServiceDataGrid, "SheduleServiceDataGrid");
			this.SheduleServiceDataGrid.AllowUserToAddRows = false;
			this.SheduleServiceDataGrid.AllowUserToDeleteRows = false;
			this.SheduleServiceDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.SheduleServiceDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.SheduleServiceDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.SheduleServiceDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NetworkName,
            this.StaticOffsetValue,
            this.NetworkId});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.SheduleServiceDataGrid.DefaultCellStyle = dataGridViewCellStyle3;
			this.errorProvider.SetError(this.SheduleServiceDataGrid, resources.GetString("SheduleServiceDataGrid.Error"));
			this.errorProvider.SetIconAlignment(this.SheduleServiceDataGrid, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SheduleServiceDataGrid.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SheduleServiceDataGrid, ((int)(resources.GetObject("SheduleServiceDataGrid.IconPadding"))));
			this.SheduleServiceDataGrid.MultiSelect = false;
			this.SheduleServiceDataGrid.Name = "SheduleServiceDataGrid";
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.SheduleServiceDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.SheduleServiceDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			// 
			// NetworkName
			// 
			this.NetworkName.DataPropertyName = "NetworkName";
			resources.ApplyResources(this.NetworkName, "NetworkName");
			this.NetworkName.Name = "NetworkName";
			this.NetworkName.ReadOnly = true;
			// 
			// StaticOffsetValue
			// 
			this.StaticOffsetValue.DataPropertyName = "StaticOffsetValue";
			dataGridViewCellStyle5.Format = "N0";
			dataGridViewCellStyle5.NullValue = null;
			this.StaticOffsetValue.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.StaticOffsetValue, "StaticOffsetValue");
			this.StaticOffsetValue.Name = "StaticOffsetValue";
			// 
			// NetworkId
			// 
			this.NetworkId.DataPropertyName = "NetworkId";
			resources.ApplyResources(this.NetworkId, "NetworkId");
			this.NetworkId.Name = "NetworkId";
			this.NetworkId.ReadOnly = true;
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.errorProvider.SetError(this.label20, resources.GetString("label20.Error"));
			this.errorProvider.SetIconAlignment(this.label20, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label20.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label20, ((int)(resources.GetObject("label20.IconPadding"))));
			this.label20.Name = "label20";
			// 
			// reportSaveParamsPage
			// 
			resources.ApplyResources(this.reportSaveParamsPage, "reportSaveParamsPage");
			this.reportSaveParamsPage.Controls.Add(this.groupBox5);
			this.reportSaveParamsPage.Controls.Add(this.openReportCheckBox);
			this.reportSaveParamsPage.Controls.Add(this.SelectCatalogButton);
			this.reportSaveParamsPage.Controls.Add(this.ReportCatalogTextBox);
			this.reportSaveParamsPage.Controls.Add(this.ReportSaveCatalogLabel);
			this.errorProvider.SetError(this.reportSaveParamsPage, resources.GetString("reportSaveParamsPage.Error"));
			this.errorProvider.SetIconAlignment(this.reportSaveParamsPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("reportSaveParamsPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.reportSaveParamsPage, ((int)(resources.GetObject("reportSaveParamsPage.IconPadding"))));
			this.reportSaveParamsPage.Name = "reportSaveParamsPage";
			this.reportSaveParamsPage.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Controls.Add(this.createNewReportRadioButton);
			this.groupBox5.Controls.Add(this.askReportRadioButton);
			this.groupBox5.Controls.Add(this.overrideReportRadioButton);
			this.errorProvider.SetError(this.groupBox5, resources.GetString("groupBox5.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox5.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox5, ((int)(resources.GetObject("groupBox5.IconPadding"))));
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// createNewReportRadioButton
			// 
			resources.ApplyResources(this.createNewReportRadioButton, "createNewReportRadioButton");
			this.errorProvider.SetError(this.createNewReportRadioButton, resources.GetString("createNewReportRadioButton.Error"));
			this.errorProvider.SetIconAlignment(this.createNewReportRadioButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("createNewReportRadioButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.createNewReportRadioButton, ((int)(resources.GetObject("createNewReportRadioButton.IconPadding"))));
			this.createNewReportRadioButton.Name = "createNewReportRadioButton";
			this.createNewReportRadioButton.TabStop = true;
			this.createNewReportRadioButton.UseVisualStyleBackColor = true;
			// 
			// askReportRadioButton
			// 
			resources.ApplyResources(this.askReportRadioButton, "askReportRadioButton");
			this.errorProvider.SetError(this.askReportRadioButton, resources.GetString("askReportRadioButton.Error"));
			this.errorProvider.SetIconAlignment(this.askReportRadioButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("askReportRadioButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.askReportRadioButton, ((int)(resources.GetObject("askReportRadioButton.IconPadding"))));
			this.askReportRadioButton.Name = "askReportRadioButton";
			this.askReportRadioButton.TabStop = true;
			this.askReportRadioButton.UseVisualStyleBackColor = true;
			// 
			// overrideReportRadioButton
			// 
			resources.ApplyResources(this.overrideReportRadioButton, "overrideReportRadioButton");
			this.errorProvider.SetError(this.overrideReportRadioButton, resources.GetString("overrideReportRadioButton.Error"));
			this.errorProvider.SetIconAlignment(this.overrideReportRadioButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("overrideReportRadioButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.overrideReportRadioButton, ((int)(resources.GetObject("overrideReportRadioButton.IconPadding"))));
			this.overrideReportRadioButton.Name = "overrideReportRadioButton";
			this.overrideReportRadioButton.TabStop = true;
			this.overrideReportRadioButton.UseVisualStyleBackColor = true;
			// 
			// openReportCheckBox
			// 
			resources.ApplyResources(this.openReportCheckBox, "openReportCheckBox");
			this.errorProvider.SetError(this.openReportCheckBox, resources.GetString("openReportCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.openReportCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("openReportCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.openReportCheckBox, ((int)(resources.GetObject("openReportCheckBox.IconPadding"))));
			this.openReportCheckBox.Name = "openReportCheckBox";
			this.openReportCheckBox.UseVisualStyleBackColor = true;
			// 
			// SelectCatalogButton
			// 
			resources.ApplyResources(this.SelectCatalogButton, "SelectCatalogButton");
			this.errorProvider.SetError(this.SelectCatalogButton, resources.GetString("SelectCatalogButton.Error"));
			this.errorProvider.SetIconAlignment(this.SelectCatalogButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SelectCatalogButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SelectCatalogButton, ((int)(resources.GetObject("SelectCatalogButton.IconPadding"))));
			this.SelectCatalogButton.Name = "SelectCatalogButton";
			this.SelectCatalogButton.UseVisualStyleBackColor = true;
			this.SelectCatalogButton.Click += new System.EventHandler(this.SelectCatalogButton_Click);
			// 
			// ReportCatalogTextBox
			// 
			resources.ApplyResources(this.ReportCatalogTextBox, "ReportCatalogTextBox");
			this.errorProvider.SetError(this.ReportCatalogTextBox, resources.GetString("ReportCatalogTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.ReportCatalogTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ReportCatalogTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ReportCatalogTextBox, ((int)(resources.GetObject("ReportCatalogTextBox.IconPadding"))));
			this.ReportCatalogTextBox.Name = "ReportCatalogTextBox";
			// 
			// ReportSaveCatalogLabel
			// 
			resources.ApplyResources(this.ReportSaveCatalogLabel, "ReportSaveCatalogLabel");
			this.errorProvider.SetError(this.ReportSaveCatalogLabel, resources.GetString("ReportSaveCatalogLabel.Error"));
			this.errorProvider.SetIconAlignment(this.ReportSaveCatalogLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ReportSaveCatalogLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ReportSaveCatalogLabel, ((int)(resources.GetObject("ReportSaveCatalogLabel.IconPadding"))));
			this.ReportSaveCatalogLabel.Name = "ReportSaveCatalogLabel";
			// 
			// spotTypesPage
			// 
			resources.ApplyResources(this.spotTypesPage, "spotTypesPage");
			this.spotTypesPage.Controls.Add(this.SpotTypesDataGridView);
			this.spotTypesPage.Controls.Add(this.toolStrip1);
			this.errorProvider.SetError(this.spotTypesPage, resources.GetString("spotTypesPage.Error"));
			this.errorProvider.SetIconAlignment(this.spotTypesPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("spotTypesPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.spotTypesPage, ((int)(resources.GetObject("spotTypesPage.IconPadding"))));
			this.spotTypesPage.Name = "spotTypesPage";
			this.spotTypesPage.UseVisualStyleBackColor = true;
			// 
			// SpotTypesDataGridView
			// 
			resources.ApplyResources(this.SpotTypesDataGridView, "SpotTypesDataGridView");
			this.SpotTypesDataGridView.AllowUserToAddRows = false;
			this.SpotTypesDataGridView.AllowUserToDeleteRows = false;
			this.SpotTypesDataGridView.AllowUserToResizeColumns = false;
			this.SpotTypesDataGridView.AllowUserToResizeRows = false;
			this.SpotTypesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.SpotTypesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.SpotTypesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.SpotTypeName,
            this.SpotTypeTemplate});
			this.errorProvider.SetError(this.SpotTypesDataGridView, resources.GetString("SpotTypesDataGridView.Error"));
			this.errorProvider.SetIconAlignment(this.SpotTypesDataGridView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SpotTypesDataGridView.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SpotTypesDataGridView, ((int)(resources.GetObject("SpotTypesDataGridView.IconPadding"))));
			this.SpotTypesDataGridView.MultiSelect = false;
			this.SpotTypesDataGridView.Name = "SpotTypesDataGridView";
			this.SpotTypesDataGridView.ReadOnly = true;
			this.SpotTypesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.SpotTypesDataGridView.SelectionChanged += new System.EventHandler(this.OnSpotTypeSelectionChanged);
			// 
			// Id
			// 
			this.Id.DataPropertyName = "Id";
			resources.ApplyResources(this.Id, "Id");
			this.Id.Name = "Id";
			this.Id.ReadOnly = true;
			// 
			// SpotTypeName
			// 
			this.SpotTypeName.DataPropertyName = "Name";
			resources.ApplyResources(this.SpotTypeName, "SpotTypeName");
			this.SpotTypeName.Name = "SpotTypeName";
			this.SpotTypeName.ReadOnly = true;
			// 
			// SpotTypeTemplate
			// 
			this.SpotTypeTemplate.DataPropertyName = "TemplateName";
			resources.ApplyResources(this.SpotTypeTemplate, "SpotTypeTemplate");
			this.SpotTypeTemplate.Name = "SpotTypeTemplate";
			this.SpotTypeTemplate.ReadOnly = true;
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.errorProvider.SetError(this.toolStrip1, resources.GetString("toolStrip1.Error"));
			this.errorProvider.SetIconAlignment(this.toolStrip1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("toolStrip1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.toolStrip1, ((int)(resources.GetObject("toolStrip1.IconPadding"))));
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSpotTypeButton,
            this.editSpotTypeButton,
            this.removeSpotTypeButton});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// addSpotTypeButton
			// 
			resources.ApplyResources(this.addSpotTypeButton, "addSpotTypeButton");
			this.addSpotTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addSpotTypeButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
			this.addSpotTypeButton.Name = "addSpotTypeButton";
			this.addSpotTypeButton.Click += new System.EventHandler(this.addSpotTypeButton_Click);
			// 
			// editSpotTypeButton
			// 
			resources.ApplyResources(this.editSpotTypeButton, "editSpotTypeButton");
			this.editSpotTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editSpotTypeButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
			this.editSpotTypeButton.Name = "editSpotTypeButton";
			this.editSpotTypeButton.Click += new System.EventHandler(this.editSpotTypeButton_Click);
			// 
			// removeSpotTypeButton
			// 
			resources.ApplyResources(this.removeSpotTypeButton, "removeSpotTypeButton");
			this.removeSpotTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeSpotTypeButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
			this.removeSpotTypeButton.Name = "removeSpotTypeButton";
			this.removeSpotTypeButton.Click += new System.EventHandler(this.removeSpotTypeButton_Click);
			// 
			// accountingTabPage
			// 
			resources.ApplyResources(this.accountingTabPage, "accountingTabPage");
			this.accountingTabPage.Controls.Add(this.groupBox2);
			this.accountingTabPage.Controls.Add(this.groupBox7);
			this.errorProvider.SetError(this.accountingTabPage, resources.GetString("accountingTabPage.Error"));
			this.errorProvider.SetIconAlignment(this.accountingTabPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("accountingTabPage.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.accountingTabPage, ((int)(resources.GetObject("accountingTabPage.IconPadding"))));
			this.accountingTabPage.Name = "accountingTabPage";
			this.accountingTabPage.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.roundTypePrecissionComboBox);
			this.groupBox2.Controls.Add(this.label24);
			this.groupBox2.Controls.Add(this.roundPrecissionComboBox);
			this.groupBox2.Controls.Add(this.label23);
			this.errorProvider.SetError(this.groupBox2, resources.GetString("groupBox2.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox2, ((int)(resources.GetObject("groupBox2.IconPadding"))));
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// roundTypePrecissionComboBox
			// 
			resources.ApplyResources(this.roundTypePrecissionComboBox, "roundTypePrecissionComboBox");
			this.roundTypePrecissionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.roundTypePrecissionComboBox, resources.GetString("roundTypePrecissionComboBox.Error"));
			this.roundTypePrecissionComboBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.roundTypePrecissionComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("roundTypePrecissionComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.roundTypePrecissionComboBox, ((int)(resources.GetObject("roundTypePrecissionComboBox.IconPadding"))));
			this.roundTypePrecissionComboBox.Items.AddRange(new object[] {
            resources.GetString("roundTypePrecissionComboBox.Items"),
            resources.GetString("roundTypePrecissionComboBox.Items1")});
			this.roundTypePrecissionComboBox.Name = "roundTypePrecissionComboBox";
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.errorProvider.SetError(this.label24, resources.GetString("label24.Error"));
			this.errorProvider.SetIconAlignment(this.label24, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label24.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label24, ((int)(resources.GetObject("label24.IconPadding"))));
			this.label24.Name = "label24";
			// 
			// roundPrecissionComboBox
			// 
			resources.ApplyResources(this.roundPrecissionComboBox, "roundPrecissionComboBox");
			this.roundPrecissionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.roundPrecissionComboBox, resources.GetString("roundPrecissionComboBox.Error"));
			this.roundPrecissionComboBox.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.roundPrecissionComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("roundPrecissionComboBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.roundPrecissionComboBox, ((int)(resources.GetObject("roundPrecissionComboBox.IconPadding"))));
			this.roundPrecissionComboBox.Items.AddRange(new object[] {
            resources.GetString("roundPrecissionComboBox.Items"),
            resources.GetString("roundPrecissionComboBox.Items1"),
            resources.GetString("roundPrecissionComboBox.Items2")});
			this.roundPrecissionComboBox.Name = "roundPrecissionComboBox";
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.errorProvider.SetError(this.label23, resources.GetString("label23.Error"));
			this.errorProvider.SetIconAlignment(this.label23, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label23.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label23, ((int)(resources.GetObject("label23.IconPadding"))));
			this.label23.Name = "label23";
			// 
			// groupBox7
			// 
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Controls.Add(this.vatValueTextBox);
			this.groupBox7.Controls.Add(this.label3);
			this.groupBox7.Controls.Add(this.vatEnableCheckBox);
			this.errorProvider.SetError(this.groupBox7, resources.GetString("groupBox7.Error"));
			this.errorProvider.SetIconAlignment(this.groupBox7, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox7.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.groupBox7, ((int)(resources.GetObject("groupBox7.IconPadding"))));
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// vatValueTextBox
			// 
			resources.ApplyResources(this.vatValueTextBox, "vatValueTextBox");
			this.errorProvider.SetError(this.vatValueTextBox, resources.GetString("vatValueTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.vatValueTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("vatValueTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.vatValueTextBox, ((int)(resources.GetObject("vatValueTextBox.IconPadding"))));
			this.vatValueTextBox.Name = "vatValueTextBox";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.errorProvider.SetError(this.label3, resources.GetString("label3.Error"));
			this.errorProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
			this.label3.Name = "label3";
			// 
			// vatEnableCheckBox
			// 
			resources.ApplyResources(this.vatEnableCheckBox, "vatEnableCheckBox");
			this.errorProvider.SetError(this.vatEnableCheckBox, resources.GetString("vatEnableCheckBox.Error"));
			this.errorProvider.SetIconAlignment(this.vatEnableCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("vatEnableCheckBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.vatEnableCheckBox, ((int)(resources.GetObject("vatEnableCheckBox.IconPadding"))));
			this.vatEnableCheckBox.Name = "vatEnableCheckBox";
			this.vatEnableCheckBox.UseVisualStyleBackColor = true;
			this.vatEnableCheckBox.CheckedChanged += new System.EventHandler(this.OnVatEnabled);
			// 
			// nonrepeatableIntervalCheckableGroupBox
			// 
			resources.ApplyResources(this.nonrepeatableIntervalCheckableGroupBox, "nonrepeatableIntervalCheckableGroupBox");
			this.nonrepeatableIntervalCheckableGroupBox.Controls.Add(this.nonrepeatableIntervalLabel);
			this.nonrepeatableIntervalCheckableGroupBox.Controls.Add(this.nonrepeatableIntervalTextBox);
			this.errorProvider.SetError(this.nonrepeatableIntervalCheckableGroupBox, resources.GetString("nonrepeatableIntervalCheckableGroupBox.Error"));
			this.errorProvider.SetIconAlignment(this.nonrepeatableIntervalCheckableGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nonrepeatableIntervalCheckableGroupBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.nonrepeatableIntervalCheckableGroupBox, ((int)(resources.GetObject("nonrepeatableIntervalCheckableGroupBox.IconPadding"))));
			this.nonrepeatableIntervalCheckableGroupBox.Name = "nonrepeatableIntervalCheckableGroupBox";
			this.nonrepeatableIntervalCheckableGroupBox.TabStop = false;
			// 
			// nonrepeatableIntervalLabel
			// 
			resources.ApplyResources(this.nonrepeatableIntervalLabel, "nonrepeatableIntervalLabel");
			this.errorProvider.SetError(this.nonrepeatableIntervalLabel, resources.GetString("nonrepeatableIntervalLabel.Error"));
			this.errorProvider.SetIconAlignment(this.nonrepeatableIntervalLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nonrepeatableIntervalLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.nonrepeatableIntervalLabel, ((int)(resources.GetObject("nonrepeatableIntervalLabel.IconPadding"))));
			this.nonrepeatableIntervalLabel.Name = "nonrepeatableIntervalLabel";
			// 
			// nonrepeatableIntervalTextBox
			// 
			resources.ApplyResources(this.nonrepeatableIntervalTextBox, "nonrepeatableIntervalTextBox");
			this.errorProvider.SetError(this.nonrepeatableIntervalTextBox, resources.GetString("nonrepeatableIntervalTextBox.Error"));
			this.errorProvider.SetIconAlignment(this.nonrepeatableIntervalTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nonrepeatableIntervalTextBox.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.nonrepeatableIntervalTextBox, ((int)(resources.GetObject("nonrepeatableIntervalTextBox.IconPadding"))));
			this.nonrepeatableIntervalTextBox.Name = "nonrepeatableIntervalTextBox";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.errorProvider.SetError(this.cancelButton, resources.GetString("cancelButton.Error"));
			this.errorProvider.SetIconAlignment(this.cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.cancelButton, ((int)(resources.GetObject("cancelButton.IconPadding"))));
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.errorProvider.SetError(this.okButton, resources.GetString("okButton.Error"));
			this.errorProvider.SetIconAlignment(this.okButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okButton.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.okButton, ((int)(resources.GetObject("okButton.IconPadding"))));
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// dataGridViewEx2
			// 
			resources.ApplyResources(this.dataGridViewEx2, "dataGridViewEx2");
			this.dataGridViewEx2.AllowUserToAddRows = false;
			this.dataGridViewEx2.AllowUserToDeleteRows = false;
			this.dataGridViewEx2.AutoGenerateColumns = false;
			this.dataGridViewEx2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewEx2.DefaultSortedColumn = "";
			this.dataGridViewEx2.DefaultSortedOrder = System.Windows.Forms.SortOrder.None;
			this.errorProvider.SetError(this.dataGridViewEx2, resources.GetString("dataGridViewEx2.Error"));
			this.errorProvider.SetIconAlignment(this.dataGridViewEx2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dataGridViewEx2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.dataGridViewEx2, ((int)(resources.GetObject("dataGridViewEx2.IconPadding"))));
			this.dataGridViewEx2.Name = "dataGridViewEx2";
			// 
			// PresetEditContextMenu
			// 
			resources.ApplyResources(this.PresetEditContextMenu, "PresetEditContextMenu");
			this.errorProvider.SetError(this.PresetEditContextMenu, resources.GetString("PresetEditContextMenu.Error"));
			this.errorProvider.SetIconAlignment(this.PresetEditContextMenu, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("PresetEditContextMenu.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.PresetEditContextMenu, ((int)(resources.GetObject("PresetEditContextMenu.IconPadding"))));
			this.PresetEditContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddRegionMenuItem,
            this.RemoveRegionMenuItem});
			this.PresetEditContextMenu.Name = "contextMenuStrip1";
			// 
			// AddRegionMenuItem
			// 
			resources.ApplyResources(this.AddRegionMenuItem, "AddRegionMenuItem");
			this.AddRegionMenuItem.Name = "AddRegionMenuItem";
			this.AddRegionMenuItem.Click += new System.EventHandler(this.AddRegionMenuItem_Click);
			// 
			// RemoveRegionMenuItem
			// 
			resources.ApplyResources(this.RemoveRegionMenuItem, "RemoveRegionMenuItem");
			this.RemoveRegionMenuItem.Name = "RemoveRegionMenuItem";
			this.RemoveRegionMenuItem.Click += new System.EventHandler(this.RemoveRegionMenuItem_Click);
			// 
			// optionsListView
			// 
			resources.ApplyResources(this.optionsListView, "optionsListView");
			this.optionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.optionsNameColumn});
			this.errorProvider.SetError(this.optionsListView, resources.GetString("optionsListView.Error"));
			this.optionsListView.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.optionsListView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("optionsListView.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.optionsListView, ((int)(resources.GetObject("optionsListView.IconPadding"))));
			this.optionsListView.Name = "optionsListView";
			this.optionsListView.UseCompatibleStateImageBehavior = false;
			this.optionsListView.View = System.Windows.Forms.View.Details;
			this.optionsListView.SelectedIndexChanged += new System.EventHandler(this.OnOptionsChanged);
			// 
			// optionsNameColumn
			// 
			resources.ApplyResources(this.optionsNameColumn, "optionsNameColumn");
			// 
			// MpNameTemplateContextMenuStrip
			// 
			resources.ApplyResources(this.MpNameTemplateContextMenuStrip, "MpNameTemplateContextMenuStrip");
			this.MpNameTemplateContextMenuStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.errorProvider.SetError(this.MpNameTemplateContextMenuStrip, resources.GetString("MpNameTemplateContextMenuStrip.Error"));
			this.errorProvider.SetIconAlignment(this.MpNameTemplateContextMenuStrip, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("MpNameTemplateContextMenuStrip.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.MpNameTemplateContextMenuStrip, ((int)(resources.GetObject("MpNameTemplateContextMenuStrip.IconPadding"))));
			this.MpNameTemplateContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userTextToolStripMenuItem,
            this.counterRootToolStripMenuItem,
            this.covenanteeNameToolStripMenuItem,
            this.trariffScaleToolStripMenuItem,
            this.networkToolStripMenuItem,
            this.dayToolStripMenuItem,
            this.monthRootToolStripMenuItem,
            this.yearRootToolStripMenuItem});
			this.MpNameTemplateContextMenuStrip.Name = "MpNameTemplateContextMenuStrip";
			// 
			// userTextToolStripMenuItem
			// 
			resources.ApplyResources(this.userTextToolStripMenuItem, "userTextToolStripMenuItem");
			this.userTextToolStripMenuItem.Name = "userTextToolStripMenuItem";
			this.userTextToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// counterRootToolStripMenuItem
			// 
			resources.ApplyResources(this.counterRootToolStripMenuItem, "counterRootToolStripMenuItem");
			this.counterRootToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.counterToolStripMenuItem,
            this.counter2DigitalToolStripMenuItem,
            this.counter3DigitalToolStripMenuItem,
            this.counter4DigitalToolStripMenuItem});
			this.counterRootToolStripMenuItem.Name = "counterRootToolStripMenuItem";
			// 
			// counterToolStripMenuItem
			// 
			resources.ApplyResources(this.counterToolStripMenuItem, "counterToolStripMenuItem");
			this.counterToolStripMenuItem.Name = "counterToolStripMenuItem";
			this.counterToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// counter2DigitalToolStripMenuItem
			// 
			resources.ApplyResources(this.counter2DigitalToolStripMenuItem, "counter2DigitalToolStripMenuItem");
			this.counter2DigitalToolStripMenuItem.Name = "counter2DigitalToolStripMenuItem";
			this.counter2DigitalToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// counter3DigitalToolStripMenuItem
			// 
			resources.ApplyResources(this.counter3DigitalToolStripMenuItem, "counter3DigitalToolStripMenuItem");
			this.counter3DigitalToolStripMenuItem.Name = "counter3DigitalToolStripMenuItem";
			this.counter3DigitalToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// counter4DigitalToolStripMenuItem
			// 
			resources.ApplyResources(this.counter4DigitalToolStripMenuItem, "counter4DigitalToolStripMenuItem");
			this.counter4DigitalToolStripMenuItem.Name = "counter4DigitalToolStripMenuItem";
			this.counter4DigitalToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// covenanteeNameToolStripMenuItem
			// 
			resources.ApplyResources(this.covenanteeNameToolStripMenuItem, "covenanteeNameToolStripMenuItem");
			this.covenanteeNameToolStripMenuItem.Name = "covenanteeNameToolStripMenuItem";
			this.covenanteeNameToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// trariffScaleToolStripMenuItem
			// 
			resources.ApplyResources(this.trariffScaleToolStripMenuItem, "trariffScaleToolStripMenuItem");
			this.trariffScaleToolStripMenuItem.Name = "trariffScaleToolStripMenuItem";
			this.trariffScaleToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// networkToolStripMenuItem
			// 
			resources.ApplyResources(this.networkToolStripMenuItem, "networkToolStripMenuItem");
			this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
			this.networkToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// dayToolStripMenuItem
			// 
			resources.ApplyResources(this.dayToolStripMenuItem, "dayToolStripMenuItem");
			this.dayToolStripMenuItem.Name = "dayToolStripMenuItem";
			this.dayToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// monthRootToolStripMenuItem
			// 
			resources.ApplyResources(this.monthRootToolStripMenuItem, "monthRootToolStripMenuItem");
			this.monthRootToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.monthDigitalToolStripMenuItem,
            this.monthNameToolStripMenuItem});
			this.monthRootToolStripMenuItem.Name = "monthRootToolStripMenuItem";
			// 
			// monthDigitalToolStripMenuItem
			// 
			resources.ApplyResources(this.monthDigitalToolStripMenuItem, "monthDigitalToolStripMenuItem");
			this.monthDigitalToolStripMenuItem.Name = "monthDigitalToolStripMenuItem";
			this.monthDigitalToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// monthNameToolStripMenuItem
			// 
			resources.ApplyResources(this.monthNameToolStripMenuItem, "monthNameToolStripMenuItem");
			this.monthNameToolStripMenuItem.Name = "monthNameToolStripMenuItem";
			this.monthNameToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// yearRootToolStripMenuItem
			// 
			resources.ApplyResources(this.yearRootToolStripMenuItem, "yearRootToolStripMenuItem");
			this.yearRootToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.year2ToolStripMenuItem,
            this.year4ToolStripMenuItem});
			this.yearRootToolStripMenuItem.Name = "yearRootToolStripMenuItem";
			// 
			// year2ToolStripMenuItem
			// 
			resources.ApplyResources(this.year2ToolStripMenuItem, "year2ToolStripMenuItem");
			this.year2ToolStripMenuItem.Name = "year2ToolStripMenuItem";
			this.year2ToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// year4ToolStripMenuItem
			// 
			resources.ApplyResources(this.year4ToolStripMenuItem, "year4ToolStripMenuItem");
			this.year4ToolStripMenuItem.Name = "year4ToolStripMenuItem";
			this.year4ToolStripMenuItem.Click += new System.EventHandler(this.TemplateNameMenuItem_Click);
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.FullOpen = true;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.DataPropertyName = "Application";
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.DataPropertyName = "Id";
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.DataPropertyName = "XmlTemplate";
			resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.DataPropertyName = "XsltTemplate";
			resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			// 
			// doubleClickTimer
			// 
			this.doubleClickTimer.Tick += new System.EventHandler(this.doubleClickTimer_Tick);
			// 
			// dataGridViewTextBoxColumnEx1
			// 
			this.dataGridViewTextBoxColumnEx1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumnEx1.DataPropertyName = "Name";
			resources.ApplyResources(this.dataGridViewTextBoxColumnEx1, "dataGridViewTextBoxColumnEx1");
			this.dataGridViewTextBoxColumnEx1.Name = "dataGridViewTextBoxColumnEx1";
			this.dataGridViewTextBoxColumnEx1.ReadOnly = true;
			this.dataGridViewTextBoxColumnEx1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// dataGridViewCheckBoxColumn1
			// 
			this.dataGridViewCheckBoxColumn1.DataPropertyName = "CheckConflicts";
			resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
			this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// FolderBrowser
			// 
			resources.ApplyResources(this.FolderBrowser, "FolderBrowser");
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.optionsListView);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.optionsTabControl);
			this.Controls.Add(this.nonrepeatableIntervalCheckableGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OptionsForm_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.reportTemplatesGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.externalReportProcessorGroupBox.ResumeLayout(false);
			this.externalReportProcessorGroupBox.PerformLayout();
			this.xsltTemplateGroupBox.ResumeLayout(false);
			this.xsltTemplateGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PaymentTypesDataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PaymentTypesBindingSource)).EndInit();
			this.optionsTabControl.ResumeLayout(false);
			this.generalOptionsTabPage.ResumeLayout(false);
			this.generalOptionsTabPage.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ViewTabPage.ResumeLayout(false);
			this.ViewTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.FillingProgressScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HorizontalGridScale)).EndInit();
			this.namingTabPage.ResumeLayout(false);
			this.MpNameTemplateGroupBox.ResumeLayout(false);
			this.MpNameTemplateGroupBox.PerformLayout();
			this.templatesTabPage.ResumeLayout(false);
			this.colorsPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.fontGroupBox.ResumeLayout(false);
			this.fontGroupBox.PerformLayout();
			this.mousePage.ResumeLayout(false);
			this.mousePage.PerformLayout();
			this.conflictPage.ResumeLayout(false);
			this.conflictPage.PerformLayout();
			this.notEmptyBlockOverflowCheckableGroupBox.ResumeLayout(false);
			this.notEmptyBlockOverflowCheckableGroupBox.PerformLayout();
			this.lengthControlOverflowCheckableGroupBox.ResumeLayout(false);
			this.lengthControlOverflowCheckableGroupBox.PerformLayout();
			this.attrConflictsPage.ResumeLayout(false);
			this.attrConflictsPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.attrSource)).EndInit();
			this.possibleConflicts.ResumeLayout(false);
			this.possibleConflicts.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridPossibleConflicts)).EndInit();
			this.logSettingsPage.ResumeLayout(false);
			this.logSettingsPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ActionsDataGrid)).EndInit();
			this.cashbookBox.ResumeLayout(false);
			this.cashbookBox.PerformLayout();
			this.keyboardPage.ResumeLayout(false);
			this.keyboardPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShortcutsDataGrid)).EndInit();
			this.presetEditorPage.ResumeLayout(false);
			this.presetEditorPage.PerformLayout();
			this.paymentWayTabPage.ResumeLayout(false);
			this.paymentWayTabPage.PerformLayout();
			this.staticBlockOffsetPage.ResumeLayout(false);
			this.staticBlockOffsetPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.SheduleServiceDataGrid)).EndInit();
			this.reportSaveParamsPage.ResumeLayout(false);
			this.reportSaveParamsPage.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.spotTypesPage.ResumeLayout(false);
			this.spotTypesPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.SpotTypesDataGridView)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.accountingTabPage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.nonrepeatableIntervalCheckableGroupBox.ResumeLayout(false);
			this.nonrepeatableIntervalCheckableGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewEx2)).EndInit();
			this.PresetEditContextMenu.ResumeLayout(false);
			this.MpNameTemplateContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
