/*
 * Collects the settings for a new media plan in a modal dialog: its name, period, owners, plan
 * type, network, default tariff scale, and a list of schedules, each paired with a tariff scale.
 * Construction fills the type and network lists. Choosing a network loads that network's active
 * tariff scales and empties the schedule list, and changing the plan type also empties it.
 * Schedules come from a selector dialog that depends on the plan type and are shown as
 * ScheduleView rows. The apply button sets DialogResult to OK only after every check passes, and
 * the caller then reads the public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using Solrovan.Sys;

namespace MediaPlanner.Forms
{
    public class MediaPlanPrepareFormOld : Form
    {
        #region Fields

        /// <summary>
        /// Host control that supplies data access, settings and permission checks; every database
        /// call in the form goes through it.
        /// </summary>
        private readonly MediaPlannerControl _component;
        /// <summary>
        /// The Schedules property returns this list itself, not a copy. The MultiLocal branch of
        /// AddScheduleButton_Click replaces the instance, so a reference taken earlier can go
        /// stale.
        /// </summary>
        private List<Schedule> _schedules = new List<Schedule>();
        /// <summary>
        /// Replaced as a whole by EditOwnersButton_Click and exposed read-only through Owners.
        /// </summary>
        private List<User> _owners = new List<User>();
        /// <summary>
        /// Filled on first use by ScheduleTariffScales and never reset, so the mapping is fetched
        /// at most once per form.
        /// </summary>
        private List<ScheduleTariffScale> _scheduleTariffScales;
        /// <summary>
        /// Filled on first use with the active scales of all networks. It is only used to resolve
        /// mapped scale ids in GetDefaultTariffScale.
        /// </summary>
        private List<TariffScale> _tariffScales;
        private IContainer components;
        private Label label1;
        private ComboBox MediaplanTypes;
        private Button ApplyBtn;
        private Button CancelBtn;
        private Label label2;
        private TextBox MediaplanNameTextBox;
        private Label label3;
        private DateTimePicker PeriodFromDateTimePicker;
        private DateTimePicker PeriodToDateTimePicker;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox OwnersTextBox;
        private Button OwnersButton;
        private DataGridView SchedulesDataGridView;
        private ComboBox NetworksComboBox;
        private Label label7;
        private ToolStrip toolStrip1;
        private ToolStripButton AddScheduleButton;
        private ToolStripButton EditScheduleButton;
        private ToolStripButton RemoveScheduleButton;
        private ToolStripButton RefreshContentButton;
        private TabControl PrepareTabControl;
        private TabPage CommonTabPage;
        private TabPage SchedulesTabPage;
        private ComboBox TariffScalesComboBox;
        private Label label8;
        private DataGridViewTextBoxColumn ScheduleName;
        private DataGridViewTextBoxColumn TariffScaleName;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because SetParams touches the controls, and
        /// _component must be set before SetParams because SetParams reads data through it.
        /// </summary>
        public MediaPlanPrepareFormOld(MediaPlannerControl component)
        {
            InitializeComponent();
            _component = component;
            SetParams();
        }

        private void SetParams()
        {
            // The item order matters: index 0 is Local and index 1 is MultiLocal, matching the
            // switch in the MediaPlanType property.
            MediaplanTypes.Items.Add(MediaPlannerUtils.MediaplanTypeToString(MediaPlanType.Local));
            MediaplanTypes.Items.Add(MediaPlannerUtils.MediaplanTypeToString(MediaPlanType.MultiLocal));
            MediaplanTypes.SelectedIndex = 0;

            // Networks are bound by Id/Name. The combo is Sorted, and its selection drives
            // OnNetworkIndexChanged.
            NetworksComboBox.DataSource = _component.DataAccessor.GetNetworks();
            NetworksComboBox.ValueMember = "Id";
            NetworksComboBox.DisplayMember = "Name";
            if (_component.Settings.MediaplanNameAutoGenerate)
            {
                MediaPlanName = _component.DataAccessor.GetNextMediaplanName();
            }

            // The period defaults to one week: a From value of day 1 gives a To value of day 8.
            PeriodTo = PeriodFrom.AddDays(7);
            OwnersButton.Enabled = _component.CheckPermission(RIGHTS.ACC_MP_EDIT_MANAGER_LIST, false);
            // The grid has no rows yet, so this leaves the edit and remove buttons disabled.
            CheckScheduleEditButtonState();
        }

        #endregion

        #region elements

        private List<ScheduleTariffScale> ScheduleTariffScales
        {
            get { return _scheduleTariffScales ?? (_scheduleTariffScales = _component.DataAccessor.GetScheduleTariffScale()); }
        }

        private List<TariffScale> TariffScales
        {
            // Only active scales are cached. A schedule mapped to an inactive scale therefore
            // finds no match and falls back to the default scale.
            get { return _tariffScales ?? (_tariffScales = _component.DataAccessor.GetTariffScales(false).Where(x => x.IsActive).ToList()); }
        }

        #endregion

        #region Public properties

        public string MediaPlanName
        {
            get
            {
                // Trimmed, so a name of only spaces counts as empty in ApplyBtn_Click.
                return MediaplanNameTextBox.Text.Trim();
            }
            private set { MediaplanNameTextBox.Text = value; }
        }

        public DateTime PeriodFrom
        {
            get { return  PeriodFromDateTimePicker.Value; }
        }

        public DateTime PeriodTo
        {
            get { return PeriodToDateTimePicker.Value; }
            private set { PeriodToDateTimePicker.Value = value; }
        }

        public IEnumerable<User> Owners
        {
            get { return _owners; }
        }

        public MediaPlanType MediaPlanType
        {
            get
            {
                // An index of -1 (no selection) or any other unexpected value falls back to Local.
                switch (MediaplanTypes.SelectedIndex)
                {
                    case 0:
                        return MediaPlanType.Local;
                    case 1:
                        return MediaPlanType.MultiLocal;
                    default:
                        return MediaPlanType.Local;
                }
            }
        }

        public Network MediaNetwork
        {
            get { return NetworksComboBox.SelectedItem as Network; }
        }

        public TariffScale DefaultTariffScale
        {
            get { return TariffScalesComboBox.SelectedItem as TariffScale; }
        }

        public List<Schedule> Schedules
        {
            get { return _schedules; }
        }

        #endregion

        #region Событие

        private void EditOwnersButton_Click(object sender, EventArgs e)
        {
            // The helper gets all users plus the current owners. Its result is copied into a new
            // list, and the read-only text box is refreshed from it.
            _owners = MediaPlannerEntityHelper.EditMediaplanOwners(_component.DataAccessor.GetUsers(), _owners, this).ToList();
            OwnersTextBox.Text = MediaPlannerEntityHelper.MediaplanOwnersToString(_owners);
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            // Checks run in this order and stop at the first failure. Each failure shows an error
            // and switches to the tab holding the faulty field. It returns without setting
            // DialogResult, so the dialog stays open.
            if (string.IsNullOrEmpty(MediaPlanName))
            {
                MessageBox.Show(Resources.Str_MediaplanNameRequired, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PrepareTabControl.SelectedTab = CommonTabPage;
                return;
            }

            // The duplicate-name lookup runs only when this setting is false. -1 is passed as the
            // plan id because the plan does not exist yet.
            if (!_component.Settings.DisableEqualsMediaPlanNameCheck)
            {
                if (_component.DataAccessor.MediaplanNameExists(-1, MediaPlanName))
                {
                    MessageBox.Show(Resources.Str_EqualsMediaPlanName, Resources.Str_Error,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    PrepareTabControl.SelectedTab = CommonTabPage;
                    return;
                }
            }

            // Equal From and To values pass, so a one-day period is accepted.
            if (PeriodFrom > PeriodTo)
            {
                MessageBox.Show(Resources.Str_BadMediaplanPeriod, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PrepareTabControl.SelectedTab = CommonTabPage;
                return;
            }

            if (MediaNetwork == null)
            {
                MessageBox.Show(Resources.Str_NetworkRequired, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PrepareTabControl.SelectedTab = SchedulesTabPage;
                return;
            }

            if (DefaultTariffScale == null)
            {
                MessageBox.Show(Resources.Str_TariffScaleRequired, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PrepareTabControl.SelectedTab = SchedulesTabPage;
                return;
            }

            // Schedules are required, so the Local type always ends with exactly one.
            if (Schedules.Count == 0)
            {
                MessageBox.Show(Resources.Str_NotSchedules, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PrepareTabControl.SelectedTab = SchedulesTabPage;
                return;
            }

            // Setting DialogResult on a modal form closes it. Cancel is handled by CancelBtn's own
            // DialogResult, with no checks.
            DialogResult = DialogResult.OK;
        }

        private void AddScheduleButton_Click(object sender, EventArgs e)
        {
            switch (MediaPlanType)
            {
                case MediaPlanType.Local:
                    // Local mode keeps a single schedule: the current one, if any, is passed in to
                    // preselect it, and the list is replaced by the selector's single result.
                    var adv = new AdvancedScheduleSelector(_component, (List<Network>)NetworksComboBox.DataSource, MediaNetwork,
                                                           _schedules.FirstOrDefault());
                    // On cancel the existing schedules are left untouched in both branches.
                    if (DialogResult.OK != adv.ShowDialog())
                    {
                        return;
                    }

                    _schedules.Clear();
                    _schedules.Add(adv.Schedule);
                    break;
                case MediaPlanType.MultiLocal:
                    // MultiLocal mode passes the current list and network list, and the list is
                    // replaced by whatever the preset dialog returns.
                    var spre = new SchedulesPreset(_component, MediaNetwork, (List<Network>)NetworksComboBox.DataSource, _schedules, true);
                    if (DialogResult.OK != spre.ShowDialog())
                    {
                        return;
                    }

                    _schedules.Clear();
                    _schedules = spre.GetSelectedItems();
                    break;
            }

            // Rebuilding creates new views whose constructor assigns the mapped or default scale.
            // That assignment also overwrites each schedule's TariffScaleId, so choices made with
            // the edit button are replaced on every rebuild.
            UpdateSchedulesTable();
        }

        private void EditScheduleButton_Click(object sender, EventArgs e)
        {
            // Checked first because the default scale is the fallback preselection below.
            if (DefaultTariffScale == null)
            {
                MessageBox.Show(Resources.Str_TariffScaleRequired, Resources.Str_Error,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            List<ScheduleView> svs = GetSelectedSchedulesView();
            // The choices are the current network's active scales from the combo. The first
            // selected row's scale is preselected, or the default when no row is selected.
            var pt = new ChangeTariffScale((List<TariffScale>)TariffScalesComboBox.DataSource, svs.Any() ? svs.First().TariffScale : DefaultTariffScale);
            if (DialogResult.OK != pt.ShowDialog())
            {
                return;
            }

            TariffScale selected = pt.GetSelectedScale();
            foreach (ScheduleView view in svs)
            {
                // The view setter also writes the scale id into the underlying Schedule.
                view.TariffScale = selected;
            }

            // A plain List data source raises no change events when an item's property changes, so
            // a repaint is needed to show the new TariffScaleName.
            SchedulesDataGridView.Invalidate();
        }

        private void RemoveScheduleButton_Click(object sender, EventArgs e)
        {
            List<ScheduleView> removed = GetSelectedSchedulesView();
            IEnumerable<Schedule> schedules = removed.Select(x => x.Schedule);
            if (!schedules.Any())
            {
                return;
            }

            // Matching uses the schedules' equality, so every selected schedule is removed in one
            // pass before the table is rebuilt.
            _schedules.RemoveAll(x => schedules.Contains(x));
            UpdateSchedulesTable();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            CheckScheduleEditButtonState();
        }

        #endregion

        #region Проверка состояния контролов

        private void CheckScheduleAddButtonState()
        {
            // Called only after a network change. The add button stays enabled while a scale is
            // selected in the combo.
            AddScheduleButton.Enabled = TariffScalesComboBox.SelectedIndex != -1;
        }

        private void CheckScheduleEditButtonState()
        {
            // Based on the first selected row only; one bound row is enough to enable both
            // buttons.
            bool enabled = GetFirstSelectedSchedule() != null;
            EditScheduleButton.Enabled = enabled;
            RemoveScheduleButton.Enabled = enabled;
        }

        #endregion

        #region Обновить таблицу сеток

        private void UpdateSchedulesTable()
        {
            var views = new List<ScheduleView>();

            foreach (Schedule schedule in _schedules)
            {
                TariffScale tariff_scale = GetDefaultTariffScale(schedule.Id);
                views.Add(new ScheduleView(schedule, tariff_scale));
            }
            SchedulesDataGridView.AutoGenerateColumns = false;
            SchedulesDataGridView.DataSource = views;
            CheckScheduleEditButtonState();
        }

        /// <summary>
        /// Example: if schedule 5 maps to scale 12 and scale 12 is in the active cache, scale 12 is
        /// returned. If there is no mapping, or scale 12 is inactive, the scale selected in the
        /// combo is returned.
        /// </summary>
        private TariffScale GetDefaultTariffScale(int schedule_id)
        {
            ScheduleTariffScale map = ScheduleTariffScales.FirstOrDefault(x => x.ScheduleId == schedule_id);
            if (map == null)
            {
                return DefaultTariffScale;
            }
            TariffScale scale = TariffScales.FirstOrDefault(x => x.Id == map.TariffScaleId);
            return scale ?? DefaultTariffScale;
        }

        private Schedule GetFirstSelectedSchedule()
        {
            if (SchedulesDataGridView.SelectedRows.Count == 0)
            {
                return null;
            }

            // DataBoundItem is cast with as, so a row not bound to a ScheduleView yields null
            // instead of throwing.
            var sv = SchedulesDataGridView.SelectedRows[0].DataBoundItem as ScheduleView;
            if (sv == null)
            {
                return null;
            }

            return sv.Schedule;
        }

        /// <summary>
        /// Returns an empty list when nothing is selected. Otherwise it returns the bound views in
        /// SelectedRows order, skipping any row without a ScheduleView.
        /// </summary>
        private List<ScheduleView> GetSelectedSchedulesView()
        {
            var views = new List<ScheduleView>();
            if (SchedulesDataGridView.SelectedRows.Count == 0)
            {
                return views;
            }

            for (int ii = 0; ii < SchedulesDataGridView.SelectedRows.Count; ii++)
            {
                var sv = SchedulesDataGridView.SelectedRows[ii].DataBoundItem as ScheduleView;
                if (sv != null)
                {
                    views.Add(sv);
                }
            }

            return views;
        }

        #endregion

        #region Смена сеток

        private void OnNetworkIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens while the network combo has no selection.
            if (MediaNetwork == null)
            {
                return;
            }

            List<TariffScale> scales = _component.DataAccessor.GetTariffScales(MediaNetwork, false);
            scales.RemoveAll(x => !x.IsActive);
            // Sorted here by name because this combo has Sorted set to false.
            scales = scales.OrderBy(x => x.Name).ToList();

            TariffScalesComboBox.DataSource = scales;
            TariffScalesComboBox.ValueMember = "Id";
            TariffScalesComboBox.DisplayMember = "Name";
            // The scale list is bound before clearing, so any later rebuild falls back to the new
            // network's selected scale. Changing network always discards the schedules already
            // picked.
            ClearSchedules();

            CheckScheduleAddButtonState();
        }

        #endregion

        #region Смена типа

        private void MediaplanTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The two types fill the list differently (one schedule or many), so any type change
            // empties it.
            ClearSchedules();
        }

        private void ClearSchedules()
        {
            _schedules.Clear();
            UpdateSchedulesTable();
        }

        #endregion

        #region Window ctrl

        /// <summary>
        /// components holds designer-created non-control components; disposing it happens only on
        /// an explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Designer layout with resource-driven text and positions. It wires type change, apply,
        /// owners, grid selection, network change, and the add, remove and edit toolbar buttons.
        /// CancelBtn closes the dialog through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaPlanPrepareFormOld));
            this.label1 = new System.Windows.Forms.Label();
            this.MediaplanTypes = new System.Windows.Forms.ComboBox();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.MediaplanNameTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.PeriodFromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.PeriodToDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.OwnersTextBox = new System.Windows.Forms.TextBox();
            this.OwnersButton = new System.Windows.Forms.Button();
            this.SchedulesDataGridView = new System.Windows.Forms.DataGridView();
            this.ScheduleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TariffScaleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NetworksComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.EditScheduleButton = new System.Windows.Forms.ToolStripButton();
            this.RefreshContentButton = new System.Windows.Forms.ToolStripButton();
            this.PrepareTabControl = new System.Windows.Forms.TabControl();
            this.CommonTabPage = new System.Windows.Forms.TabPage();
            this.SchedulesTabPage = new System.Windows.Forms.TabPage();
            this.TariffScalesComboBox = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.SchedulesDataGridView)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.PrepareTabControl.SuspendLayout();
            this.CommonTabPage.SuspendLayout();
            this.SchedulesTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MediaplanTypes
            // 
            this.MediaplanTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MediaplanTypes.FormattingEnabled = true;
            resources.ApplyResources(this.MediaplanTypes, "MediaplanTypes");
            this.MediaplanTypes.Name = "MediaplanTypes";
            this.MediaplanTypes.SelectedIndexChanged += new System.EventHandler(this.MediaplanTypes_SelectedIndexChanged);
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // MediaplanNameTextBox
            // 
            resources.ApplyResources(this.MediaplanNameTextBox, "MediaplanNameTextBox");
            this.MediaplanNameTextBox.Name = "MediaplanNameTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // PeriodFromDateTimePicker
            // 
            resources.ApplyResources(this.PeriodFromDateTimePicker, "PeriodFromDateTimePicker");
            this.PeriodFromDateTimePicker.Name = "PeriodFromDateTimePicker";
            // 
            // PeriodToDateTimePicker
            // 
            resources.ApplyResources(this.PeriodToDateTimePicker, "PeriodToDateTimePicker");
            this.PeriodToDateTimePicker.Name = "PeriodToDateTimePicker";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // OwnersTextBox
            // 
            resources.ApplyResources(this.OwnersTextBox, "OwnersTextBox");
            this.OwnersTextBox.Name = "OwnersTextBox";
            this.OwnersTextBox.ReadOnly = true;
            // 
            // OwnersButton
            // 
            resources.ApplyResources(this.OwnersButton, "OwnersButton");
            this.OwnersButton.Name = "OwnersButton";
            this.OwnersButton.UseVisualStyleBackColor = true;
            this.OwnersButton.Click += new System.EventHandler(this.EditOwnersButton_Click);
            // 
            // SchedulesDataGridView
            // 
            this.SchedulesDataGridView.AllowUserToAddRows = false;
            this.SchedulesDataGridView.AllowUserToDeleteRows = false;
            this.SchedulesDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.SchedulesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SchedulesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ScheduleName,
            this.TariffScaleName});
            resources.ApplyResources(this.SchedulesDataGridView, "SchedulesDataGridView");
            this.SchedulesDataGridView.Name = "SchedulesDataGridView";
            this.SchedulesDataGridView.ReadOnly = true;
            this.SchedulesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SchedulesDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // ScheduleName
            // 
            this.ScheduleName.DataPropertyName = "Name";
            resources.ApplyResources(this.ScheduleName, "ScheduleName");
            this.ScheduleName.Name = "ScheduleName";
            this.ScheduleName.ReadOnly = true;
            // 
            // TariffScaleName
            // 
            this.TariffScaleName.DataPropertyName = "TariffScaleName";
            resources.ApplyResources(this.TariffScaleName, "TariffScaleName");
            this.TariffScaleName.Name = "TariffScaleName";
            this.TariffScaleName.ReadOnly = true;
            // 
            // NetworksComboBox
            // 
            this.NetworksComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NetworksComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.NetworksComboBox, "NetworksComboBox");
            this.NetworksComboBox.Name = "NetworksComboBox";
            this.NetworksComboBox.Sorted = true;
            this.NetworksComboBox.SelectedIndexChanged += new System.EventHandler(this.OnNetworkIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddScheduleButton,
            this.RemoveScheduleButton,
            this.EditScheduleButton,
            this.RefreshContentButton});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // AddScheduleButton
            // 
            this.AddScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddScheduleButton.Image = global::MediaPlanner.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddScheduleButton, "AddScheduleButton");
            this.AddScheduleButton.Name = "AddScheduleButton";
            this.AddScheduleButton.Click += new System.EventHandler(this.AddScheduleButton_Click);
            // 
            // RemoveScheduleButton
            // 
            this.RemoveScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveScheduleButton.Image = global::MediaPlanner.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveScheduleButton, "RemoveScheduleButton");
            this.RemoveScheduleButton.Name = "RemoveScheduleButton";
            this.RemoveScheduleButton.Click += new System.EventHandler(this.RemoveScheduleButton_Click);
            // 
            // EditScheduleButton
            // 
            this.EditScheduleButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.EditScheduleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditScheduleButton.Image = global::MediaPlanner.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditScheduleButton, "EditScheduleButton");
            this.EditScheduleButton.Name = "EditScheduleButton";
            this.EditScheduleButton.Click += new System.EventHandler(this.EditScheduleButton_Click);
            // 
            // RefreshContentButton
            // 
            this.RefreshContentButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RefreshContentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.RefreshContentButton, "RefreshContentButton");
            this.RefreshContentButton.Name = "RefreshContentButton";
            // 
            // PrepareTabControl
            // 
            this.PrepareTabControl.Controls.Add(this.CommonTabPage);
            this.PrepareTabControl.Controls.Add(this.SchedulesTabPage);
            resources.ApplyResources(this.PrepareTabControl, "PrepareTabControl");
            this.PrepareTabControl.Name = "PrepareTabControl";
            this.PrepareTabControl.SelectedIndex = 0;
            // 
            // CommonTabPage
            // 
            this.CommonTabPage.Controls.Add(this.MediaplanTypes);
            this.CommonTabPage.Controls.Add(this.OwnersButton);
            this.CommonTabPage.Controls.Add(this.label2);
            this.CommonTabPage.Controls.Add(this.label1);
            this.CommonTabPage.Controls.Add(this.PeriodToDateTimePicker);
            this.CommonTabPage.Controls.Add(this.OwnersTextBox);
            this.CommonTabPage.Controls.Add(this.PeriodFromDateTimePicker);
            this.CommonTabPage.Controls.Add(this.label4);
            this.CommonTabPage.Controls.Add(this.label6);
            this.CommonTabPage.Controls.Add(this.label3);
            this.CommonTabPage.Controls.Add(this.MediaplanNameTextBox);
            this.CommonTabPage.Controls.Add(this.label5);
            resources.ApplyResources(this.CommonTabPage, "CommonTabPage");
            this.CommonTabPage.Name = "CommonTabPage";
            this.CommonTabPage.UseVisualStyleBackColor = true;
            // 
            // SchedulesTabPage
            // 
            this.SchedulesTabPage.Controls.Add(this.TariffScalesComboBox);
            this.SchedulesTabPage.Controls.Add(this.label8);
            this.SchedulesTabPage.Controls.Add(this.toolStrip1);
            this.SchedulesTabPage.Controls.Add(this.NetworksComboBox);
            this.SchedulesTabPage.Controls.Add(this.SchedulesDataGridView);
            this.SchedulesTabPage.Controls.Add(this.label7);
            resources.ApplyResources(this.SchedulesTabPage, "SchedulesTabPage");
            this.SchedulesTabPage.Name = "SchedulesTabPage";
            this.SchedulesTabPage.UseVisualStyleBackColor = true;
            // 
            // TariffScalesComboBox
            // 
            this.TariffScalesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TariffScalesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TariffScalesComboBox, "TariffScalesComboBox");
            this.TariffScalesComboBox.Name = "TariffScalesComboBox";
            this.TariffScalesComboBox.Sorted = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // MediaPlanPrepareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PrepareTabControl);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MediaPlanPrepareForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.SchedulesDataGridView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.PrepareTabControl.ResumeLayout(false);
            this.CommonTabPage.ResumeLayout(false);
            this.CommonTabPage.PerformLayout();
            this.SchedulesTabPage.ResumeLayout(false);
            this.SchedulesTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Вспомогательный класс для работы с линейкой в таблице сеток
        /// </summary>
        private class ScheduleView
        {
            #region Constructors

            /// <summary>
            /// Assigns through the TariffScale setter, so building a view already stamps the scale
            /// id onto the schedule.
            /// </summary>
            public ScheduleView(Schedule schedule, TariffScale tariffScale)
            {
                Schedule = schedule;
                TariffScale = tariffScale;
            }

            #endregion

            #region Fields

            private Schedule _schedule;
            private TariffScale _tariffScale;

            #endregion

            #region Public properties

            /// <summary>
            /// Name and TariffScaleName are the properties the grid columns bind to.
            /// </summary>
            public string Name
            {
                get { return _schedule.Name; }
            }

            public string TariffScaleName
            {
                get { return _tariffScale.Name; }
            }

            public Schedule Schedule
            {
                get { return _schedule; }
                private set { _schedule = value; }
            }

            /// <summary>
            /// The setter keeps the schedule's TariffScaleId in step with the view, so the Schedule
            /// objects exposed by the form carry the chosen scale after the dialog closes.
            /// </summary>
            public TariffScale TariffScale
            {
                get { return _tariffScale; }
                set
                {
                    _tariffScale = value;
                    _schedule.TariffScaleId = _tariffScale.Id;
                }
            }
            #endregion
        }

        #endregion
    }
}
