/*
 * Edits the advertising schedule of one network and schedule, starting from a given day. The
 * constructor wires the date-change callbacks and puts the whole date range on the start day. It
 * also creates the conflict checker, the lock editor and the vertical-grid multi-selection.
 * OnFormLoad then reads the stored color-conflict settings, payment types and grid data, and
 * builds the menus, column filters and shortcuts, then writes an opening log entry. Assigning
 * CurrentDate first runs DateTimeChanging, which saves pending changes, shifts the date range,
 * stops the background day checker and rebuilds. Only after that is accepted does DateTimeChanged
 * refresh the date label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using System.Drawing;
using SourceGrid;
using System.Linq;
using Solrovan.Helpers;
using System.Media;
using System.Reflection;
using storm.controls;
using storm.controls.planningGrid;
using MediaPlanner.Utilities;
using System.Text;
using MediaPlanner.ObjectModel.GridCells;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    using System.Threading;
    using Solrovan;

    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        //used for NetHelpers settings in external settings

        private const string SettingsPath = "AdvertisingScheduleForm";

        /// <summary>
        /// Key under SettingsPath for the chosen color combo tag, so the full settings path is
        /// "AdvertisingScheduleForm\colorComboBoxConflicts_SelectedTag"; SaveColorConflicts writes
        /// it and LoadColorConflicts reads it.
        /// </summary>
        private const string selectedTagName = "colorComboBoxConflicts_SelectedTag";

        /// <summary>
        /// Key under SettingsPath for the data-contract-serialized colorConflicts list.
        /// </summary>
        private const string colorConflictsName = "ColorConflicts";

        #region Variables

        /// <summary>
        /// Reference to the advertising grid view.
        /// </summary>
        private AdvertisingGridView advertisingGridView;

        /// <summary>
        /// Reference to the "parent" MediaPlannerControl object.
        /// </summary>
        private readonly MediaPlannerControl CurrentComponent;

        /// <summary>
        /// Network of current mediaplan.
        /// </summary>
        private Network AdvertisingNetwork;

        /// <summary>
        /// Schedule of current mediaplan.
        /// </summary>
        private Schedule AdvertisingSchedule;

        /// <summary>
        /// The beginning first day of the dates range.
        /// </summary>
        private DateTime AdvertisingDateBegin;

        /// <summary>
        /// The current selected date for displaying in the grid window.
        /// </summary>
        private DateTime currentDate;

        /// <summary>
        /// The ending last day of the dates range.
        /// </summary>
        private DateTime AdvertisingDateEnd;

        /// <summary>
        /// Amount of days to display for planning.
        /// </summary>
        private int DaysCount;

        /// <summary>
        /// Flag of changes in mediaplans.
        /// </summary>
        private bool ContainsChanges;

        /// <summary>
        /// User want to see only selected mediaplan or days range?
        /// </summary>
        private bool OnlySelectedMediaplanSpots;

        /// <summary>
        /// Collection of all spots in the schedules (mediaId,spots)
        /// </summary>
        private Dictionary<int, BindingSet<Phonogram>> MediaplanSpots;

        /// <summary>
        /// Status filter of the mediaplans grid.
        /// </summary>
        private ExternalStatusFilter MediaplanGridFilter = new ExternalStatusFilter();

        /// <summary>
        /// Available payment types.
        /// </summary>
        private List<PaymentType> PaymentTypes = new List<PaymentType>();

        // commands for advertising spots for copying and inserting purpose
        private ToolStripMenuItem CopyHGSpots;
        private ToolStripMenuItem PasteWithAppend;
        private ToolStripMenuItem PasteWithRewrite;
        private ToolStripMenuItem CopyVGSpots;
        private ToolStripMenuItem PasteVGSpots;
        private ToolStripMenuItem SpotProperty;


        // showing the mediaplan/changebutton into the planning grid
        private ToolStripMenuItem OpenMediaplanItem;
        private ToolStripMenuItem SelectMediaplanItem;

        private GridSettings gridSettings;
        private AdvertisingGridContentChecker verticalGridChecker;
        /// <summary>
        /// Created by CreateDayCheckerThread and stopped by AbortDayChecker; it stays null until
        /// the first start, which AbortDayChecker checks for.
        /// </summary>
        private Thread DayCheckerThread;
        private System.Windows.Forms.Timer TooltipTimer;
        private MultiLockEditor MultiLockEditorObject;
        /// <summary>
        /// Set by LoadColorConflicts to the stored tag, or -1 when none is stored, and applied to
        /// colorComboBoxConflicts near the end of OnFormLoad.
        /// </summary>
        private int selectedTag;
        private MultiSelection verticalGridMultiSelection;
        private bool RebuildProcessData;
        private ReferenceSet<Phonogram>.ReferenceItem tmpSpotRef;
        private bool justChecking;

        #region Locks

        /// <summary>
        /// Locks held on mediaplans; IsObjectLocked looks entries up by their Id.
        /// </summary>
        private List<LockedMediaplan> readOnlyMediaplansId = new List<LockedMediaplan>();
        /// <summary>
        /// Generated once for each form instance, so two open forms get different values.
        /// </summary>
        private Guid ShortcutId = Guid.NewGuid();

        #endregion

        #region UiEvents

        /// <summary>
        /// The constructor maps UiEvents.UpdateConflicts to UpdateCellsForConflicts in this
        /// dispatcher.
        /// </summary>
        private UpdateUIEvents uiEvents = new UpdateUIEvents();

        #endregion

        /// <summary>
        /// Full list of color conflicts, loaded from and saved to external settings;
        /// SaveColorConflicts serializes this list, not currentColorConflicts.
        /// </summary>
        private List<ColorConflict> colorConflicts = new List<ColorConflict>();
        /// <summary>
        /// The conflicts the combo box and UpdateColorConflicts work on;
        /// UpdateColorComboBoxConflicts builds its items from the distinct attribute value ids in
        /// this list.
        /// </summary>
        private List<ColorConflict> currentColorConflicts = new List<ColorConflict>();

        private Dictionary<MenuItemsAvailableState, List<object>> menuItemsAvailable =
            new Dictionary<MenuItemsAvailableState, List<object>>();

        /// <summary>
        /// Mediaplan grid columns that get the FilterUsed handler in OnFormLoad. Each name must
        /// exist in AdvertisingMediaplansGrid as a DataGridViewTextBoxColumnEx, or the cast or the
        /// subscription there throws.
        /// </summary>
        private string[] MediaplanColumns = new string[] { "mediaplanNameColumn2", "Balance", "User", "mediaPlanStatusColumn" };

        private Dictionary<int, MediaPlan> LoadedMediaplans = new Dictionary<int, MediaPlan>();

        private Point ContextMenuPosition = Point.Empty;

        private SplitContainer MainContainer;
        private SplitContainer LeftSplitContainer;
        private SplitContainer RightSplitContainer;
        private DataGridViewEx SpotsGrid;
        private ToolStrip SpotsToolStrip;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton removeTrailerToolStripButton;
        private ToolStripButton createSpotCopyToolStripButton;
        private ToolStripButton changeTrailerToolStripButton;
        private ToolStripDropDownButton addTrailerBtn;
        private ToolStripMenuItem addTrailerMenuItem1;
        private ToolStripMenuItem addTrailerMenuItem2;
        private ToolStripMenuItem addTrailerMenuItem3;
        private ToolStripButton playTrailerToolStripButton;
        private ToolStrip MediaplanToolStrip;
        private ToolStripLabel mediaplanToolStripLabel;
        private ToolStripLabel mediaplanFilterLabel;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton mediaPlanAirCertificateReportBtn;
        private ToolStripButton mediaPlanReportToolStripBtn;
        private ToolStripButton changeMediaplanToolStripButton;
        private ToolStripButton clearFiltersBtn;
        private DataGridViewEx AdvertisingMediaplansGrid;
        private PlanningGrid planningGrid1;
        private BindingSource MediaPlansBindingSource;
        private BindingSource SpotsGridBindingSource;
        private ToolStrip GridsToolStrip;
        private ToolStripButton advertisingBlocksBtn;
        private ToolStripButton newsBlocksBtn;
        private ToolStripButton showBlocksBtn;
        private ToolStripButton musicBlocksBtn;
        private ToolStripButton untypedBlocksBtn;
        private ToolStripButton onlyFilledRowsBtn;
        private ToolStripButton showConflictButton;
        private TextBox NetworkNameTextbox;
        private TextBox ScheduleNameTextbox;
        private Button ChangeScheduleBtn;
        private Label label1;
        private Label label2;
        private Button SettingsButton;
        private Button prevDateBtn;
        private Button nextDateBtn;
        private Button SaveAndExitBtn;
        private Button CancelBtn;
        private Button ApplyBtn;
        private System.Windows.Forms.ContextMenuStrip HorizontalGridContextMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton BlockOccupationBtn;
        private ToolStripButton BlockFreeSecondsOccupationBtn;
        private ToolStripButton BlockFillSecondsOccupationBtn;
        private Label CurrentDateLabel;
        private GridContextMenu mediaplansContextMenu;
        private GridContextMenu spotsContextMenu;
        private System.Windows.Forms.ContextMenuStrip HorizontalGridSmallContextMenu;
        private System.Windows.Forms.ContextMenuStrip VerticalGridContextMenu;
        private ToolStripButton armourMpBtnFilter;
        private ToolStripButton approveMpBtnFilter;
        private ToolStripButton airMpBtnFilter;
        private ToolStripButton blockedMpBtnFilter;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton addSpotToVerticalGrid;
        private ToolStripButton removeSpotFromVerticalGrid;
        private ToolStripButton playSpotInVerticalGrid;
        private ToolStripButton openSpotPropertiesOnVerticalGrid;
        private ToolStripButton openMediaplanForSpotOnVerticalGrid;
        private System.Windows.Forms.ContextMenuStrip MainFormMenu;
        private ToolStripMenuItem SettingsToolStripMenuItem;
        private ToolStripMenuItem ConflictsToolStripMenuItem;
        private ToolStripMenuItem CloseDayToolStripMenuItem;
        private ToolStripMenuItem ControlPanelsToolStripMenuItem;
        private ToolStripMenuItem StatusFiltersToolStripMenuItem;
        private ToolStripMenuItem BlockFiltersToolStripMenuItem;
        private ListView ConflictsList;
        private ToolStripButton filterSpotsButton;
        private ToolStripButton changeFederalSpot;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton mediaPlanExtractScheduleBtn;
        private DataGridViewTextBoxColumn mediaPlanIdColumn;
        private DataGridViewTextBoxColumnEx mediaplanNameColumn2;
        private DataGridViewTextBoxColumnEx mediaPlanStatusColumn;
        private DataGridViewColoredColumn PaymentWay;
        private DataGridViewTextBoxColumn spotExists;
        private DataGridViewTextBoxColumnEx Covenantee;
        private DataGridViewTextBoxColumnEx Balance;
        private DataGridViewTextBoxColumnEx User;
        private DataGridViewTextBoxColumnEx description;
        private DataGridViewImagedColumn MediaplanType;
        private DataGridViewTextBoxColumn Schedules;
        private DataGridViewTextBoxColumn Editor;
        private DataGridViewTextBoxColumn mediaplanTypeId;
        private DataGridViewTextBoxColumn mediaplanStatusId;
        private DataGridViewTextBoxColumn paymentWayId;
        private DataGridViewTextBoxColumn PaymentColor;
        private System.Windows.Forms.Timer updateUITimer;

        private ColorComboBoxEx colorComboBoxConflicts;
        private DataGridViewTextBoxColumnEx trailerNumberColumn;
        private DataGridViewTextBoxColumn trailersDbId;
        private DataGridViewTextBoxColumn PlanIdentifier;
        private DataGridViewTextBoxColumnEx trailerTextColumn;
        private DataGridViewTextBoxColumnEx trailerLengthColumn;
        private DataGridViewTextBoxColumnEx trailerTypeColumn;
        private DataGridViewTextBoxColumn PlaceWay;
        private DataGridViewTextBoxColumn SpotLinkType;
        private DataGridViewTextBoxColumn userAttrActivity;
        private DataGridViewTextBoxColumn userAttrVoice;
        private DataGridViewTextBoxColumn spotsCount;
        private DataGridViewTextBoxColumn mediaPlanColum;
        private DataGridViewTextBoxColumn externalPhsColumn;
        private DataGridViewTextBoxColumn mediaPlanNameColumn;

        #endregion Variables

        /// <summary>
        /// Win32 import: releases mouse capture from a window in the current thread.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Win32 import: sends a message to the window handle and returns the result after the
        /// window procedure has handled it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Raised by the CurrentDate setter once a change is accepted, and once at the end of
        /// OnFormLoad for the starting date.
        /// </summary>
        public event ChangeDateTime DateTimeChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvertisingScheduleForm"/> class.
        /// </summary>
        /// <param name="component">The MediaPlanner.MediaPlannerControl object.</param>
        /// <param name="net">The MediaPlanner.ObjectModel.Network object</param>
        /// <param name="sched">The MediaPlanner.ObjectModel.Schedule object</param>
        /// <param name="dateTime">The start date to calculate the activitation time of the spots.</param>
        public AdvertisingScheduleForm(MediaPlannerControl component, Network net, Schedule sched, DateTime dateTime)
        {
            // Must run first, because later lines use designer-created controls such as
            // VerticalGrid.
            this.InitializeComponent();
            this.DateTimeChanged += new ChangeDateTime(AdvertisingScheduleForm_DateTimeChanged);
            // Required: the CurrentDate setter ignores any assignment while DateTimeChanging has
            // no subscriber, so without this line the date could never change.
            this.DateTimeChanging += new ChangeDateTime(this.AdvertisingScheduleForm_DateTimeChanging);
            this.CurrentComponent = component;
            this.AdvertisingNetwork = net;
            this.AdvertisingSchedule = sched;
            // All three dates start on the same day. They are assigned to the fields directly, so
            // DateTimeChanging and DateTimeChanged do not fire here.
            this.currentDate =
                this.AdvertisingDateBegin =
                    this.AdvertisingDateEnd = dateTime;
            // The number of days to show comes from the parent control's settings.
            this.DaysCount = CurrentComponent.Settings.MediaPlanDefaultPeriodView;
            this.IndicateChanges(false);
            this.OnlySelectedMediaplanSpots = true;
            this.MediaplanSpots = new Dictionary<int, BindingSet<Phonogram>>();
            // The checker receives this form as its editor; its completion is routed to
            // OnCheckSpotsConflictDone.
            this.verticalGridChecker = new AdvertisingGridContentChecker(this);
            verticalGridChecker.OnCheckConflictDone += OnCheckSpotsConflictDone;
            // Only created here; its Tick handler is attached in OnFormLoad.
            this.TooltipTimer = new System.Windows.Forms.Timer();
            this.MultiLockEditorObject = new MultiLockEditor(CurrentComponent);
            // Depends on VerticalGrid, so it must stay after InitializeComponent.
            verticalGridMultiSelection = new MultiSelection(VerticalGrid);

            uiEvents.RegisterFunction(UiEvents.UpdateConflicts, UpdateCellsForConflicts);
        }

        /// <summary>
        /// Event generating on calendar date changed.
        /// </summary>
        public event ChangeDateTime DateTimeChanging;

        /// <summary>
        /// Event generating when extracting a schedule is finished.
        /// </summary>
        public event ExtractScheduleFinish OnExtractScheduleFinish;

        #region Properties

        /// <summary>
        /// Gets/sets the current date.
        /// </summary>
        /// <value>The current date.</value>
        private DateTime CurrentDate
        {
            get { return this.currentDate; }
            set
            {
                // With no subscriber the new value is dropped silently.
                if (this.DateTimeChanging == null)
                    return;
                // A false result from the handler leaves currentDate unchanged. For example, a
                // declined save in AdvertisingScheduleForm_DateTimeChanging keeps the old day.
                if (!this.DateTimeChanging(value))
                    return;
                // Stored only after the changing handler has already rebuilt the form for the new
                // day.
                this.currentDate = value;
                if (this.DateTimeChanged == null)
                    return;
                this.DateTimeChanged(this.currentDate);
            }
        }

        #endregion Properties

        #region Public interface

        public MediaPlannerControl GetMediaPlannerControl()
        {
            return this.CurrentComponent;
        }

        public AdvertisingGridView GetAdvertisingGridView()
        {
            return this.advertisingGridView;
        }

        public Network GetCurrentNetwork()
        {
            return AdvertisingNetwork;
        }

        public Schedule GetCurrentSchedule()
        {
            return AdvertisingSchedule;
        }

        public SourceGrid.Cells.ICell GetHorizontalCell(int row)
        {
            // The cell in the given row at column index StaticHorizGridCols of HorizontalGrid.
            return HorizontalGrid[row, StaticHorizGridCols];
        }

        public AdvertisingGridContentChecker GetContentChecker()
        {
            return verticalGridChecker;
        }

        /// <summary>
        /// Returns true if the mediaplan has lock
        /// </summary>
        /// <param name="mediaplanId">Id of mediaplan</param>
        /// <returns></returns>
        public bool IsObjectLocked(int mediaplanId)
        {
            // Linear scan; true when any lock entry has this id, so duplicate entries for one id
            // make no difference.
            return (readOnlyMediaplansId.Exists(lockObj => lockObj.Id == mediaplanId));
        }

        #endregion Public interface

        /// <summary>
        /// Occurs when form is loaded
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // Subscribed before any other load step, so lock editor errors raised during loading
            // are handled.
            this.MultiLockEditorObject.OnError += MultiLockEditorObjectError;
            LoadLayout();
            LoadColorConflicts();
            SetImageCollectionForListView();
            this.PaymentColor.DataPropertyName = "PaymentColor";
            MediaplanType.ImageIdDataSource = "mediaplanTypeId";
            MediaplanType.ImagePairs = new List<ImageViewPair>();
            // Only MultiLocal gets an image pair, keyed by its int value and matched through the
            // mediaplanTypeId column.
            MediaplanType.ImagePairs.Add(new ImageViewPair((int)MediaPlanType.MultiLocal, Resources.A));
            this.gridSettings = new GridSettings(this.CurrentComponent, this);

            // load PaymentTypes
            this.PaymentTypes = this.CurrentComponent.DataAccessor.GetPaymentTypes();

            // Builds the grids for the starting day. It is called directly because the constructor
            // set currentDate without going through the setter.
            this.RebuildFormAndUpdateData(this.CurrentDate);
            // Both grid context menus are filled after the rebuild.
            FillHorizontaGridContextMenu();
            FillVerticalGridContextMenu();

            // column filter init
            foreach (string colName in MediaplanColumns)
            {
                // A missing column gives null here, and the subscription on the next line then
                // throws.
                var column = (DataGridViewTextBoxColumnEx)AdvertisingMediaplansGrid.Columns[colName];
                column.FilterUsed += new EventHandler(OnMediaplanListColumnFilterUsed);
            }

            RegisterShortcutEvents(CurrentComponent);

            // Raised by hand so that CurrentDateLabel and the closed-day button show the starting
            // day; the constructor did not go through the setter.
            if (DateTimeChanged != null)
            {
                DateTimeChanged(CurrentDate);
            }

            VerticalGrid.ToolTip.ToolTipTitle = Resources.Str_SpotTooltipTitle;
            VerticalGrid.ToolTip.ToolTipIcon = ToolTipIcon.Info;
            VerticalGrid.ToolTip.IsBalloon = false;
            // The timer created in the constructor gets its Tick handler here.
            TooltipTimer.Tick += OnTooltipTimerTick;

            ConflictsList.View = View.Details;

            this.mediaPlanIdColumn.Name = "~mediaPlanIdColumn";
            this.mediaPlanIdColumn.Visible = false;
            // Menu item availability is filled after the context menus are built by
            // FillHorizontaGridContextMenu and FillVerticalGridContextMenu.
            this.FillAvailableMenuItemsState();

            UpdateSpotTypesDropDown();

            // The handler is attached before the stored tag is applied, so any value-change
            // notification from that assignment reaches UpdateColorConflicts.
            this.colorComboBoxConflicts.OnValueChanged += colorComboBoxConflicts_OnValueChanged;
            this.colorComboBoxConflicts.SelectedTag = selectedTag;

            //write log
            StringBuilder log = new StringBuilder();
            // Builds one entry such as "@ Open advertising schedule @ Network=5(name),
            // Schedule=7(name), Date=..." and logs it as Actions.OpenAdvertising.
            log.Append("@ Open advertising schedule ");
            log.AppendFormat("@ Network={0}({1}), ", AdvertisingNetwork.Id, AdvertisingNetwork.Name);
            log.AppendFormat("Schedule={0}({1}), ", AdvertisingSchedule.Id, AdvertisingSchedule.Name);
            log.AppendFormat("Date={0}", currentDate.ToShortDateString());
            CurrentComponent.WriteLog(log.ToString(), Actions.OpenAdvertising);
        }

        private void colorComboBoxConflicts_OnValueChanged(object sender, EventArgs e)
        {
            // A null tag means nothing is selected, so conflicts and rows are left unchanged.
            if (this.colorComboBoxConflicts.SelectedTag == null)
                return;

            // The tag is the attribute value id that UpdateColorComboBoxConflicts stored with the
            // item.
            UpdateColorConflicts((int)this.colorComboBoxConflicts.SelectedTag);
        }

        private void UpdateColorConflicts(int valueId)
        {
            // Only conflicts whose AttributeValues contain the id switch to it; the rest keep
            // their previous SelectedAttributeValue.
            foreach (var colorConflict in currentColorConflicts)
            {
                if (colorConflict.AttributeValues.Contains(valueId))
                {
                    colorConflict.SelectedAttributeValue = valueId;
                }
            }

            // Redraws the vertical grid rows so the new conflict colors appear.
            RedrawVerticalGridRows(false);
        }

        private void SaveColorConflicts()
        {
            // Nothing is saved when no combo item is selected, so the previously stored tag and
            // list remain.
            if (colorComboBoxConflicts.SelectedIndex == -1)
                return;

            ExternalSettings settingsNode = CurrentComponent.SettingsNode;
            if (settingsNode == null)
                return;

            // The tag is stored as an int, which LoadColorConflicts reads back with
            // Convert.ToInt32.
            settingsNode.SetValue(string.Format("{0}\\{1}", SettingsPath, selectedTagName), (int)colorComboBoxConflicts.SelectedTag);
            // The whole colorConflicts list is serialized to a data-contract string and stored
            // under the ColorConflicts key.
            var str = NetHelpers.Serialization.SerializationHelper.SerializeDataContractToString(colorConflicts);
            settingsNode.SetValue(String.Format("{0}\\{1}", SettingsPath, colorConflictsName), str);
        }

        private void LoadColorConflicts()
        {
            ExternalSettings settingsNode = CurrentComponent.SettingsNode;
            // With no settings node, selectedTag stays at its default 0 rather than -1, and
            // colorConflicts stays empty.
            if (settingsNode == null)
                return;

            var obj = settingsNode.GetValue(String.Format("{0}\\{1}", SettingsPath, selectedTagName));
            // A missing stored value gives -1.
            selectedTag = (obj != null) ? System.Convert.ToInt32(obj) : -1;

            obj = settingsNode.GetValue(String.Format("{0}\\{1}", SettingsPath, colorConflictsName));
            // The stored list replaces colorConflicts only when it is a string that deserializes
            // to a non-null List<ColorConflict>; otherwise the current list is kept.
            if (obj is string)
            {
                var newColorConflictsList =
                    NetHelpers.Serialization.SerializationHelper.DeserializeDataContractFromString(
                        typeof(List<ColorConflict>), obj as string) as List<ColorConflict>;
                if (newColorConflictsList != null)
                    colorConflicts = newColorConflictsList;
            }
        }

        private void UpdateColorComboBoxConflicts()
        {
            // Cleared first so that repeated calls do not add duplicate items.
            colorComboBoxConflicts.Clear();

            var mediaPlanAttributeValues = GetMediaPlanAttributeValues();
            // When no attribute values are returned, the combo stays empty, but its drop-down
            // width is still updated.
            if (mediaPlanAttributeValues != null)
            {
                // Each attribute value id appears once, even when several conflicts share it.
                var attributeValues = currentColorConflicts.SelectMany(a => a.AttributeValues).Distinct();

                foreach (var attributeValueId in attributeValues)
                {
                    var attributeValue = mediaPlanAttributeValues.FirstOrDefault(a => a.Id == attributeValueId);
                    // Ids with no matching mediaplan attribute value get no combo item.
                    if (attributeValue == null)
                        continue;

                    var sb = new StringBuilder();
                    // Reads the localized description of the MediaType field whose name equals the
                    // attribute type's ToString text.
                    var attributeType =
                        ((LocalizedDescriptionAttribute)
                            System.Attribute.GetCustomAttribute(
                                typeof(MediaType).GetField(attributeValue.Attribute.AttributeType.ToString()),
                                typeof(LocalizedDescriptionAttribute)))
                            .Description;
                    sb.Append(attributeType);
                    sb.Append(": ");
                    sb.Append(attributeValue.Attribute.Name);
                    sb.Append(": ");
                    sb.Append(attributeValue.Text);
                    // Item text has the form "type description: attribute name: value text".
                    var itemText = sb.ToString();
                    var itemColor = VerticalGridCell.CreateDrawingColorFromDbColor(attributeValue.Color);
                    // The item tag is the attribute value id, which
                    // colorComboBoxConflicts_OnValueChanged passes on to UpdateColorConflicts.
                    colorComboBoxConflicts.AddColor(itemText, itemColor, attributeValue.Id);
                }
            }

            colorComboBoxConflicts.UpdateDropDownWidth(500);
        }

        private void UpdateSpotTypesDropDown()
        {
            // Rebuilt from CurrentComponent.SpotShowTypes each time; clearing first prevents
            // duplicate entries.
            addTrailerBtn.DropDownItems.Clear();
            foreach (var type in CurrentComponent.SpotShowTypes)
            {
                ToolStripItem item = new ToolStripMenuItem();
                item.Text = type.Name;
                // The click handler reads the SpotShowType back from Tag, so it must stay a
                // SpotShowType.
                item.Tag = type;
                item.Click += this.SpotTypeToolStripItemClick;
                addTrailerBtn.DropDownItems.Add(item);
            }
        }

        private void SpotTypeToolStripItemClick(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;
            var type = (SpotShowType)item.Tag;
            // Adds a trailer of the type chosen from the drop-down.
            AddTrailer(type);
        }

        /// <summary>
        /// A callback method that is called when a new day is set. The return value of the method controls the acceptancy of the changing operation.
        /// </summary>
        /// <param name="currentDate">The new day.</param>
        /// <returns>True to let the changing date opearation or false instead.</returns>
        private bool AdvertisingScheduleForm_DateTimeChanging(DateTime currentDate)
        {
            // Pending changes are saved first; a false result cancels the date change, and the
            // setter then keeps the old day.
            if (!this.DoSaveChanges(CommitedOperations.ThirdOperation))
                return false;
            // The range shifts by the steps coded here. Starting with begin = end = day 10, moving
            // to day 9 gives begin 9 and end 9. Moving to day 11 instead gives begin 11 and end
            // 11. A jump from day 10 to day 15 gives begin 11 and end 15. The same date leaves the
            // range unchanged.
            if (currentDate < this.CurrentDate)
            {
                this.AdvertisingDateBegin = currentDate;
                this.AdvertisingDateEnd -= TimeSpan.FromDays(1);
            }
            else if (currentDate > this.CurrentDate)
            {
                this.AdvertisingDateBegin += TimeSpan.FromDays(1);
                this.AdvertisingDateEnd = currentDate;
            }
            // The checker is stopped before cells and data are rebuilt, then all cells are made
            // visible again.
            AbortDayChecker();
            SetVisibleStateForAllCells(true);
            // Rebuilt with the parameter, because the currentDate field still holds the old day
            // until this method returns true.
            this.RebuildFormAndUpdateData(currentDate);

            return true;
        }

        /// <summary>
        /// A callback method that is called when a day is changed.
        /// </summary>
        /// <param name="currentDate">The new day.</param>
        /// <returns>True to let the changing date opearation or false instead.</returns>
        private bool AdvertisingScheduleForm_DateTimeChanged(DateTime currentDate)
        {
            // The CurrentDate setter ignores the return value, so true has no effect there.
            CurrentDateLabel.Text = currentDate.ToShortDateString();
            this.UpdateClosedDayButtonTitle();

            return true;
        }

        /// <summary>
        /// Create the thread for day switching checking and starts it.
        /// </summary>
        private void CreateDayCheckerThread()
        {
            // Runs CloseDayChecker at the lowest priority, so it yields to the UI thread.
            DayCheckerThread = new Thread(CloseDayChecker);
            DayCheckerThread.Name = "ConflictDayCheckerThread";
            DayCheckerThread.Priority = ThreadPriority.Lowest;
            DayCheckerThread.Start();
        }

        /// <summary>
        /// Init thread for day switching checking.
        /// </summary>
        private void StartDayChecker()
        {
            // An existing checker is aborted first, so this path starts only one checker at a
            // time.
            AbortDayChecker();
            CreateDayCheckerThread();
        }

        /// <summary>
        /// Stops day checker.
        /// </summary>
        private void AbortDayChecker()
        {
            if (DayCheckerThread != null)
            {
                // The state must equal Running exactly, so a thread reported in any other state,
                // such as WaitSleepJoin or Stopped, is not aborted.
                if (DayCheckerThread.ThreadState == ThreadState.Running)
                {
                    DayCheckerThread.Abort();
                }
            }
        }
    }
}
