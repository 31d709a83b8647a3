/*
 * Collects a media plan's name, period, network, tariff scale, schedules, owners and comment,
 * either for a new plan or for editing an existing plan's card. For a new plan, the first
 * constructor reads the next name counter and SetParams fills the type and network lists. Each
 * network change then loads that network's tariff scales, clears the schedules and may pick the
 * network's only schedule. The displayed name is rebuilt from the settings template whenever its
 * inputs change. ApplyBtn_Click validates, saves the counter and returns OK, after which the
 * caller reads the public properties. The edit constructor fills the controls from the plan, locks
 * network, type and scale, and hides the schedule group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MediaPlanner.Properties;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
    public partial class MediaPlanPrepareForm : Form
    {
        /// <summary>
        /// Supplies the settings, the data accessor and the permission check used throughout.
        /// </summary>
        private readonly MediaPlannerControl _component;
        /// <summary>
        /// Substituted for "&lt;COV_NAME&gt;" in the name template; blank input becomes an empty
        /// string.
        /// </summary>
        private readonly string _covenanteeName;

        /// <summary>
        /// For a Local plan it is kept to a single entry; the MultiLocal branch of
        /// AddScheduleButton_Click replaces it with a new list instance.
        /// </summary>
        private List<Schedule> _schedules = new List<Schedule>();
        /// <summary>
        /// Loaded on first use by ScheduleTariffScales and then kept for the form's life.
        /// </summary>
        private List<ScheduleTariffScale> _scheduleTariffScales;
        private List<TariffScale> _tariffScales;
        private List<User> _owners = new List<User>();
        /// <summary>
        /// Stays -1 for a new plan; passed to MediaplanNameExists as the id to skip.
        /// </summary>
        private readonly int _mediaplanId = -1;
        /// <summary>
        /// Read as the stored counter plus one. It is read again at apply time before saving.
        /// </summary>
        private int _newCounterValue;
        /// <summary>
        /// Set only by the edit constructor. It turns off template rebuilding, counter saving and
        /// the schedule buttons.
        /// </summary>
        private readonly bool _isMediaplanCardEdit;

        #region Constructors
        public MediaPlanPrepareForm(MediaPlannerControl component, string covenantee_name)
        {
            InitializeComponent();

            _component = component;
            _covenanteeName = string.IsNullOrWhiteSpace(covenantee_name) ? string.Empty : covenantee_name;
            // Must run before SetParams, because SetParams already triggers name rebuilding.
            // Example: a stored 41 gives 42, shown as "042" for "<COUNTER3>".
            _newCounterValue = _component.Settings.GetMediaPlanNameTemplateCounter(_component.DataAccessor) + 1;
            SetParams();
        }
        public MediaPlanPrepareForm(MediaPlannerControl component, MediaPlan mediaPlan)
        {
            InitializeComponent();

            // Edit mode; _isMediaplanCardEdit is set before SetParams, so the name rebuilds that
            // SetParams triggers return at once.
            Text = Resources.Str_MediaplanPropertiesEdit;
            _component = component;
            _mediaplanId = mediaPlan.Id;
            _isMediaplanCardEdit = true;
            _covenanteeName = mediaPlan.Covenantee.Name;

            // Runs first, so its defaults (type 0, first network, auto name, a seven-day period)
            // are overwritten by the plan's values below.
            SetParams();

            MediaplanNameTextBox.Text = mediaPlan.Name;
            // The template is not applied in edit mode, so the name is typed directly and the
            // user-text box is locked.
            MediaplanNameTextBox.ReadOnly = false;

            CustonTextTextBox.ReadOnly = true;
            Comment = mediaPlan.Description;
            MediaPlanNameDetailed = mediaPlan.NameDetailed;
            PeriodFrom = mediaPlan.BeginDate;
            PeriodTo = mediaPlan.EndDate;

            NetworksComboBox.Enabled = false;
            // If this changes the selection it runs OnNetworkIndexChanged, which reloads the
            // scales and clears _schedules. That is why the plan's scale and schedules are
            // assigned only afterwards.
            NetworksComboBox.SelectedItem = mediaPlan.Network;

            MediaplanTypes.Enabled = false;
            // The cast assumes the enum value equals the list position added in SetParams (0
            // Local, 1 MultiLocal). A selection change here also clears the schedules.
            MediaplanTypes.SelectedIndex = (int)mediaPlan.PlanType;
            if (mediaPlan.PlanType == MediaPlanType.Local)
            {
                DefaultTariffScale = mediaPlan.TariffScale;
                _schedules = new List<Schedule> {mediaPlan.Schedule};
            }
            else
            {
                // Only the non-federal schedules are listed for a MultiLocal plan.
                _schedules = mediaPlan.ScheduleItems.FindAll(x => !x.IsFederalSchedule);
            }

            TariffScalesComboBox.Enabled = false;
            _owners = new List<User>(mediaPlan.GetOwners());
            OwnersTextBox.Text = MediaPlannerEntityHelper.MediaplanOwnersToString(_owners);
            // In edit mode each row shows the schedule's own TariffScaleId.
            UpdateSchedulesTable();
            SchedulesScalesGroupBox.Hide();
            // The form shrinks by the hidden group's height so no blank area remains.
            Height -= SchedulesScalesGroupBox.Height;
        }
        #endregion

        /// <summary>
        /// Shared by both constructors.
        /// </summary>
        private void SetParams()
        {
            MediaplanTypes.Items.Add(MediaPlannerUtils.MediaplanTypeToString(MediaPlanType.Local));
            MediaplanTypes.Items.Add(MediaPlannerUtils.MediaplanTypeToString(MediaPlanType.MultiLocal));
            // Index 0 is Local, matching the MediaPlanType getter.
            MediaplanTypes.SelectedIndex = 0;

            // AddScheduleButton_Click casts this DataSource back to List<Network>, so GetNetworks
            // must return that type.
            NetworksComboBox.DataSource = _component.DataAccessor.GetNetworks();
            NetworksComboBox.ValueMember = "Id";
            NetworksComboBox.DisplayMember = "Name";

            if (_component.Settings.MediaplanNameAutoGenerate)
            {
                // The setter writes into the user-text box, so with a template the value appears
                // only where "<USER_TEXT>" is.
                MediaPlanName = _component.DataAccessor.GetNextMediaplanName();
            }
            // The default period ends seven days after the picker's initial From value.
            PeriodTo = PeriodFrom.AddDays(7);

            OwnersButton.Enabled = _component.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_EDIT_MANAGER_LIST, false);
            CheckScheduleEditButtonState();

            TrySetDefaultSchedule();

            // The user text box is enabled when the template contains "<USER_TEXT>" or when there is
            // no template. With no template, the user text becomes the whole name.
            CustonTextTextBox.Enabled = string.IsNullOrEmpty(_component.Settings.MpNameTemplate) || _component.Settings.MpNameTemplate.Contains("<USER_TEXT>");
        }

        /// <summary>
        /// Picks a default only for a Local plan with a scale and a network selected. It acts only
        /// when the network has exactly one schedule; zero or several leave _schedules as it is.
        /// </summary>
        private void TrySetDefaultSchedule()
        {
            if(MediaPlanType != MediaPlanType.Local)
                return;

            if(TariffScalesComboBox.SelectedIndex == -1)
                return;

            Network selected_network = NetworksComboBox.SelectedItem as Network;
            if(selected_network == null)
                return;

            List<Schedule> schedules = _component.DataAccessor.GetSchedulesByNetwork(selected_network);
            if(schedules == null || schedules.Count != 1)
                return;

            _schedules.Clear();
            _schedules.Add(schedules.First());
            UpdateSchedulesTable();
        }


        /// <summary>
        /// Maps schedules to their default scales; used only by GetDefaultTariffScale.
        /// </summary>
        private List<ScheduleTariffScale> ScheduleTariffScales
        {
            get { return _scheduleTariffScales ?? (_scheduleTariffScales = _component.DataAccessor.GetScheduleTariffScale()); }
        }

        /// <summary>
        /// Holds the active scales of all networks, unlike the combo box, which holds only the
        /// selected network's active, non-hidden scales.
        /// </summary>
        private List<TariffScale> TariffScales
        {
            get { return _tariffScales ?? (_tariffScales = _component.DataAccessor.GetTariffScales(false).Where(x => x.IsActive).ToList()); }
        }

        #region Properties
        /// <summary>
        /// The getter rebuilds the name before returning it trimmed. Example: template
        /// "&lt;USER_TEXT&gt;-&lt;COUNTER3&gt;", text "Spring", counter 42 gives "Spring-042".
        /// </summary>
        public string MediaPlanName
        {
            get
            {
                UpdateMediaplanTemplateName();
                return MediaplanNameTextBox.Text.Trim();
            }
            set
            {
                CustonTextTextBox.Text = value;
                UpdateMediaplanTemplateName();
            }
        }

        public string MediaPlanNameDetailed
        {
            get { return NameDetailedTextBox.Text; }
            private set { NameDetailedTextBox.Text = value; }
        }

        public DateTime PeriodFrom
        {
            get { return PeriodFromDateTimePicker.Value; }
            private set { PeriodFromDateTimePicker.Value = value; }
        }

        public DateTime PeriodTo
        {
            get { return PeriodToDateTimePicker.Value; }
            private set { PeriodToDateTimePicker.Value = value; }
        }

        /// <summary>
        /// Exposes the live list, which EditOwnersButton_Click replaces.
        /// </summary>
        public IEnumerable<User> Owners { get { return _owners; } }

        public MediaPlanType MediaPlanType
        {
            get
            {
                // Any index other than 1, including -1 with nothing selected, maps to Local.
                switch (MediaplanTypes.SelectedIndex)
                {
                    case 0: return MediaPlanType.Local;
                    case 1: return MediaPlanType.MultiLocal;
                    default: return MediaPlanType.Local;
                }
            }
        }

        public Network MediaNetwork
        {
            get { return NetworksComboBox.SelectedItem as Network; }
        }

        public TariffScale DefaultTariffScale
        {
            get
            {
                return TariffScalesComboBox.SelectedItem as TariffScale;
            }

            private set
            {
                TariffScalesComboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// Returns the current instance; the MultiLocal branch of AddScheduleButton_Click swaps it,
        /// so read it after the dialog closes.
        /// </summary>
        public List<Schedule> Schedules
        {
            get { return _schedules; }
        }

        public string Comment
        {
            get { return CommentTextBox.Text; }
            private set { CommentTextBox.Text = value; }
        }
        #endregion

        #region Event Handlers
        private void EditOwnersButton_Click(object sender, EventArgs e)
        {
            _owners = MediaPlannerEntityHelper.EditMediaplanOwners(_component.DataAccessor.GetUsers(), _owners, this).ToList();
            OwnersTextBox.Text = MediaPlannerEntityHelper.MediaplanOwnersToString(_owners);
        }
        /// <summary>
        /// The checks run in order, and the first failure shows an error and keeps the dialog open.
        /// The counter is saved only after every check passes, so a failed attempt does not use up
        /// a number.
        /// </summary>
        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            // Reading MediaPlanName rebuilds the name first, so a template that produces only
            // whitespace fails here.
            if (string.IsNullOrWhiteSpace(MediaPlanName))
            {
                MessageBox.Show(Resources.Str_MediaplanNameRequired, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The uniqueness lookup is skipped when this setting is on. _mediaplanId is -1 for a
            // new plan, which the lookup receives as the id to skip.
            if (!_component.Settings.DisableEqualsMediaPlanNameCheck && _component.DataAccessor.MediaplanNameExists(_mediaplanId, MediaPlanName))
            {
                MessageBox.Show(Resources.Str_EqualsMediaPlanName, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Equal From and To dates pass.
            if (PeriodFrom > PeriodTo)
            {
                MessageBox.Show(Resources.Str_BadMediaplanPeriod, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (MediaNetwork == null)
            {
                MessageBox.Show(Resources.Str_NetworkRequired, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (DefaultTariffScale == null)
            {
                MessageBox.Show(Resources.Str_TariffScaleRequired, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Schedules.Count == 0)
            {
                MessageBox.Show(Resources.Str_NotSchedules, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ApplyNewCounterValueToSettings();

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void AddScheduleButton_Click(object sender, EventArgs e)
        {
            // On Cancel either selector returns without touching _schedules. Local takes a single
            // schedule preselected from the current first one; MultiLocal receives the whole
            // current list and returns the full new selection.
            switch(MediaPlanType)
            {
                case MediaPlanType.Local:
                    AdvancedScheduleSelector selector = new AdvancedScheduleSelector(_component, (List<Network>)NetworksComboBox.DataSource, MediaNetwork, _schedules.FirstOrDefault());
                    if (DialogResult.OK != selector.ShowDialog())
                    {
                        return;
                    }
                    _schedules.Clear();
                    _schedules.Add(selector.Schedule);
                break;

                case MediaPlanType.MultiLocal:
                    SchedulesPreset selectionForm = new SchedulesPreset(_component, MediaNetwork, (List<Network>)NetworksComboBox.DataSource, _schedules, true);
                    if (DialogResult.OK != selectionForm.ShowDialog())
                    {
                        return;
                    }
                    _schedules.Clear();
                    _schedules = selectionForm.GetSelectedItems();
                break;
            }
            
            UpdateSchedulesTable();
        }

        /// <summary>
        /// If no rows are selected, the dialog still opens but nothing is changed. Otherwise it
        /// preselects the first selected row's scale and applies the chosen scale to every selected
        /// row.
        /// </summary>
        private void EditScheduleButton_Click(object sender, EventArgs e)
        {
            if (DefaultTariffScale == null)
            {
                MessageBox.Show(Resources.Str_TariffScaleRequired, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            List<ScheduleView> schedules = GetSelectedSchedulesView();

            ChangeTariffScale changeTariffScale = new ChangeTariffScale((List< TariffScale >)TariffScalesComboBox.DataSource, schedules.Any() ? schedules.First().TariffScale : DefaultTariffScale);
            if (DialogResult.OK != changeTariffScale.ShowDialog())
            {
                return;
            }

            TariffScale selectedScale = changeTariffScale.GetSelectedScale();
            foreach (ScheduleView schedule in schedules)
            {
                schedule.TariffScale = selectedScale;
            }
            // ScheduleView raises no change notifications, so the grid is repainted by hand.
            SchedulesDataGridView.Invalidate();
        }

        private void RemoveScheduleButton_Click(object sender, EventArgs e)
        {
            List<ScheduleView> selectedSchedulesView = GetSelectedSchedulesView();
            List<Schedule> schedules = selectedSchedulesView.Select(x => x.Schedule).ToList();
            // An empty selection leaves the list and the table untouched.
            if(!schedules.Any())
                return;
            _schedules.RemoveAll(x => schedules.Contains(x));
            UpdateSchedulesTable();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            CheckScheduleEditButtonState();
        }

        private void CheckScheduleAddButtonState()
        {
            // Called only from OnNetworkIndexChanged, after the scale list is rebound.
            AddScheduleButton.Enabled = TariffScalesComboBox.SelectedIndex != -1 && !_isMediaplanCardEdit;
        }
        private void CheckScheduleEditButtonState()
        {
            bool enabled = GetFirstSelectedSchedule() != null;
            EditScheduleButton.Enabled = enabled && !_isMediaplanCardEdit;
            RemoveScheduleButton.Enabled = enabled && !_isMediaplanCardEdit;
        }

        /// <summary>
        /// Every call rebuilds the rows from _schedules. Building a ScheduleView writes the scale's
        /// Id into the Schedule, so in a new plan a rebuild replaces a scale picked with the edit
        /// button by the mapped default.
        /// </summary>
        private void UpdateSchedulesTable()
        {
            List<ScheduleView> schedules = new List<ScheduleView>();
            foreach (Schedule schedule in _schedules)
            {
                TariffScale default_scale = _isMediaplanCardEdit ? GetTariffScale(schedule.TariffScaleId) : GetDefaultTariffScale(schedule.Id);
                schedules.Add(new ScheduleView(schedule, default_scale));
            }
            // With generation off, only the designer columns appear; they bind to Name and
            // TariffScaleName by DataPropertyName.
            SchedulesDataGridView.AutoGenerateColumns = false;
            SchedulesDataGridView.DataSource = schedules;
            CheckScheduleEditButtonState();

            UpdateMediaplanTemplateName();
        }

        /// <summary>
        /// Uses the schedule's mapped scale, then falls back to the combo box selection. Example:
        /// schedule 7 is mapped to scale 3, but 3 is inactive, so the selected scale is used.
        /// </summary>
        private TariffScale GetDefaultTariffScale(int schedule_id)
        {
            ScheduleTariffScale default_tariff_scale = ScheduleTariffScales.FirstOrDefault(x => x.ScheduleId == schedule_id);
            if (default_tariff_scale == null)
            {
                return DefaultTariffScale;
            }
            return GetTariffScale(default_tariff_scale.TariffScaleId);
        }
        private TariffScale GetTariffScale(int tariff_scale_id)
        {
            TariffScale result = TariffScales.FirstOrDefault(x => x.Id == tariff_scale_id);
            return result ?? DefaultTariffScale;
        }

        /// <summary>
        /// Looks only at the first selected row, since selection is full-row.
        /// </summary>
        private Schedule GetFirstSelectedSchedule()
        {
            if (SchedulesDataGridView.SelectedRows.Count == 0)
            {
                return null;
            }
            ScheduleView view = SchedulesDataGridView.SelectedRows[0].DataBoundItem as ScheduleView;
            if (view == null)
            {
                return null;
            }
            return view.Schedule;
        }
        private List<ScheduleView> GetSelectedSchedulesView()
        {
            List<ScheduleView> result = new List<ScheduleView>();
            if (SchedulesDataGridView.SelectedRows.Count == 0)
            {
                return result;
            }
            for (int i = 0; i < SchedulesDataGridView.SelectedRows.Count; i++)
            {
                ScheduleView view = SchedulesDataGridView.SelectedRows[i].DataBoundItem as ScheduleView;
                if (view != null)
                {
                    result.Add(view);
                }
            }
            return result;
        }

        private void OnNetworkIndexChanged(object sender, EventArgs e)
        {
            // The name is rebuilt before the null check, so clearing the network also clears
            // "<NETWORK>".
            UpdateMediaplanTemplateName();

            if (MediaNetwork == null)
            {
                return;
            }
            List<TariffScale> tariff_scales = _component.DataAccessor.GetTariffScales(MediaNetwork, false);
            // Inactive or hidden scales are not offered.
            tariff_scales.RemoveAll(x => x.IsActive == false || x.Hidden);

            TariffScalesComboBox.DataSource = tariff_scales;
            TariffScalesComboBox.ValueMember = "Id";
            TariffScalesComboBox.DisplayMember = "Name";

            TariffScale default_tariff_scale = tariff_scales.FirstOrDefault(x => x.DefaultScale);
            // Without a scale flagged as default, the selection is left to data binding.
            if (default_tariff_scale != null)
            {
                DefaultTariffScale = default_tariff_scale;
            }
            // The schedules belonged to the previous network, so they are dropped.
            ClearSchedules();
            CheckScheduleAddButtonState();

            TrySetDefaultSchedule();
        }
        private void OnTariffScalesIndexChanged(object sender, EventArgs e)
        {
            UpdateMediaplanTemplateName();
        }

        private void OnUserNameTextChanged(object sender, EventArgs e)
        {
            UpdateMediaplanTemplateName();
        }

        private void MediaplanTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Local and MultiLocal keep different numbers of schedules, so a type change starts
            // from an empty list.
            ClearSchedules();

            TrySetDefaultSchedule();
        }
        private void ClearSchedules()
        {
            _schedules.Clear();
            UpdateSchedulesTable();
        }

        private void UpdateMediaplanTemplateName()
        {
            // In edit mode the name box holds the typed name, which must not be overwritten.
            if(_isMediaplanCardEdit)
                return;

            string nameTemplate = _component.Settings.MpNameTemplate;
            if (string.IsNullOrEmpty(nameTemplate))
            {
                // Without a template, the untrimmed user text is the whole name.
                MediaplanNameTextBox.Text = CustonTextTextBox.Text;
                return;
            }
            string userMediaplanName = (CustonTextTextBox.Text ?? string.Empty).Trim();
            string traiffScaleName = DefaultTariffScale == null ? string.Empty : DefaultTariffScale.Name;
            string networktName = MediaNetwork == null ? string.Empty : MediaNetwork.Name;

            // Every token ends with '>', so "<COUNTER>" does not match inside "<COUNTER2>" and
            // "<MM>" does not match inside "<MM_NAME>". Counter 7 gives "7", "07", "007" and
            // "0007". Date tokens use the current clock, and "MMMM" uses the current culture's
            // month name.
            string resultMediaplanName = new StringBuilder(nameTemplate).
                Replace("<USER_TEXT>", userMediaplanName).
                Replace("<COUNTER>", _newCounterValue.ToString()).
                Replace("<COUNTER2>", _newCounterValue.ToString("00")).
                Replace("<COUNTER3>", _newCounterValue.ToString("000")).
                Replace("<COUNTER4>", _newCounterValue.ToString("0000")).
                Replace("<COV_NAME>", _covenanteeName).
                Replace("<TS_NAME>", traiffScaleName).
                Replace("<NETWORK>", networktName).
                Replace("<DD>", DateTime.Now.Day.ToString("00")).
                Replace("<MM>", DateTime.Now.Month.ToString("00")).
                Replace("<MM_NAME>", DateTime.Now.ToString("MMMM")).
                Replace("<YY>", DateTime.Now.ToString("yy")).
                Replace("<YYYY>", DateTime.Now.Year.ToString("0000")).
                ToString();

            MediaplanNameTextBox.Text = resultMediaplanName;
        }

        private void ApplyNewCounterValueToSettings()
        {
            if(_isMediaplanCardEdit)
                return;

            // Re-reads the stored value rather than reusing the one shown. If the store moved from
            // 41 to 42 while the dialog was open, 43 is saved, and the rebuild below makes
            // MediaPlanName carry 43.
            _newCounterValue = _component.Settings.GetMediaPlanNameTemplateCounter(_component.DataAccessor) + 1;
            _component.Settings.SaveMediaPlanNameTemplateCounter(_component.DataAccessor, _newCounterValue);

            UpdateMediaplanTemplateName();
        }

        /// <summary>
        /// The comment box is read-only, so this dialog is where the user edits the comment. Any
        /// result other than Cancel copies the text back.
        /// </summary>
        private void CommentButton_Click(object sender, EventArgs e)
        {
            EditCommentForm EditCommentForm = new EditCommentForm();
            EditCommentForm.CommentText = Comment;
            if (DialogResult.Cancel == EditCommentForm.ShowDialog())
            {
                return;
            }
            Comment = EditCommentForm.CommentText;
        }
        #endregion

        #region Nested classes
        /// <summary>
        /// Wraps a Schedule as a grid row; Name and TariffScaleName match the columns'
        /// DataPropertyName values.
        /// </summary>
        class ScheduleView
        {
            private Schedule _schedule;
            private TariffScale _tariffScale;

            public ScheduleView(Schedule schedule, TariffScale tariff_scale)
            {
                Schedule = schedule;
                TariffScale = tariff_scale;
            }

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

            public TariffScale TariffScale
            {
                get { return _tariffScale; }
                set 
                { 
                    _tariffScale = value;
                    // Writes the scale into the Schedule itself, so the change reaches the objects
                    // in _schedules that the caller reads.
                    _schedule.TariffScaleId = _tariffScale.Id;
                }
            }
        }
        #endregion
    }
}
