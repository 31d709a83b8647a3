/*
 * Edits a PeriodicTimeSettings object through WinForms controls. Assigning TunableSettings keeps
 * that object and copies its fields into the controls, and reading it writes the controls back
 * into the same object and returns it. On each tick of tmrInfo, every 1000 ms, the controls are
 * copied into a fresh settings object and its description is shown in lblInfo. The change handlers
 * show or hide the dependent panels and keep each end picker's MinDate at its start picker's
 * value.
 */
using System;
using System.Windows.Forms;

namespace Scheduler {
  public partial class PeriodicTimeEditor : UserControl, Solrovan.ITunable {

    private PeriodicTimeSettings tunable;    

    public PeriodicTimeEditor() {
      InitializeComponent();

    }

    private void Clear() {      
    }

    /// <summary>
    /// The getter returns null while no settings are loaded. The setter ignores the same reference
    /// and any value that is not a PeriodicTimeSettings, null included.
    /// </summary>
    public object TunableSettings {
      get {
        return GetTunable(tunable);
      }
      set {
        if (((object)tunable == value || !(value is PeriodicTimeSettings))) return;        
        SetTunable((PeriodicTimeSettings)value);
      }
    }

    /// <summary>
    /// Returns the time of day with the millisecond part removed, e.g. 10:15:30.250 becomes
    /// 10:15:30.
    /// </summary>
    private TimeSpan TimeSpanFromDateTimePicker(DateTimePicker pick) {
      var r = pick.Value.TimeOfDay;
      r = r - new TimeSpan(0, 0, 0, 0, r.Milliseconds);
      return r;
    }

    private void SetTunable(PeriodicTimeSettings value) {
      tunable = value;

      // уборка полей контрола
      if (tunable == null) {
        Clear();
        return;
      }

      chkCheckMissedEvents.Checked = tunable.CheckMissedEvents;
      // Index 0 means every day and index 1 means chosen weekdays; GetTunable reads the index back
      // the same way.
      var ind = tunable.Everyday ? 0 : 1;
      cmbPeriodicityStartingMethod.SelectedIndex = ind;

      ind = tunable.OnceInDay ? 0 : 1;
      cmbDuringTheDayStartingMethod.SelectedIndex = ind;

      chkSu.Checked = tunable.Sunday;
      chkMo.Checked = tunable.Monday;
      chkTu.Checked = tunable.Tuesday;
      chkWe.Checked = tunable.Wednesday;
      chkTh.Checked = tunable.Thursday;
      chkFr.Checked = tunable.Friday;
      chkSa.Checked = tunable.Saturday;

      tStartTime.Value = DateTime.Now.Date.Add(tunable.StartTime);

      // The combo index is the TimeUnits value minus one. Setting it runs
      // cmbCount_SelectedIndexChanged, which sets numCount.Maximum before the count is assigned,
      // so a count within the new unit's range is accepted.
      cmbCount.SelectedIndex = (int)tunable.EveryUnits - 1;
      numCount.Value = tunable.EveryCount;

      // Both bounds at zero means the whole day.
      chkAllDay.Checked = tunable.PeriodFrom.TotalHours==0 && tunable.PeriodTo.TotalHours==0;

      tPeriodWith.Value = DateTime.Now.Date.Add(tunable.PeriodFrom);

      var tpt = DateTime.Now;
      var tpt2 = tpt.Date;
      var dpt = tpt2.Add(tunable.PeriodTo);
      // Setting tPeriodWith above moved tPeriodTo.MinDate to that time, so only a later end time
      // is assigned; an end equal to the start leaves the picker's previous value.
      if (dpt > tPeriodTo.MinDate) tPeriodTo.Value = dpt;
      // A start date at or before the picker's minimum is shown as the current time.
      dPeriodWith.Value = tunable.WorksFrom <= dPeriodWith.MinDate ? DateTime.Now : tunable.WorksFrom;
      
      if ( tunable.WorksTo > dPeriodTo.MinDate)
        dPeriodTo.Value = tunable.WorksTo;
      // DateTime.MinValue stands for no end date and leaves the box unchecked.
      dPeriodTo.Checked = tunable.WorksTo != DateTime.MinValue;
      
      WaitAfterProgramStart.Value = DateTime.Now.Date + tunable.PauseAfterProgramStart;
      
    }

    private PeriodicTimeSettings GetTunable(PeriodicTimeSettings value) {
      if (value == null) return null;

      value.CheckMissedEvents = chkCheckMissedEvents.Checked;
      value.Everyday = cmbPeriodicityStartingMethod.SelectedIndex == 0;
      value.OnceInDay = cmbDuringTheDayStartingMethod.SelectedIndex == 0;
      value.Sunday = chkSu.Checked;
      value.Monday = chkMo.Checked;
      value.Tuesday = chkTu.Checked;
      value.Wednesday = chkWe.Checked;
      value.Thursday = chkTh.Checked;
      value.Friday = chkFr.Checked;
      value.Saturday = chkSa.Checked;
      value.StartTime = TimeSpanFromDateTimePicker(tStartTime);
      value.EveryCount = Convert.ToInt32(numCount.Value);
      value.EveryUnits = (TimeUnits)(cmbCount.SelectedIndex + 1);

      // All-day stores both bounds as zero, the form SetTunable checks for.
      value.PeriodFrom = chkAllDay.Checked ? TimeSpan.Zero : TimeSpanFromDateTimePicker(tPeriodWith);
      value.PeriodTo = chkAllDay.Checked ? TimeSpan.Zero : TimeSpanFromDateTimePicker(tPeriodTo);

      value.WorksFrom = dPeriodWith.Value;
      if (dPeriodTo.Checked) 
        value.WorksTo = dPeriodTo.Value;
      else
        value.WorksTo = DateTime.MinValue;

      value.PauseAfterProgramStart = TimeSpanFromDateTimePicker(WaitAfterProgramStart);
      return value;
    }

    /// <summary>
    /// When all-day is turned off, both pickers restart at today's midnight. tPeriodWith is set
    /// first, so tPeriodTo's MinDate already allows the same value.
    /// </summary>
    private void chkAllDay_CheckedChanged(object sender, EventArgs e) {
      tPeriodWith.Enabled = !chkAllDay.Checked;
      tPeriodTo.Enabled = !chkAllDay.Checked;
      if (!chkAllDay.Checked) {
        tPeriodWith.Value = DateTime.Now.Date;
        tPeriodTo.Value = DateTime.Now.Date;
      }
    }

    private void cmbPeriodicityStartingMethod_SelectedIndexChanged(object sender, EventArgs e) {

      panWeekDays.Visible = cmbPeriodicityStartingMethod.SelectedIndex == 1;
    }

    private void cmbDuringTheDayStartingMethod_SelectedIndexChanged(object sender, EventArgs e) {

      var isPeriodic = cmbDuringTheDayStartingMethod.SelectedIndex == 1;
      panEvery.Enabled = panEvery.Visible = isPeriodic;
      panTimerange.Enabled = panTimerange.Visible = isPeriodic;
      panOneTime.Enabled = panOneTime.Visible = !isPeriodic;
    }

    private void dPeriodWith_ValueChanged(object sender, EventArgs e) {
      dPeriodTo.MinDate=dPeriodWith.Value;
    }

    /// <summary>
    /// This handler is also attached to WaitAfterProgramStart.ValueChanged, though it reads only
    /// tPeriodWith.
    /// </summary>
    private void tPeriodWith_ValueChanged(object sender, EventArgs e) {
      tPeriodTo.MinDate = tPeriodWith.Value;
    }

    private void tmrInfo_Tick(object sender, EventArgs e) {
      lblInfo.Text = PeriodicTimeSettings.GetDescription(GetTunable(new PeriodicTimeSettings()));
    }

    /// <summary>
    /// Caps the count at one day minus one unit: 23 hours, 1439 minutes or 86399 seconds. An index
    /// of -1 matches no case and keeps the old maximum.
    /// </summary>
    private void cmbCount_SelectedIndexChanged(object sender, EventArgs e) {
      switch ((TimeUnits) (cmbCount.SelectedIndex+1)){
        case TimeUnits.Hours:
          numCount.Maximum = 23;
          break;
        case TimeUnits.Minutes:
          numCount.Maximum = 23 * 60+59;
          break;
        case TimeUnits.Seconds:
          numCount.Maximum = 23 * 60 * 60 + 59*60+59;
          break;
      }
      
    }

    private void lblTime_Click(object sender, EventArgs e) {

    }
  }
}
