/*
 * Edits one Daypart in a dialog: its name, start and end time (each picked as an hour and a
 * minute), which block types are shown, whether empty rows and columns are hidden, and which
 * weekdays apply. The constructor builds the controls, fills the hour and minute lists, then
 * copies the model into them. OK validates every field before writing anything back into Daypart.
 * A start of 00:00 and an end of 23:59 are stored as null, and a null time is shown as those
 * values. The Workdays and Weekends boxes are kept in step with the single-day boxes through a
 * shared flag that stops their CheckedChanged handlers from reacting to each other.
 */
using System;
using System.Windows.Forms;

using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public partial class DaypartEditForm : Form
    {
        /// <summary>
        /// Set while a handler changes other checkboxes in code, so their CheckedChanged handlers
        /// return at once instead of firing back into the handler that is still running.
        /// </summary>
        private bool _ignoreChecboxsEvents;
        /// <summary>
        /// The plan whose BeginDate and EndDate bound the check in MediaplanDateIntersection.
        /// </summary>
        private readonly MediaPlan _mediaPlan;

        /// <summary>
        /// In edit mode this is the caller's own instance, so a successful OK changes that object
        /// directly.
        /// </summary>
        public Daypart Daypart { get; set; }

        /// <summary>
        /// A null daypart means create mode with a fresh Daypart. Initialize must run before
        /// UpdateViewFromModel, because setting SelectedIndex on a combo box that has no items yet
        /// would throw. Read-only mode disables the controls after the values are loaded and leaves
        /// Cancel usable, so the dialog can still be closed.
        /// </summary>
        public DaypartEditForm(MediaPlan media_plan, Daypart daypart = null, bool read_only = false)
        {
            InitializeComponent();

            _mediaPlan = media_plan;
            var create_mode = daypart == null;
            Daypart = create_mode ? new Daypart() : daypart;
            Initialize(create_mode);
            UpdateViewFromModel();

            if (read_only)
                DisableAllControls();
        }

        private void Initialize(bool create_mode)
        {
            Text = create_mode ? Resources.Str_DaypartEditFormNewTitle : Resources.Str_DaypartEditFormEditTitle;

            // Items are "0" to "23" and "0" to "59", so an item's index equals its value. For
            // example, 7 sits at index 7 as "7". This lets UpdateViewFromModel use a time
            // component as SelectedIndex and lets UpdateModelFromView parse Text back into a
            // number.
            for (var index = 0; index < 24; index++)
            {
                _startTimeHourComboBox.Items.Add(index.ToString());
                _endTimeHourComboBox.Items.Add(index.ToString());
            }

            for (var index = 0; index < 60; index++)
            {
                _startTimeMinuteComboBox.Items.Add(index.ToString());
                _endTimeMinuteComboBox.Items.Add(index.ToString());
            }

            // A null start shows as 00:00 and a null end as 23:59, the same values that
            // UpdateModelFromView turns back into null.
            if (Daypart.TimeStart == null)
            {
                _startTimeHourComboBox.SelectedIndex = 0;
                _startTimeMinuteComboBox.SelectedIndex = 0;
            }

            if (Daypart.TimeEnd == null)
            {
                _endTimeHourComboBox.SelectedIndex = 23;
                _endTimeMinuteComboBox.SelectedIndex = 59;
            }
        }

        private void DisableAllControls()
        {
            _nameTextBox.Enabled = false;

            _startTimeHourComboBox.Enabled = false;
            _startTimeMinuteComboBox.Enabled = false;
            _endTimeHourComboBox.Enabled = false;
            _endTimeMinuteComboBox.Enabled = false;

            _advertisingBlocksBtn.Enabled = false;
            _newsBlocksBtn.Enabled = false;
            _showBlocksBtn.Enabled = false;
            _musicBlocksBtn.Enabled = false;
            _untypedBlocksBtn.Enabled = false;

            _mondayCheckBox.Enabled = false;
            _tuesdayCheckBox.Enabled = false;
            _wednesdayCheckBox.Enabled = false;
            _thursdayCheckBox.Enabled = false;
            _fridayCheckBox.Enabled = false;
            _saturdayCheckBox.Enabled = false;
            _sundayCheckBox.Enabled = false;
            _workdaysCheckBox.Enabled = false;
            _weekendsCheckBox.Enabled = false;

            _okButton.Enabled = false;
        }

        /// <summary>
        /// Times are set only when non-null, so the defaults chosen in Initialize remain for open
        /// bounds. Hours and Minutes are the components of the TimeSpan, so 6:30 selects index 6
        /// and index 30.
        /// </summary>
        private void UpdateViewFromModel()
        {
            _nameTextBox.Text = Daypart.Name;
            if (Daypart.TimeStart != null)
            {
                _startTimeHourComboBox.SelectedIndex = Daypart.TimeStart.Value.Hours;
                _startTimeMinuteComboBox.SelectedIndex = Daypart.TimeStart.Value.Minutes;
            }
            if (Daypart.TimeEnd != null)
            {
                _endTimeHourComboBox.SelectedIndex = Daypart.TimeEnd.Value.Hours;
                _endTimeMinuteComboBox.SelectedIndex = Daypart.TimeEnd.Value.Minutes;
            }

            _advertisingBlocksBtn.Checked = Daypart.CheckBlockType(GridBlockType.Advertisement);
            _newsBlocksBtn.Checked = Daypart.CheckBlockType(GridBlockType.News);
            _showBlocksBtn.Checked = Daypart.CheckBlockType(GridBlockType.Show);
            _musicBlocksBtn.Checked = Daypart.CheckBlockType(GridBlockType.Music);
            _untypedBlocksBtn.Checked = Daypart.CheckBlockType(GridBlockType.Undefined);

            _onlyFilledRowsBtn.Checked = Daypart.HideEmptyRows;
            _onlyFilledColumnsBtn.Checked = Daypart.HideEmptyColumns;

            _mondayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Monday);
            _tuesdayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Tuesday);
            _wednesdayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Wednesday);
            _thursdayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Thursday);
            _fridayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Friday);
            _saturdayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Saturday);
            _sundayCheckBox.Checked = Daypart.CheckWeekDay(DayOfWeek.Sunday);
            // Workdays is ticked only when all five weekdays are set, and Weekends only when both
            // weekend days are set.
            _workdaysCheckBox.Checked =
                Daypart.CheckWeekDay(DayOfWeek.Monday) &&
                Daypart.CheckWeekDay(DayOfWeek.Tuesday) &&
                Daypart.CheckWeekDay(DayOfWeek.Wednesday) &&
                Daypart.CheckWeekDay(DayOfWeek.Thursday) &&
                Daypart.CheckWeekDay(DayOfWeek.Friday);
            _weekendsCheckBox.Checked =
                Daypart.CheckWeekDay(DayOfWeek.Saturday) &&
                Daypart.CheckWeekDay(DayOfWeek.Sunday);
        }

        /// <summary>
        /// Returns false at the first invalid field, after focusing it and showing a message. No
        /// field of Daypart is written until all checks pass, so a rejected OK leaves the model as
        /// it was. Text is parsed rather than SelectedIndex, so a value typed into the box is
        /// accepted when it is in range; for example, "07" parses to 7.
        /// </summary>
        private bool UpdateModelFromView()
        {
            if (string.IsNullOrWhiteSpace(_nameTextBox.Text))
            {
                _nameTextBox.Focus();
                MessageBox.Show(Resources.Str_DaypartError_EmptyName);
                return false;
            }

            int hour;
            if (!int.TryParse(_startTimeHourComboBox.Text, out hour) || hour < 0 || hour > 23)
            {
                _startTimeHourComboBox.Focus();
                MessageBox.Show(Resources.Str_DaypartError_NumberFormatError);
                return false;
            }

            int minute;
            if (!int.TryParse(_startTimeMinuteComboBox.Text, out minute) || minute < 0 || minute > 59)
            {
                _startTimeMinuteComboBox.Focus();
                MessageBox.Show(Resources.Str_DaypartError_NumberFormatError);
                return false;
            }

            int end_hour;
            if (!int.TryParse(_endTimeHourComboBox.Text, out end_hour) || end_hour < 0 || end_hour > 23)
            {
                _endTimeHourComboBox.Focus();
                MessageBox.Show(Resources.Str_DaypartError_NumberFormatError);
                return false;
            }

            int end_minute;
            if (!int.TryParse(_endTimeMinuteComboBox.Text, out end_minute) || end_minute < 0 || end_minute > 59)
            {
                _endTimeMinuteComboBox.Focus();
                MessageBox.Show(Resources.Str_DaypartError_NumberFormatError);
                return false;
            }

            Daypart.Name = _nameTextBox.Text;
            // For example, 0:00 gives a null start and 6:30 gives 6 h 30 min. An end of 23:59
            // gives null, and 22:15 gives 22 h 15 min.
            Daypart.TimeStart = hour == 0 && minute == 0 ? (TimeSpan?)null : TimeSpan.FromHours(hour) + TimeSpan.FromMinutes(minute);
            Daypart.TimeEnd = end_hour == 23 && end_minute == 59 ? (TimeSpan?)null : TimeSpan.FromHours(end_hour) + TimeSpan.FromMinutes(end_minute);

            Daypart.SetBlockType(GridBlockType.Advertisement, _advertisingBlocksBtn.Checked);
            Daypart.SetBlockType(GridBlockType.News, _newsBlocksBtn.Checked);
            Daypart.SetBlockType(GridBlockType.Show, _showBlocksBtn.Checked);
            Daypart.SetBlockType(GridBlockType.Music, _musicBlocksBtn.Checked);
            Daypart.SetBlockType(GridBlockType.Undefined, _untypedBlocksBtn.Checked);

            Daypart.HideEmptyRows = _onlyFilledRowsBtn.Checked;
            Daypart.HideEmptyColumns = _onlyFilledColumnsBtn.Checked;

            Daypart.SetWeekDay(DayOfWeek.Monday, _mondayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Tuesday, _tuesdayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Wednesday, _wednesdayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Thursday, _thursdayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Friday, _fridayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Saturday, _saturdayCheckBox.Checked);
            Daypart.SetWeekDay(DayOfWeek.Sunday, _sundayCheckBox.Checked);
            return true;
        }

        /// <summary>
        /// True when the date lies in the plan's range, with both ends included. A date equal to
        /// BeginDate or EndDate counts as inside.
        /// </summary>
        private bool MediaplanDateIntersection(DateTime date)
        {
            if (_mediaPlan.BeginDate > date)
                return false;
            if (_mediaPlan.EndDate < date)
                return false;
            return true;
        }

        /// <summary>
        /// On invalid input the dialog stays open with focus on the offending field.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!UpdateModelFromView())
                return;
            
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Daypart is left unchanged, because only OkButton_Click writes to it.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Without the flag, setting Monday would run AnyWorkDayCheckBox_CheckedChanged while
        /// Tuesday is still unticked. That handler would untick Workdays, which would re-enter this
        /// handler partway through the loop.
        /// </summary>
        private void WorkdaysCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreChecboxsEvents)
                return;

            _ignoreChecboxsEvents = true;
            _mondayCheckBox.Checked = _workdaysCheckBox.Checked;
            _tuesdayCheckBox.Checked = _workdaysCheckBox.Checked;
            _wednesdayCheckBox.Checked = _workdaysCheckBox.Checked;
            _thursdayCheckBox.Checked = _workdaysCheckBox.Checked;
            _fridayCheckBox.Checked = _workdaysCheckBox.Checked;
            _ignoreChecboxsEvents = false;
        }

        private void WeekendsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreChecboxsEvents)
                return;

            _ignoreChecboxsEvents = true;
            _saturdayCheckBox.Checked = _weekendsCheckBox.Checked;
            _sundayCheckBox.Checked = _weekendsCheckBox.Checked;
            _ignoreChecboxsEvents = false;
        }

        /// <summary>
        /// The value is true only when all five weekdays are checked. Unticking Friday, for
        /// example, unticks Workdays while the flag keeps the other days as they are.
        /// </summary>
        private void AnyWorkDayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreChecboxsEvents)
                return;

            var any_weekdays_checked = 
                _mondayCheckBox.Checked && 
                _tuesdayCheckBox.Checked && 
                _wednesdayCheckBox.Checked && 
                _thursdayCheckBox.Checked && 
                _fridayCheckBox.Checked;

            _ignoreChecboxsEvents = true;
            _workdaysCheckBox.Checked = any_weekdays_checked;
            _ignoreChecboxsEvents = false;
        }

        /// <summary>
        /// Weekends follows the pair. Unticking Sunday unticks Weekends, and the flag stops that
        /// change from clearing Saturday.
        /// </summary>
        private void AnyWeekendCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreChecboxsEvents)
                return;
            
            _ignoreChecboxsEvents = true;
            _weekendsCheckBox.Checked = _saturdayCheckBox.Checked && _sundayCheckBox.Checked;
            _ignoreChecboxsEvents = false;
        }
    }
}
