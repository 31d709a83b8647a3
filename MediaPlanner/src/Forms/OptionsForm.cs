/*
 * Builds the media planner's options dialog as a Windows Forms form whose controls are held in the
 * fields below. The constructor first builds the controls and menu items. It then stores the
 * owning MediaPlannerControl and a reference to its Settings, prepares an empty map from integer
 * settings to group box and text box pairs, and records whether local or common options are being
 * edited. That choice sets the window title from resources. Last, it stores a MediaType value in
 * the Tag of each of the five media-type radio buttons, so a button's media type can be read back
 * from the control itself.
 */
namespace MediaPlanner.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;
	using System.Xml.Serialization;
	using Solrovan;
	using MediaPlanner.ObjectModel;
	using SourceGrid.Cells;
	using SourceGrid.Cells.Editors;
	using SourceGrid.Cells.Views;
	using storm.controls;
	using Wintellect.PowerCollections;
	public partial class OptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Lists of PhonogramAttributeInfo for each media type. The field initializer runs before
		/// the constructor body, so the dictionary exists and is empty, not null, even while
		/// InitializeComponent runs. Its key type is the same MediaType that the constructor stores
		/// in the radio buttons' Tag values. Indexing with a key that has no entry throws
		/// KeyNotFoundException unless TryGetValue or ContainsKey is used first.
		/// </summary>
		private Dictionary<MediaType, List<PhonogramAttributeInfo>> attributesInfo =
			new Dictionary<MediaType, List<PhonogramAttributeInfo>>();

		/// <summary>
		/// The owning control. Being readonly, it can be set only during construction. It is set
		/// after InitializeComponent and InitializeMenuItems, so both of those calls still see it
		/// as null.
		/// </summary>
		private readonly MediaPlannerControl component;
		/// <summary>
		/// A BindingList raises ListChanged when items are added, removed or reset, which lets
		/// controls bound to it refresh. The constructor does not assign it, so it stays null until
		/// set elsewhere in the class.
		/// </summary>
		private BindingList<MediaPlanner.ObjectModel.ReportTemplate> reportTemplates;
		/// <summary>
		/// The report template currently being worked on. The constructor does not set it, so it
		/// starts null.
		/// </summary>
		private MediaPlanner.ObjectModel.ReportTemplate curReportTemplate;
		/// <summary>
		/// settings receives whatever component.Settings returns at construction, and a later
		/// change of that property on the component is not seen through this field. tempSettings is
		/// not assigned in the constructor and starts null.
		/// </summary>
		private MediaPlannerComponentSettings settings, tempSettings;

		/// <summary>
		/// Keyed by Setting&lt;int&gt;, with each value pairing a CheckableGroupBox with a TextBox.
		/// This is the same shape as the nonrepeatable interval, length control overflow and
		/// not-empty block overflow groups declared below. The constructor creates it empty. A
		/// Dictionary rejects a second Add with an equal key by throwing ArgumentException, so each
		/// setting maps to at most one pair.
		/// </summary>
		private Dictionary<Setting<int>,
			Pair<CheckableGroupBox, System.Windows.Forms.TextBox>> settingsBindings;

		/// <summary>
		/// The current display item, current mouse action item and saved click all start null
		/// because the constructor sets none of them. Code that reads them must handle null.
		/// </summary>
		private DisplayItem currentDisplayItem;
		private MouseActionItem currentMouseActionItem;
		/// <summary>
		/// Set once from the constructor argument. It decides which resource string becomes the
		/// window title.
		/// </summary>
		private OptionType CurrentOption;
		private MouseActionItemDetail savedClick;

		/// <summary>
		/// In the usual Windows Forms designer pattern, this container holds the form's non-visual
		/// components so they are disposed together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl optionsTabControl;
		private System.Windows.Forms.TabPage generalOptionsTabPage;
		private System.Windows.Forms.TabPage templatesTabPage;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.CheckBox simplifiedStateControlСheckBox;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TextBox currencyNameTextBox;
		private System.Windows.Forms.Label currencyNameLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.TabPage colorsPage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.ListBox elementsListBox;
		private System.Windows.Forms.Button useDefaultsButton;
		private System.Windows.Forms.Label elementsLabel;
		private System.Windows.Forms.Label backColorLabel;
		private storm.controls.ColorComboBox backColorComboBox;
		private System.Windows.Forms.Label foreColorLabel;
		private storm.controls.ColorComboBox foreColorComboBox;
		private System.Windows.Forms.Button customForeColorButton;
		private System.Windows.Forms.Button customBackColorButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox defaultPhonogramDuration;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private System.Windows.Forms.TabPage ViewTabPage;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox defaultDirectInclusionDurationTextBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox defaultDurationInnerPhonogramTextBox;
		private System.Windows.Forms.GroupBox fontGroupBox;
		private System.Windows.Forms.CheckBox boldCheckBox;
		private System.Windows.Forms.CheckBox italicCheckBox;
		private System.Windows.Forms.CheckBox underlineCheckBox;
		private System.Windows.Forms.TabPage mousePage;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ListBox mouseActionsListBox;
		private System.Windows.Forms.Label clickSensorLabel;
		private System.Windows.Forms.ListBox mouseClicksListBox;
		private System.Windows.Forms.Button removeMouseClickButton;
		private System.Windows.Forms.Timer doubleClickTimer;
		private System.Windows.Forms.TabPage conflictPage;
		/// <summary>
		/// A BindingSource sits between a data source and the controls bound to it and tracks a
		/// current position. PaymentTypesBindingSource plays the same part for its grid.
		/// </summary>
		private System.Windows.Forms.BindingSource attrSource;
		private System.Windows.Forms.TabPage possibleConflicts;
		private System.Windows.Forms.Label label8;
		private storm.controls.DataGridViewTextBoxColumnEx dataGridViewTextBoxColumnEx1;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
		private storm.controls.DataGridViewEx dataGridViewEx2;
		private System.Windows.Forms.DataGridView dataGridPossibleConflicts;
		private storm.controls.DataGridViewTextBoxColumnEx ConflictType;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Impossible;
		private System.Windows.Forms.DataGridViewTextBoxColumn Conflict;
		private System.Windows.Forms.CheckBox useStaticSpotsInBlock;
		private System.Windows.Forms.TabPage logSettingsPage;
		private System.Windows.Forms.CheckBox EnableLogWriter;
		private System.Windows.Forms.GroupBox cashbookBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox CacheBookPath;
		private System.Windows.Forms.Button SetLogPathBtn;
		private System.Windows.Forms.FolderBrowserDialog FolderBrowser;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.DataGridView ActionsDataGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn Action;
		private storm.controls.DataGridViewTextBoxColumnEx ActionName;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Checked;
		private System.Windows.Forms.TabPage keyboardPage;
		private System.Windows.Forms.Label shortCutsLabel;
		private System.Windows.Forms.DataGridView ShortcutsDataGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn ShortCutAction;
		private System.Windows.Forms.DataGridViewTextBoxColumn ShortCutType;
		private System.Windows.Forms.DataGridViewTextBoxColumn ShortCutObjectId;
		private System.Windows.Forms.DataGridViewTextBoxColumn Shortcut;
		private System.Windows.Forms.DataGridViewTextBoxColumn ShortCutCode;
		private System.Windows.Forms.ComboBox SpotsViewStyleList;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TabPage presetEditorPage;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TreeView RegionsTreeView;
		private System.Windows.Forms.ContextMenuStrip PresetEditContextMenu;
		private System.Windows.Forms.ToolStripMenuItem AddRegionMenuItem;
		private System.Windows.Forms.ToolStripMenuItem RemoveRegionMenuItem;
		private System.Windows.Forms.Label SchedulesLabel;
		private System.Windows.Forms.CheckedListBox AvailableSchedules;
		private System.Windows.Forms.Button InsertScheduleBtn;
		private System.Windows.Forms.Button RemoveScheduleBtn;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox NetworksList;
		private System.Windows.Forms.TabPage paymentWayTabPage;
		private System.Windows.Forms.TextBox SpotsType;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Button RemoveSpotType;
		private System.Windows.Forms.Button AddSpotType;
		private System.Windows.Forms.Label label15;
		/// <summary>
		/// Each of the three CheckableGroupBox fields comes with a label and a TextBox, which
		/// matches the pair type stored in settingsBindings.
		/// </summary>
		private storm.controls.CheckableGroupBox nonrepeatableIntervalCheckableGroupBox;
		private System.Windows.Forms.Label nonrepeatableIntervalLabel;
		private System.Windows.Forms.TextBox nonrepeatableIntervalTextBox;
		private storm.controls.CheckableGroupBox lengthControlOverflowCheckableGroupBox;
		private System.Windows.Forms.Label lengthControlOverflowLabel;
		private System.Windows.Forms.TextBox lengthControlOverflowTextBox;
		private System.Windows.Forms.CheckBox oneClientConflictCheck;
		private System.Windows.Forms.ComboBox severalSpotsInBlockList;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.CheckBox voiceRepeatCheckBox;
		private System.Windows.Forms.NumericUpDown HorizontalGridScale;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ComboBox emptyPhLabelsList;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TabPage staticBlockOffsetPage;
		private System.Windows.Forms.DataGridView SheduleServiceDataGrid;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.DataGridViewTextBoxColumn NetworkName;
		private System.Windows.Forms.DataGridViewTextBoxColumn StaticOffsetValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn NetworkId;
		private System.Windows.Forms.DataGridView PaymentTypesDataGridView;
		private System.Windows.Forms.BindingSource PaymentTypesBindingSource;
		private System.Windows.Forms.CheckBox disableEqualsMpNameСheckBox;
		private System.Windows.Forms.CheckBox disallowAddSpotToOverflowBlockCheck;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.DataGridView reportTemplatesGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn reportTemplateNameColumn;
		private System.Windows.Forms.DataGridViewComboBoxColumn reportTemplateApplicationColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn IsActive;
		private System.Windows.Forms.DataGridViewTextBoxColumn reportTemplateIdColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ActiveApplication;
		private System.Windows.Forms.DataGridViewTextBoxColumn ReportType;
		private System.Windows.Forms.DataGridViewTextBoxColumn TemplateStatus;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button EditReportButton;
		private System.Windows.Forms.Button RemoveReport;
		private System.Windows.Forms.Button AddNewReport;
		private System.Windows.Forms.Button pasteFileButton;
		private System.Windows.Forms.Button pasteClipboardButton;
		private storm.controls.DataGridViewColoredColumn PaymentTypeColumn;
		private System.Windows.Forms.DataGridViewButtonColumn SetColorButtonColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColorTypeColumn;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox ApprovedForReadingCheckBox;
		private System.Windows.Forms.CheckBox OnAirForReadingCheckBox;
		private System.Windows.Forms.CheckBox ReservedForReadingCheckBox;
		private System.Windows.Forms.CheckBox BlockedForReadingCheckBox;
		private System.Windows.Forms.TabPage reportSaveParamsPage;
		private System.Windows.Forms.Button SelectCatalogButton;
		private System.Windows.Forms.TextBox ReportCatalogTextBox;
		private System.Windows.Forms.Label ReportSaveCatalogLabel;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton createNewReportRadioButton;
		private System.Windows.Forms.RadioButton askReportRadioButton;
		private System.Windows.Forms.RadioButton overrideReportRadioButton;
		private System.Windows.Forms.CheckBox openReportCheckBox;
		private storm.controls.CheckableGroupBox notEmptyBlockOverflowCheckableGroupBox;
		private System.Windows.Forms.Label notEmptyBlocklengthControlOverflowLabel;
		private System.Windows.Forms.TextBox notEmptyBlockOverflowLenghtTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox defaultPeridDelayForBillTextBox;
		private System.Windows.Forms.TabPage spotTypesPage;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton addSpotTypeButton;
		private System.Windows.Forms.ToolStripButton editSpotTypeButton;
		private System.Windows.Forms.ToolStripButton removeSpotTypeButton;
		private System.Windows.Forms.DataGridView SpotTypesDataGridView;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.CheckBox ApprovedForBalanceCheckBox;
		private System.Windows.Forms.CheckBox OnAirForBalanceCheckBox;
		private System.Windows.Forms.CheckBox ReservedForBalanceCheckBox;
		private System.Windows.Forms.CheckBox BlockedForBalanceCheckBox;
		private System.Windows.Forms.CheckBox ClosedForBalanceCheckBox;
		private System.Windows.Forms.CheckBox AgreedForBalanceCheckBox;
		private System.Windows.Forms.CheckBox NoneForBalanceCheckBox;
		private System.Windows.Forms.CheckBox BillAutoNameGenerateCheckBox;
		private System.Windows.Forms.TabPage accountingTabPage;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.TextBox vatValueTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox vatEnableCheckBox;
		private System.Windows.Forms.CheckBox ExtInfoForOccupationTimeCheckBox;
		private System.Windows.Forms.TabPage attrConflictsPage;
		private storm.controls.DataGridViewEx dataGridViewEx1;
		/// <summary>
		/// The five media-type radio buttons. The constructor gives each one a different MediaType
		/// value in its Tag.
		/// </summary>
		private System.Windows.Forms.RadioButton NewsRbtn;
		private System.Windows.Forms.RadioButton IssueRbtn;
		private System.Windows.Forms.RadioButton MusicRbtn;
		private System.Windows.Forms.RadioButton JingleRbtn;
		private System.Windows.Forms.RadioButton AdvertismentRbtn;
		private System.Windows.Forms.CheckBox FillingProgressEnabled;
		private System.Windows.Forms.CheckBox MediaplanPeriodBySpotsCheckBox;
		private System.Windows.Forms.NumericUpDown FillingProgressScale;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DataGridViewTextBoxColumn Id;
		private System.Windows.Forms.DataGridViewTextBoxColumn SpotTypeName;
		private System.Windows.Forms.DataGridViewTextBoxColumn SpotTypeTemplate;
		private System.Windows.Forms.CheckBox disallowChangeStateToReservedWithOverflowBlockCheck;
		private storm.controls.DataGridViewTextBoxColumnEx attrNameColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn DisplayInAdvertisimentGrid;
		private System.Windows.Forms.DataGridViewCheckBoxColumn checkConflictColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn disallowConflictColumn;
		private System.Windows.Forms.ListView optionsListView;
		private System.Windows.Forms.ColumnHeader optionsNameColumn;
		private System.Windows.Forms.ContextMenuStrip MpNameTemplateContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem userTextToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dayToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem monthRootToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem yearRootToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem trariffScaleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem counterRootToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem covenanteeNameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem networkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem counterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem counter2DigitalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem counter3DigitalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem counter4DigitalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem monthDigitalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem monthNameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem year2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem year4ToolStripMenuItem;
		private System.Windows.Forms.TabPage namingTabPage;
		private System.Windows.Forms.GroupBox MpNameTemplateGroupBox;
		private System.Windows.Forms.Button MpNameTemplateButton;
		private System.Windows.Forms.TextBox MpNameTemplateTextBox;
		private System.Windows.Forms.Label MpNameTemplateLabel;
		private System.Windows.Forms.Button ChangeMpTemplateCounterButton;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox MpTemplateCounterTextBox;
		private System.Windows.Forms.ComboBox controlBlockPhBroadcastsList;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox checkSpotsPositionsList;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.ComboBox roundPrecissionComboBox;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox roundTypePrecissionComboBox;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.GroupBox externalReportProcessorGroupBox;
		private System.Windows.Forms.GroupBox xsltTemplateGroupBox;
		private System.Windows.Forms.ComboBox reportProcessorTypeComboBox;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.ComboBox selectedExternalProcessorComboBox;
		private System.Windows.Forms.TextBox xsltTemplateTextBox;
		private System.Windows.Forms.ComboBox controlPhWithoutBroadcastList;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.ComboBox controlBlocWithoutBroadcastList;
		private System.Windows.Forms.Label label27;

		/// <summary>
		/// Like attributesInfo, these three lists are created empty by field initializers, so they
		/// are already non-null when the constructor starts.
		/// </summary>
		private List<MediaPlanner.ObjectModel.RegionItem> PresetsList = new List<RegionItem>();
		private List<Network> Networks = new List<Network>();
		private List<SpotShowType> SpotShowTypesList = new List<SpotShowType>();

		#region Constructor for Optionsform
		/// <summary>
		/// The component argument is dereferenced for its Settings right after the two
		/// initialization calls. Passing null therefore throws NullReferenceException before the
		/// title or the tags are set.
		/// </summary>
		public OptionsForm(MediaPlannerControl component, OptionType optionType)
		{
			// The control fields are declared without initializers, so the Tag assignments at the
			// end of this constructor depend on the radio buttons already existing at that point.
			// Moving these calls below the Tag lines would dereference null fields.
			this.InitializeComponent();
			// This runs after InitializeComponent but before component and settings are assigned,
			// so it cannot rely on either field.
			this.InitializeMenuItems();
			this.component = component;

			// Stores a reference read once from the component's Settings property. Replacing that
			// property on the component later does not update this field.
			this.settings = component.Settings;
			// Starts with no entries, and none are added in the constructor.
			this.settingsBindings =
				new Dictionary<Setting<int>, Pair<CheckableGroupBox, System.Windows.Forms.TextBox>>();
			this.CurrentOption = optionType;
			// For example, new OptionsForm(control, OptionType.Local) gets Str_LocalOptions as its
			// caption. Any other OptionType value falls through to Str_CommonOptions.
			this.Text = CurrentOption == OptionType.Local
				? Properties.Resources.Str_LocalOptions
				: Properties.Resources.Str_CommonOptions;


			// Tag is typed object, so code reading a button's Tag must cast it back to MediaType.
			// Each button gets a different value, so the checked button names one media type. For
			// example, IssueRbtn carries MT_RECORDED_MATERIAL and NewsRbtn carries MT_NEWS.
			AdvertismentRbtn.Tag = MediaType.MT_COMMERCIALS;
			JingleRbtn.Tag = MediaType.MT_JINGLES;
			MusicRbtn.Tag = MediaType.MT_MUSIC;
			IssueRbtn.Tag = MediaType.MT_RECORDED_MATERIAL;
			NewsRbtn.Tag = MediaType.MT_NEWS;
		}
		#endregion
	}
}
