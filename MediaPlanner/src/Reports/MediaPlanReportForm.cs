/*
 * Collects the period, schedule, report version and output options for a media plan report and
 * passes them to a MediaPlanReport that the dialog creates and then forwards its interface calls
 * to. The plan constructor chains to the component constructor, so the version list and the stored
 * check-box values are in place before the plan's dates, names, schedules and output application
 * are filled in. The date handlers write each picker change straight back into the plan, and when
 * the report is limited to one month they pull the other picker into the same month. Accept checks
 * the period, copies the check boxes into the report and stores them in the component's settings
 * node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using System.Xml;
using MediaPlanner.DataAccess;
using MediaPlanner.Properties;

using MediaPlanner.Forms;
namespace MediaPlanner.Reports
{
    public partial class MediaPlanReportForm : Form, IReportParams, IDialogReportParams, IMediaPlanEditor
    {
        public MediaPlanReport MediaPlanReport { get; private set; }

        private MediaPlannerControl CurrentComponent;
        /// <summary>
        /// Prefix of every settings key; the keys are built as this prefix, a backslash and one
        /// entry of SettingsThing, such as MediaPlanReportForm\AddDiscount.
        /// </summary>
        private string SettingsPath = "MediaPlanReportForm";
        /// <summary>
        /// Index order is fixed: 0 discounts, 1 roll info, 2 empty cells, 3 empty rows;
        /// LoadSettings and SaveSettings both rely on it.
        /// </summary>
        string[] SettingsThing = new string[] {"AddDiscount", "AddRollInfo", "ViewEmptyCells", "ViewEmptyRows"};

        /// <summary>
        /// Leaves MediaPlanReport unset; only the plan constructor below creates it.
        /// </summary>
        public MediaPlanReportForm(MediaPlannerControl component)
        {
            InitializeComponent();
            CurrentComponent = component;
            FillLocaleVersions();
            LoadSettings();
        }

        public MediaPlanReportForm(MediaPlannerControl component, MediaPlan mediaPlan, ReportTypes report_type)
            : this(component)
        {
            Text = AvailableReports.GetReportByType(report_type).Name;            
            // Must come before the picker assignments, because setting each picker's Value fires
            // its handler, which writes the date back into MediaPlanReport.Mediaplan.
            MediaPlanReport = new MediaPlanReport(component, mediaPlan);
            beginDatePicker.Value = mediaPlan.BeginDate;
            endDatePicker.Value = mediaPlan.EndDate;
            covenanteeTextBox.Text = mediaPlan.Covenantee.Name;
            mediaPlanTextBox.Text = mediaPlan.Name;
            FillSchedulesList(mediaPlan);
            // Runs after Text is set, because the template search compares template names with the
            // dialog title.
            SetUnloadAppType();
        }

        /// <summary>
        /// Without a settings node nothing is read; a key that returns null leaves its check box at
        /// the designer default.
        /// </summary>
        private void LoadSettings()
        {
            ExternalSettings settings = CurrentComponent.SettingsNode;
            if (settings == null)
                return;

            object temp = settings.GetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[0]));
            if (temp != null) addDiscountsCheckBox.Checked = Convert.ToBoolean(temp);
            temp = settings.GetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[1]));
            if (temp != null) addRollInfoCheckBox.Checked = Convert.ToBoolean(temp);
            temp = settings.GetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[2]));
            if (temp != null) viewEmptyCells.Checked = Convert.ToBoolean(temp);
            temp = settings.GetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[3]));
            if (temp != null) viewEmptyRows.Checked = Convert.ToBoolean(temp);
        }

        /// <summary>
        /// The empty-cell and empty-row flags are written only when the chosen output differs from
        /// excel, so the false values forced for excel do not replace the last stored choice.
        /// </summary>
        private void SaveSettings()
        {
            ExternalSettings settings = CurrentComponent.SettingsNode;
            if (settings == null)
                return;

            settings.SetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[0]), Convert.ToInt32(addDiscountsCheckBox.Checked));
            settings.SetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[1]), Convert.ToInt32(addRollInfoCheckBox.Checked));
            if ((string)UnloadListTypes.SelectedItem != ApplicationTypes.excel.ToString())
            {
                settings.SetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[2]), Convert.ToInt32(viewEmptyCells.Checked));
                settings.SetValue(string.Format(@"{0}\{1}", SettingsPath, SettingsThing[3]), Convert.ToInt32(viewEmptyRows.Checked));
            }
        }

        /// <summary>
        /// OnVersionChanged is detached while the items are added and index 0 is selected; the
        /// constructor calls this before MediaPlanReport exists, and the handler would call
        /// ChangeVersion on it.
        /// </summary>
        private void FillLocaleVersions()
        {
            showVersions.SelectedIndexChanged -= OnVersionChanged;
            showVersions.Items.Add(Resources.Str_ManagerVersion);
            showVersions.Items.Add(Resources.Str_TrafficManagerVersion);
            showVersions.Items.Add(Resources.Str_BothVersion);

            showVersions.SelectedIndex = 0;
            showVersions.SelectedIndexChanged += OnVersionChanged;
        }

        #region IReportParams Members

        public bool IsDevided 
        {
            get { return MediaPlanReport.IsDevided; }
        }

        /// <summary>
        /// The report updates itself from the template first; any option it then reports as
        /// unavailable is disabled and unchecked, so a disabled box cannot pass true on accept.
        /// </summary>
        public void UpdateWindowParams(Report report)
        {
            MediaPlanReport.UpdateWindowParams(report);
            viewEmptyCells.Enabled = MediaPlanReport.HideEmptyCells;
            if (!viewEmptyCells.Enabled)
                viewEmptyCells.Checked = false;

            viewEmptyRows.Enabled = MediaPlanReport.HideEmptyRows;
            if (!viewEmptyRows.Enabled)
                viewEmptyRows.Checked = false;             
            addDiscountsCheckBox.Enabled = MediaPlanReport.ShowDiscounts;
            if (!addDiscountsCheckBox.Enabled)
                addDiscountsCheckBox.Checked = false;
        }

        public string GetValue(string key)
        {
            return MediaPlanReport.GetValue(key);
        }

        /// <summary>
        /// Joins the dialog title, covenantee name and plan name with underscores, e.g. "Plan",
        /// "Client", "May" gives "Plan_Client_May".
        /// </summary>
        public string ReportName 
        {
            get { 
                return string.Format(@"{0}_{1}_{2}", Text, MediaPlanReport.Mediaplan.Covenantee.Name, MediaPlanReport.Mediaplan.Name);
            }
        }
        #endregion
        #region IDialogReportParams Members


        public Dictionary<string, XmlDocument> GetTable()
        {
            return MediaPlanReport.GetTable();
        }

        public Phonogram GetPhonogram(int number)
        {
            return MediaPlanReport.GetPhonogram(number);
        }

        public decimal GetBlockPureCost(GridBlock block)
        {
            return MediaPlanReport.GetBlockPureCost(block);
        }
        #endregion       

        #region Event handlers
        /// <summary>
        /// A begin date after the end date puts an error on the end picker and leaves DialogResult
        /// unset, so the dialog stays open; equal dates pass. The options are copied and saved
        /// before DialogResult OK closes the modal dialog.
        /// </summary>
        private void acceptButton_Click(object sender, EventArgs e)
        {
            if (beginDatePicker.Value > endDatePicker.Value)
            {
                eP.SetError(endDatePicker, Resources.Str_DatesPeriodIsIncorrect);                
                return;
            }
            MediaPlanReport.HideEmptyCells = viewEmptyCells.Checked;
            MediaPlanReport.HideEmptyRows = viewEmptyRows.Checked;
            MediaPlanReport.ShowDiscounts = addDiscountsCheckBox.Checked;
            MediaPlanReport.ShowRollInfo = addRollInfoCheckBox.Checked;
            SaveSettings();
            DialogResult = DialogResult.OK;
        }
       
        DialogResult IDialogReportParams.ShowDialog()
        {
           return ShowDialog();
        }

        /// <summary>
        /// The index follows the order in FillLocaleVersions: 0 manager, 1 traffic manager, 2 both;
        /// setting it fires OnVersionChanged.
        /// </summary>
        public void SetVersion(int version)
        {
            showVersions.SelectedIndex = version;
        }

        /// <summary>
        /// Binds the list of application names, then takes the first report template whose Name
        /// equals the dialog title. For an excel template both empty-view boxes are disabled and
        /// unchecked; with no matching template the boxes stay enabled and the combo keeps its
        /// default selection.
        /// </summary>
        private void SetUnloadAppType()
        {
            UnloadListTypes.DataSource = 
                Applications.GetApplications().Select(x => x.ApplicationName).ToList();
            var templates = CurrentComponent.DataAccessor.GetReportTemplates();
            foreach (var template in templates)
            {
                if (template.Name == Text)
                {
                    viewEmptyCells.Enabled = (template.ActiveApplication.ApplicationType != ApplicationTypes.excel);
                    viewEmptyRows.Enabled = (template.ActiveApplication.ApplicationType != ApplicationTypes.excel);
                    if (template.ActiveApplication.ApplicationType == ApplicationTypes.excel)
                        viewEmptyCells.Checked = viewEmptyRows.Checked = false;
                    UnloadListTypes.SelectedItem = template.ActiveApplication.ApplicationName;
                    break;
                }
            }
        }

        /// <summary>
        /// For one-month reports the end is set to the last day of the begin month, e.g. a begin in
        /// February of a leap year gives an end on the 29th.
        /// </summary>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            if (!MediaPlanReport.ShowOneMonthOnly) return;
            endDatePicker.Value = new DateTime(beginDatePicker.Value.Year, beginDatePicker.Value.Month, DateTime.DaysInMonth(beginDatePicker.Value.Year, beginDatePicker.Value.Month));
        }
        /// <summary>
        /// Works on a copy of the plan's schedule items; multi-local plans get their root schedule
        /// prepared by the helper. If the list is still empty, the plan's own schedule becomes the
        /// only entry, so SelectedIndex 0 is always valid and its change event passes a schedule to
        /// the report.
        /// </summary>
        private void FillSchedulesList(MediaPlan plan)
        {
            List<Schedule> localSchedules = new List<Schedule>(plan.ScheduleItems);
            if (plan.PlanType == MediaPlanType.MultiLocal)
            {
                MediaPlannerControlHelper.PrepareRootScheduleForMultilocal(localSchedules, plan.Schedule);
            }
            if (localSchedules.Count == 0)
            {
                localSchedules.Add(plan.Schedule);
            }
            schedulesComboBox.ValueMember = "Id";
            schedulesComboBox.DisplayMember = "Name";
            schedulesComboBox.DataSource = localSchedules;
            schedulesComboBox.SelectedIndex = 0;
        }
        /// <summary>
        /// In one-month mode, moving the begin into another month sets the end to that month's last
        /// day, e.g. a begin of 15 April gives an end of 30 April. That assignment fires
        /// OnPeriodEndChanged, which then finds matching months and only stores the end date.
        /// </summary>
        private void OnPeriodBeginChanged(object sender, EventArgs e)
        {
            if (MediaPlanReport.ShowOneMonthOnly)
            {
                if (beginDatePicker.Value.Year != endDatePicker.Value.Year ||
                    beginDatePicker.Value.Month != endDatePicker.Value.Month)
                {
                    endDatePicker.Value = new DateTime(beginDatePicker.Value.Year, beginDatePicker.Value.Month, 
                        DateTime.DaysInMonth(beginDatePicker.Value.Year, beginDatePicker.Value.Month));
                }
            }

            // Only the date part is stored, without the picker's time of day.
            MediaPlanReport.Mediaplan.BeginDate = beginDatePicker.Value.Date;
        }

        /// <summary>
        /// In one-month mode, moving the end into another month moves the begin to the first day of
        /// that month; the nested begin handler then sees matching months.
        /// </summary>
        private void OnPeriodEndChanged(object sender, EventArgs e)
        {
            if (MediaPlanReport.ShowOneMonthOnly)
            {
                if (beginDatePicker.Value.Year != endDatePicker.Value.Year ||
                    beginDatePicker.Value.Month != endDatePicker.Value.Month)
                {
                    beginDatePicker.Value = new DateTime(endDatePicker.Value.Year, endDatePicker.Value.Month, 1);
                }
            }
            MediaPlanReport.Mediaplan.EndDate = endDatePicker.Value.Date;
        }

        private void OnVersionChanged(object sender, EventArgs e)
        {
            // Indexes 0 and 2 both map to version 0; only index 1 gives 1.
            MediaPlanReport.ChangeVersion(showVersions.SelectedIndex == 1 ? 1 : 0);
        }

        private void OnScheduleItemChanged(object sender, EventArgs e)
        {
            // During data binding the selection can be null or not a Schedule; such changes are
            // ignored.
            Schedule currentSchedule = schedulesComboBox.SelectedItem as Schedule;
            if (currentSchedule == null)
                return;
            MediaPlanReport.SetSchedule(currentSchedule);
        }
        #endregion
    }
}
