/*
 * Shows a read-only preview of the retranslation schedule in effect at a given moment.
 * LoadPlanInView builds the grid lines, collects active *.plan files keyed by start date, and
 * hands them to PlansUnion. PlansUnion uses DayPlanByDate to pick the matching day plan, then
 * calls UnionPlan to draw that day in full and to carry back the last interval of each earlier day
 * to midnight. UnionPlan also stores the drawn day in plandata, which PlansControl_IntervalAdding
 * later extends, so LoadPlanInView must have run first. The zoom menu items carry hour counts in
 * Tag, and ResetZoom keeps exactly one of them checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid {
    public partial class RetranslationPlanPreview : UserControl {

        #region Properties

        /// <summary>
        /// Rebuilt on each LoadPlanInView; holds at most the day that UnionPlan stores under the
        /// (int)DayType.All key.
        /// </summary>
        protected PlanData plandata;

        /// <summary>
        /// Set from PlansUnion; DayType.Other when no plan or day matches. If LoadPlanInView
        /// returns before PlansUnion, it keeps its previous value.
        /// </summary>
        public DayType CurrentDayType;

        /// <summary>
        /// Day and month of the matched day plan, or 0 when none matched.
        /// </summary>
        public int CurrentDay;
        public int CurrentMonth;

        /// <summary>
        /// Raised for duplicate plan start dates and also passed to RetranslationPlan.LoadPlan as
        /// its error callback.
        /// </summary>
        public event MessageHandler Error;
        /// <summary>
        /// Supplies the line objects used by PlansControl_IntervalAdding and the draw routine given
        /// to preview_plan.
        /// </summary>
        protected IPlanInformation _PlanInformation;
        private int _Zoom;

        /// <summary>
        /// Reads _Zoom, which starts at 0 and is written only by this setter. Menu clicks go
        /// straight to ResetZoom and leave it unchanged.
        /// </summary>
        public int Zoom {
            get {
                return _Zoom;
            }
            set {
                // Any value from 1 to 24 passes, but only 1, 2, 3, 4, 6, 8, 12 and 24 have a menu
                // item. For example, 5 is stored in _Zoom but finds no Tag, so preview_plan and
                // the checks stay as they were.
                if (value > 24 || value < 1) { throw new Exception("The value must be between 1 to 24"); }
                if (_Zoom != value) {
                    _Zoom = value;

                    foreach (ToolStripMenuItem item in mnuViewZoom.DropDownItems) {
                        // Tag holds a boxed int, so Equals compares by value; a reference
                        // comparison would never match.
                        if (item.Tag.Equals(_Zoom)) {
                            ResetZoom(item);
                            break;
                        }
                    }
                }
            }
        }

        public bool ViewTreeEditor {
            get {
                return preview_plan.TreeView;
            }
            set {
                mnuViewTreeEditor.Enabled = false;
                mnuViewTreeEditor.Checked = false;
            }
        }

        /// <summary>
        /// The setter sets the check and then runs the click handler. If tree view is also
        /// unchecked, that handler re-checks this item and leaves VisualView unchanged.
        /// </summary>
        public bool ViewVisualEditor {
            get {
                return preview_plan.VisualView;
            }
            set {
                mnuViewVisualEditor.Checked = value;
                mnuViewVisualEditor_Click(this, null);
            }
        }

        /// <summary>
        /// Splitter, EditorsSplitter and ScrollValue have no state of their own; they read and
        /// write preview_plan directly.
        /// </summary>
        public int Splitter {
            get {
                return preview_plan.Splitter;
            }
            set {
                preview_plan.Splitter = value;
            }
        }

        public int EditorsSplitter {
            get {
                return preview_plan.EditorsSplitter;
            }
            set {
                preview_plan.EditorsSplitter = value;
            }
        }

        public Point ScrollValue {
            get {
                return preview_plan.ScrollValue;
            }
            set {
                preview_plan.ScrollValue = value;
            }
        }

        #endregion

        public RetranslationPlanPreview() {

            InitializeComponent();

            // The preview is display-only. New intervals still reach plandata through
            // PlansControl_IntervalAdding if the grid raises that event.
            preview_plan.ReadOnly = true;
            mnuView.Text = Getting.EO("View", "Вид");
            mnuViewZoom.Text = Getting.EO("Zoom", "Масштаб");
            mnuViewTreeEditor.Text = Getting.EO("Tree editor", "Древовидный редактор");
            mnuViewVisualEditor.Text = Getting.EO("Visual editor", "Визуальный редактор");

            mnuSettings.Text = Getting.EO("Settings", "Настройки");
            mnuSettingsRowHeight.Text = Getting.EO("RowHeight...", "Высота строки...");

            // Each Tag is the hour count that ResetZoom unboxes with (int) and that the Zoom
            // setter matches against, so every zoom item needs an int Tag.
            mnu24.Text = Getting.EO("24 hour", "24 часа"); mnu24.Tag = 24;
            mnu12.Text = Getting.EO("12 hour", "12 часов"); mnu12.Tag = 12;
            mnu8.Text = Getting.EO("8 hour", "8 часов"); mnu8.Tag = 8;
            mnu6.Text = Getting.EO("6 hour", "6 часов"); mnu6.Tag = 6;
            mnu4.Text = Getting.EO("4 hour", "4 часа"); mnu4.Tag = 4;
            mnu3.Text = Getting.EO("3 hour", "3 часа"); mnu3.Tag = 3;
            mnu2.Text = Getting.EO("2 hour", "2 часа"); mnu2.Tag = 2;
            mnu1.Text = Getting.EO("1 hour", "1 час"); mnu1.Tag = 1;
            preview_plan.TreeView = false;
            preview_plan.VisualView = true;
        }

        /// <summary>
        /// Re-entry guard. ResetZoom changes the CheckState of sibling items, which raises
        /// CheckedChanged on each of them. Without this flag every change would call ResetZoom
        /// again.
        /// </summary>
        private bool update_zoom_checked;
        private void ZoomCheckedChanged(object sender, EventArgs e) {
            if (update_zoom_checked) {
                return;
            }

            // Clicking the already-checked item makes CheckOnClick uncheck it. ResetZoom below
            // checks it again, so one zoom level always stays selected.
            ToolStripMenuItem selected = ((ToolStripMenuItem)sender);
            ResetZoom(selected);

            mnuView.HideDropDown();
        }

        /// <summary>
        /// Pushes the Tag hours into preview_plan.Zoom, then unchecks every other item. The finally
        /// block clears the guard even if setting the zoom throws.
        /// </summary>
        private void ResetZoom(ToolStripMenuItem selected) {
            update_zoom_checked = true;
            try {

                preview_plan.Zoom = (int)selected.Tag;
                foreach (ToolStripMenuItem item in mnuViewZoom.DropDownItems) {
                    if (item != selected) {
                        item.CheckState = CheckState.Unchecked;
                    }
                }
                if (selected.CheckState != CheckState.Checked) {
                    selected.CheckState = CheckState.Checked;
                }

            } finally {
                update_zoom_checked = false;
            }
        }

        /// <summary>
        /// Turns an interval dropped onto the grid into plan data. The source info from the dropped
        /// interval's Tag is passed through the line object's CreateInterval. The result is
        /// inserted into the matching line and axis of plandata, keyed by its begin time.
        /// </summary>
        private void PlansControl_IntervalAdding(object sender, PlanGridLine.IntervalEventArgs e) {
            short day_id = e.PlanDayControl.DayID;
            if (plandata.Days.ContainsKey(day_id)) {
                // LineIndex -1 means the interval is not tied to a grid line.
                if (e.LineControl.LineIndex != -1) {
                    List<ILineObject> linesdata = _PlanInformation.GetLineObjects();
                    ILineObject lineobject = linesdata[e.LineControl.LineIndex];
                    PlanDayData plandaydata = plandata.Days[day_id];

                    IntervalData NewIId = (IntervalData)e.IntervalData.Tag;
                    ISourceInfo isrcinfo = (ISourceInfo)NewIId.MetaData;
                    ISourceInfo newsrcinfo = (ISourceInfo)((ILineData)lineobject).CreateInterval(isrcinfo);
                    IntervalData nidata = new IntervalData(newsrcinfo);
                    nidata.UserName = newsrcinfo.UserName;
                    nidata.Begin = e.IntervalData.Begin;

                    // This bound is checked only after CreateInterval has run, so an out-of-range
                    // index still calls it but stores nothing.
                    if (e.LineControl.LineIndex >= plandaydata.Lines.Count) { return; }
                    // Lines are matched by position: the LineIndex-th key in the key order of
                    // plandaydata.Lines is taken as the grid line.
                    string[] keys = new string[plandaydata.Lines.Count];
                    plandaydata.Lines.Keys.CopyTo(keys, 0);
                    LineData linedata = plandaydata.Lines[keys[e.LineControl.LineIndex]];
                    SortedList<TimeSpan, IntervalData> intervals = linedata.AxisData[e.IntervalData.AxisType];
                    // An interval already present at the same begin time is kept, and the new one
                    // is dropped without notice.
                    if (!intervals.ContainsKey(nidata.Begin)) {
                        intervals.Add(nidata.Begin, nidata);
                    }
                }
            }
        }

        /// <summary>
        /// Each call clears the grid and plandata before loading. Both out values stay null on
        /// every early return.
        /// </summary>
        public void LoadPlanInView(DateTime datetime, string path, IPlanInformation PlanInformation, Dictionary<string, LineTypeData> LinesNames, AxisData[] LineAxis, out string plan_name, out string plan_fullpath) {
            plan_name = null;
            plan_fullpath = null;
            _PlanInformation = PlanInformation;
            // With no plan information, the method returns before clearing anything, so the
            // previous view stays on screen.
            if (_PlanInformation == null) { return; }

            plandata = new PlanData();
            preview_plan.Clear();
            preview_plan.SetDayPlanType(DayType.All);

            //Create lines
            if (LinesNames != null) {
                foreach (string key in LinesNames.Keys) {
                    LineTypeData typedata = LinesNames[key];
                    // Null entries get no grid line, so grid line positions can differ from the
                    // order of LinesNames.
                    if (typedata == null) { continue; }

                    PlanGridLine line = preview_plan.AddLine(typedata);
                    line.EqualIntervalToTagMethod = RetranslationPlan.EqualIntervalToTag;
                }
            }

            //Load plans
            string[] files = Directory.GetFiles(path, "*.plan");
            // With no plan files, the grid keeps its empty lines and CurrentDayType keeps its
            // previous value.
            if (files.Length == 0) { return; }

            string name;
            bool active_status = false;
            DateTime startdate = DateTime.MinValue;
            SortedList<DateTime, string> plans_files = new SortedList<DateTime, string>(files.Length);
            foreach (string file in files) {
                RetranslationPlan.GetPlanItem(file, out name, out active_status, out startdate);
                // A plan starting exactly at datetime passes this test. DayPlanByDate later
                // excludes it, because it only accepts start dates strictly before datetime.
                if (!active_status || startdate > datetime) { continue; }
                // When start dates collide, the first file in Directory.GetFiles order is kept and
                // Error fires once for each later one.
                if (!plans_files.ContainsKey(startdate)) {
                    plans_files.Add(startdate, file);
                } else {
                    if (Error != null) {
                        Error("Plan with the same start date already exists");
                    }
                }
            }
            if (plans_files.Count == 0) { return; }
            preview_plan.DrawIntervalObject = PlanInformation.DrawInterval;
            CurrentDayType = PlansUnion(datetime, plans_files, preview_plan, out CurrentDay, out CurrentMonth, out plan_name);
            // Yields the path of the latest start date strictly before datetime. Example: with
            // starts on Jan 1 and Mar 1 and datetime Mar 1 00:00, the Jan 1 file is chosen; if
            // every start equals datetime, the path stays null.
            foreach (DateTime date in plans_files.Keys) {
                if (date >= datetime) { break; }
                plan_fullpath = plans_files[date];
            }

        }

        /// <summary>
        /// Draws the matched day in full, then steps back one day at a time for at most 365 days.
        /// For each earlier day it adds only its last interval per axis. It stops at the first day
        /// with no plan in effect or no matching day.
        /// </summary>
        private DayType PlansUnion(DateTime datetime, SortedList<DateTime, string> plans_files, PlanDay result, out int day_result, out int month_result, out string plan_name) {
            DayType rv = DayType.Other;
            day_result = 0;
            month_result = 0;
            plan_name = null;
            if (plans_files == null || plans_files.Count == 0) { return rv; }
            PlanData data = null;
            // data is passed by ref so DayPlanByDate reuses the loaded plan while the start date
            // stays the same, and loads a file only when the date moves into an earlier plan.
            PlanDayData first = DayPlanByDate(datetime, plans_files, ref data, Error);
            if (first == null || data == null) { return rv; }
            rv = PlanData.WeekDayEnumToBlockType(first.DayType);
            day_result = first.Day;
            month_result = first.Month;
            UnionPlan(first, result, true);
            plan_name = data.Name;

            for (int i = 0; i < 365; i++) {
                datetime = datetime.Subtract(new TimeSpan(1, 0, 0, 0));
                PlanDayData day = DayPlanByDate(datetime, plans_files, ref data, Error);
                if (day == null || data == null) { break; }
                UnionPlan(day, result, false);
            }

            return rv;
        }

        /// <summary>
        /// Uses the latest start date strictly below datetime; DateTime.MinValue stands for none,
        /// and the result is then null.
        /// </summary>
        private PlanDayData DayPlanByDate(DateTime datetime, SortedList<DateTime, string> plans_files, ref PlanData plan, MessageHandler onerror) {
            PlanDayData rv = null;
            DateTime startdate = DateTime.MinValue;
            foreach (DateTime date in plans_files.Keys) {
                if (date >= datetime) { break; }
                startdate = date;
            }
            if (startdate == DateTime.MinValue) { return rv; }

            // Loads a file only when no plan is cached or the cached plan.Date differs from the
            // chosen start date.
            if (plan == null || plan.Date != startdate) {
                plan = RetranslationPlan.LoadPlan(plans_files[startdate], _PlanInformation, onerror);
            }

            //Find dayplan
            //Ordered
            for (int i = plan.Days.Count - 1; i >= 0; i--) {
                // The scan runs from the highest key down, so the first match wins. Keys at or
                // above (int)DayType.All become Other and can only match by day and month.
                int type = plan.Days.Keys[i];
                DayType daytype = DayType.Other;
                if (type < (int)DayType.All) {
                    daytype = (DayType)(short)type;
                }
                rv = plan.Days.Values[i];

                if (daytype == DayType.Other && rv.Day == datetime.Day && rv.Month == datetime.Month) { break; }
                // A weekday type matches when its numeric value minus 2 equals DayOfWeek. For
                // example, a Wednesday (3) matches the type whose value is 5. Sunday (0) is
                // checked against DayType.Sunday directly.
                if ((short)daytype >= (short)DayType.Monday && (short)daytype <= (short)DayType.Sunday && ((int)datetime.DayOfWeek == 0 && daytype == DayType.Sunday || (int)datetime.DayOfWeek == (short)daytype  - 2)) { break; }
                if (daytype == DayType.Weekend && (datetime.DayOfWeek == DayOfWeek.Saturday || (int)datetime.DayOfWeek == 0)) { break; }
                if (daytype == DayType.Working && ((int)datetime.DayOfWeek >= 1 && (int)datetime.DayOfWeek <= 5)) { break; }
                // A type with value 0 matches any date.
                if ((short)daytype == 0) { break; }
                rv = null;
            }

            return rv;
        }

        private void UnionPlan(PlanDayData cday_data, PlanDay result, bool isNowPlan) {
            //isNowPlan - текущая загруженое очередное расписание - первый день на сегодня
            if (isNowPlan && plandata.Days.Count == 0) {
                plandata.Days.Add((int)DayType.All, cday_data);
            }

            string[] lines_str = new string[result.Lines.Count];
            result.Lines.Keys.CopyTo(lines_str, 0);

            // The bound uses both counts. For example, with 5 grid lines and a day holding 3
            // lines, only the first 3 grid keys are looked up.
            for (int i = 0; i < result.Lines.Count && i < cday_data.Lines.Count; i++) {
                string key = lines_str[i];
                if (cday_data.Lines.ContainsKey(key)) {
                    PlanGridLine linecontrol = result.Lines[lines_str[i]];

                    LineData line = cday_data.Lines[key];
                    for (int j = 0; j < linecontrol.Axis.Length && j < line.AxisData.Count; j++) {
                        string type = linecontrol.Axis[j].AxisType;
                        if (line.AxisData.ContainsKey(type)) {
                            SortedList<TimeSpan, IntervalData> intervals = line.AxisData[type];
                            if (intervals.Count == 0) { continue; }

                            if (isNowPlan) {
                                foreach (TimeSpan time in intervals.Keys) {
                                    IntervalData idata = intervals[time];
                                    Color color = Color.White;
                                    // Intervals whose metadata is not ISourceInfo are drawn on
                                    // white.
                                    if (idata.MetaData is ISourceInfo) {
                                        color = ((ISourceInfo)idata.MetaData).BackgroundColor;
                                    }
                                    LineIntervalData lineinterval = new LineIntervalData(type, idata.Begin, idata.MetaData.UserName, idata.Comment, color, idata);
                                    linecontrol.SetInterval(idata.Begin, lineinterval, false, false);
                                }
                            } else {//загрузка плана с начала суток и до последнего события
                                TimeSpan[] keystimes = new TimeSpan[intervals.Count];
                                intervals.Keys.CopyTo(keystimes, 0);
                                // Keys are sorted by time, so the last array entry is the day's
                                // final interval. Placing it at 00:00 shows the state that was
                                // still running when the shown day began.
                                TimeSpan lasttime = keystimes[intervals.Count - 1];
                                IntervalData idata = intervals[lasttime];
                                Color color = Color.White;
                                if (idata.MetaData is ISourceInfo) {
                                    color = ((ISourceInfo)idata.MetaData).BackgroundColor;
                                }
                                LineIntervalData lineinterval = new LineIntervalData(type, idata.Begin, idata.MetaData.UserName, idata.Comment, color, idata);
                                linecontrol.SetInterval(new TimeSpan(0, 0, 0), lineinterval, false, false);
                            }
                        }
                    }
                }
            }
        }

        private void mnuViewTreeEditor_Click(object sender, EventArgs e) {
            // At least one of the two view items must stay checked; unchecking the last one is
            // undone here.
            if (!mnuViewTreeEditor.Checked && !mnuViewVisualEditor.Checked) {
                mnuViewTreeEditor.Checked = true;
                return;
            }

            preview_plan.TreeView = false;
        }

        private void mnuViewVisualEditor_Click(object sender, EventArgs e) {
            if (!mnuViewVisualEditor.Checked && !mnuViewTreeEditor.Checked) {
                mnuViewVisualEditor.Checked = true;
                return;
            }

            // Also runs from the ViewVisualEditor setter with a null EventArgs, which is not read
            // here.
            preview_plan.VisualView = mnuViewVisualEditor.Checked;
        }

        private void mnuSettingsRowHeight_Click(object sender, EventArgs e) {
            frmSettings settings = new frmSettings(preview_plan.RowHeigth);
            System.Windows.Forms.DialogResult dres = settings.ShowDialog();
            // Any result other than Cancel applies the new height. BeginUpdate and EndUpdate
            // bracket the change.
            if (dres == System.Windows.Forms.DialogResult.Cancel) { return; }

            preview_plan.BeginUpdate();
            preview_plan.RowHeigth = settings.RowHieght;
            preview_plan.EndUpdate();
        }
    }
}
