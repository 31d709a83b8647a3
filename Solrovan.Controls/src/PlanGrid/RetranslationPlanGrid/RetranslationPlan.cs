/*
 * A WinForms user control for editing a plan of days, lines and timed intervals. It keeps a
 * PlanData model in step with a PlansByDay grid and a channels tree. Set must supply plan
 * information first, and it rebuilds the axis and line templates only when the folder, lines or
 * axes differ from the previous call. Grid events copy each visual edit into plandata, and they
 * find a model line by its position among a day's line keys. Upload replays a loaded plan into the
 * grid; saving writes a temporary file and copies it over the target. BeginXml, compared with the
 * current XML, decides whether closing asks to save.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    public class RetranslationPlan : UserControl
    {
        /// <summary>
        /// The plan being edited, or null when no plan is open. CreatePlan creates it only while it
        /// is null, _LoadPlan replaces it, and ClosePlan sets it back to null.
        /// </summary>
        protected PlanData plandata;
        /// <summary>
        /// XML snapshot of plandata taken when a plan is created, loaded or saved through
        /// SaveCurrentPlan. ClosePlan compares it with the current XML to decide whether there are
        /// unsaved changes.
        /// </summary>
        protected string BeginXml;
        /// <summary>
        /// Source of line objects and axes, stored by Set. Every grid handler except the drag-state
        /// handler returns early while it is null, so nothing reaches plandata before Set has run.
        /// </summary>
        protected IPlanInformation _PlanInformation;
        /// <summary>
        /// Edition object handed to the interval properties dialog. While it is null,
        /// OnSetIntervalOperation leaves the grid's own form in place, and UpdatePlanMenuEnabled
        /// keeps Save, Close and export disabled.
        /// </summary>
        private IEditionData _EditionDataObject;
        private string _PlansPath; // Путь к сохраняемым планам вещания

        /// <summary>
        /// Top-level menu item inserted into the PlansControl menu. The item fields below keep the
        /// ToolStripItem values returned by Add, so UpdatePlanMenuEnabled can toggle each one
        /// later.
        /// </summary>
        private ToolStripMenuItem mnuPlan;
        private ToolStripItem mnuPlanClose;
        private ToolStripItem mnuPlanSave;
        private ToolStripItem mnuPlansList;
        private ToolStripItem mnuPlansView;
        private ToolStripItem mnuPlansExportToExcel;

        /// <summary>
        /// Line objects from the last Set call, compared on the next call to decide whether the
        /// line templates in PlansControl.LinesNames must be rebuilt.
        /// </summary>
        private List<ILineObject> lines_objects;
        /// <summary>
        /// Axes from the last Set call. They are compared on the next call and read again by
        /// UpdateAxisesColorsInTree when an axis colour changes.
        /// </summary>
        private List<AxisInfo> axises_info;

       /// <summary>
       /// Error reporting event. Its delegate is passed on to the plans list, the preview form and
       /// LoadPlan as a MessageHandler.
       /// </summary>
       public event MessageHandler Error;
        /// <summary>
        /// Reads the event's current delegate so it can be passed as a value; the result is null
        /// when nobody has subscribed.
        /// </summary>
        private MessageHandler _Error { get { return Error; } }

        /// <summary>
        /// Parameterless constructor; it delegates with the language id 1033.
        /// </summary>
        public RetranslationPlan() : this(1033) { }
        /// <summary>
        /// The culture is set before InitializeComponent and before any menu caption is built,
        /// because every caption below is produced through Getting.EO.
        /// </summary>
        public RetranslationPlan(int lang_id)
        {
            Getting.CurrentCultureName = lang_id;

            InitializeComponent();

            // The grid compares intervals through EqualIntervalToTag, which looks at their
            // IntervalData tags rather than at the visual data.
            this.PlansControl.EqualIntervalToTagMethod = new PlansByDay.EqualIntervalToTag(EqualIntervalToTag);
            // Interval edit requests from the grid pass through OnSetIntervalOperation first, so
            // the properties form can be swapped before outside subscribers see the request.
            this.PlansControl.SetIntervalOperation += new PlanGridLine.SetIntervalEventHandler(OnSetIntervalOperation);

            // Menu
            this.mnuPlan = new ToolStripMenuItem(Getting.EO("Plan", "План"));
            // Items are added in menu order. Add(string) returns a ToolStripItem, which is why the
            // fields are typed as ToolStripItem.
            this.mnuPlanSave = this.mnuPlan.DropDown.Items.Add(Getting.EO("Save", "Сохранить"));
            this.mnuPlanClose = this.mnuPlan.DropDown.Items.Add(Getting.EO("Close", "Закрыть"));
            this.mnuPlan.DropDown.Items.Add(new ToolStripSeparator());
            this.mnuPlansList = this.mnuPlan.DropDown.Items.Add(Getting.EO("Plans list...", "Список планов..."));
            this.mnuPlansView = this.mnuPlan.DropDown.Items.Add(Getting.EO("Plan view...", "Просмотр плана..."));
            this.mnuPlan.DropDown.Items.Add(new ToolStripSeparator());
            this.mnuPlansExportToExcel = this.mnuPlan.DropDown.Items.Add(Getting.EO("Export to Excel...", "Экспорт в Excel..."));
            ((ToolStripMenuItem)this.mnuPlansList).ShortcutKeys = (Keys.O | Keys.Control);

            this.PlansControl.AddMenuItem(new ToolStripSeparator());
            // The menu stays disabled until UpdatePlanMenuEnabled runs, which Set, Clear and the
            // PlansPath setter all do.
            this.mnuPlan.Enabled = false;
            this.PlansControl.AddMenuItem(this.mnuPlan);

            this.mnuPlanSave.Click += new EventHandler(PlanSave_Click);
            this.mnuPlanClose.Click += new EventHandler(PlanClose_Click);
            this.mnuPlansList.Click += new EventHandler(PlansList_Click);
            this.mnuPlansView.Click += new EventHandler(PlansView_Click);
            this.mnuPlansExportToExcel.Click += new EventHandler(PlansExportToExcel_Click);

        }

        /// <summary>
        /// Raised from OnSetIntervalOperation after the form in the event arguments may have been
        /// replaced.
        /// </summary>
        public event PlanGridLine.SetIntervalEventHandler SetIntervalOperation;

        /// <summary>
        /// Finds the model interval for the grid interval being edited, by day, axis type, begin
        /// time and line. It builds a frmSetInterval around that interval and puts it into ea.Form,
        /// reusing the original form's OnTime, ToTime and MinSize limits. With no edition object,
        /// or no matching model interval, it returns before raising SetIntervalOperation.
        /// </summary>
        private void OnSetIntervalOperation(Object sender, PlanGridLine.SetIntervalEventArgs ea)
        {
            if (this._EditionDataObject == null)
            {
                return;
            }

            IntervalData dataEx = FindIntervalData(
                ea.PlanDayControl.DayID,
                ea.IntervalData.AxisType,
                ea.IntervalData.Begin,
                ea.LineControl);
            if (dataEx == null)
            {
                return;
            }

            // A model interval with a null or empty comment takes the comment from the grid's
            // interval data before the dialog opens. A non-empty model comment is kept.
            if (String.IsNullOrEmpty(dataEx.Comment))
            {
                dataEx.Comment = ea.IntervalData.Comment;
            }
            // The new form receives both the model interval and the grid's interval data, together
            // with the time limits read from the form it replaces.
            frmSetInterval frmsi = new frmSetInterval(this._EditionDataObject, dataEx, ea.IntervalData, ea.Form.OnTime, ea.Form.ToTime, ea.Form.MinSize);
            frmsi.Text = Getting.EO("Event properties", "Свойства события");
            // The grid's form is disposed and replaced, so anything that reads ea.Form after this
            // handler gets frmsi.
            ea.Form.Dispose();
            ea.Form = frmsi;

            // Subscribers are called only on the path where the form was replaced; the early
            // returns above skip them.
            if (SetIntervalOperation != null)
            {
                SetIntervalOperation(sender, ea);
            }
        }


        /// <summary>
        /// Raised after a tree colour change has been applied to the axes, the grid and the plan
        /// information.
        /// </summary>
        public event EventHandler SaveColorScheme;

        /// <summary>
        /// Raised when a tree colour change is detected, before the new colour is applied.
        /// </summary>
        public event EventHandler UploadColorScheme;

        /// <summary>
        /// Both raisers pass null as the EventArgs, so handlers must not read from it.
        /// </summary>
        protected virtual void OnSaveColorScheme()
        {
            if (SaveColorScheme != null)
            {
                SaveColorScheme(this, null);
            }
        }
        protected virtual void OnUploadColorScheme()
        {
            if (UploadColorScheme != null)
            {
                UploadColorScheme(this, null);
            }
        }

        /// <summary>
        /// Two grid intervals count as equal when both tags are IntervalData whose MetaData values
        /// are Equal and whose comments compare to zero. Either argument being null gives false,
        /// and a tag that is not IntervalData makes the cast throw.
        /// </summary>
        internal static bool EqualIntervalToTag(LineIntervalData left, LineIntervalData right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            // Tags are read as IntervalData; AddIntervalOperation stores that type into Tag before
            // an interval is added.
            IntervalData l = (IntervalData)left.Tag;
            IntervalData r = (IntervalData)right.Tag;

            // Null comments are written back into the tags as empty strings, so null and empty
            // compare equal. For example, one comment null and the other empty both become empty,
            // and the result then depends only on MetaData.
            if (string.IsNullOrEmpty(l.Comment))
            {
                l.Comment = string.Empty;
            }
            if (string.IsNullOrEmpty(r.Comment))
            {
                r.Comment = string.Empty;
            }

            // String.CompareTo is culture-sensitive, so equality here follows the current
            // culture's comparison rules.
            return l.MetaData.Equals(r.MetaData) && l.Comment.CompareTo(r.Comment) == 0;
        }

        /// <summary>
        /// Stores the new plan information and compares it with the previous folder, lines and
        /// axes; the folder counts as changed while PlansPath is still null. If a plan is open and
        /// nothing changed, it returns. Otherwise it warns, closes the plan with a Yes/No save
        /// prompt, clears the grid and rebuilds the axis data. The tree and LineAxis are rebuilt
        /// only for axis changes, and LinesNames only for line changes. A null argument is ignored.
        /// </summary>
        public void Set(IPlanInformation planinfo)
        {
            if (planinfo == null)
            {
                return;
            }

            //Определяем, что папка не изменилась
            bool is_path_changed = (this.PlansPath == null || planinfo.PlanStoreFolder != this.PlansPath);

            List<ILineObject> lines_new = planinfo.GetLineObjects();
            // The first call always counts the lines as changed, because there is no earlier list
            // to compare with.
            bool is_lines_changed = (this.lines_objects == null || this.IsLinesChanged(this.lines_objects, lines_new));

            //Определяем, что схема не изменилась
            List<AxisInfo> axises_new = planinfo.GetAxises();
            // The first call always counts the axes as changed, for the same reason as the lines.
            bool is_axises_changed = (this.axises_info == null || IsAxisesChanged(this.axises_info, axises_new));

            // Если ничего не изменилось
            this.PlansPath = planinfo.PlanStoreFolder;
            // The stored lists are replaced before the early return below, so the next Set
            // compares against this call's data. The PlansPath setter just above also refreshes
            // the menu state.
            this.lines_objects = lines_new;
            this.axises_info = axises_new;
            this._PlanInformation = planinfo;
            // The early return happens only while a plan is open. With no plan open, the grid is
            // cleared and templates are rebuilt even when nothing differs.
            if (this.plandata != null && !is_path_changed && !is_lines_changed && !is_axises_changed)
            {
                return;
            }

            // Очищаем и готовим ее к переделке для нового плана
            if (this.plandata != null)
            {
                // The warning appears only when a plan is open, because that plan is about to be
                // closed.
                MessageBox.Show(
                    Getting.EO("Change system settings", "Изменились параметры системы"),
                    Getting.EO("Information", "Внимание"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                // ClosePlan(false) offers Yes/No without Cancel, so cancel is set only when the
                // user chooses Yes and the save fails. Even then, Set carries on and clears the
                // grid.
                bool cancel;
                this.ClosePlan(false, out cancel);
            }
            // Clear resets the labels and the grid but leaves plandata as it is. ClosePlan has
            // already set plandata to null when a plan was open.
            this.Clear();

            // Преобразум в формат данных планов вещания
            Dictionary<string, AxisData> axises_data = new Dictionary<string, AxisData>();

            AxisData original;
            // The map is keyed by axis Type, so two axes with the same Type make Add throw an
            // ArgumentException.
            foreach (AxisInfo axis in axises_info)
            {
                original = new AxisData(axis.Type, axis.UserTypeName, axis.BackgroundColor);
                axises_data.Add(axis.Type, original);
            }

            // Выставляем установки дерева
            if (is_axises_changed)
            {
                // The tree is emptied and refilled in the order of axises_info.
                this.ChannelsTreeControl.Clear();
                foreach (AxisInfo axis in axises_info)
                {
                    this.ChannelsTreeControl.AddAxisInfo(axis);
                }

                // LineAxis receives one AxisData per distinct axis type, copied from the map's
                // values.
                this.PlansControl.LineAxis = new AxisData[axises_data.Count];
                axises_data.Values.CopyTo(this.PlansControl.LineAxis, 0);
            }

            // Выставляем установки шаблонов каналов эфирной сетки
            if (is_lines_changed)
            {
                // Each line template is keyed by the line UID and lists AxisData objects looked up
                // by type from the freshly built map.
                this.PlansControl.LinesNames = new Dictionary<string, LineTypeData>(lines_objects.Count);

                List<AxisData> axises;
                AxisData axisOrig;
                LineTypeData ltd;

                foreach (ILineObject axisLine in lines_objects)
                {
                    axises = new List<AxisData>();
                    foreach (AxisInfo axisInfo in axisLine.TypeInfo.AxisInfo)
                    {
                        // An axis type on a line that is missing from the plan's axis list makes
                        // the indexer throw KeyNotFoundException.
                        axisOrig = axises_data[axisInfo.Type];
                        axises.Add(axisOrig);
                    }

                    ltd = new LineTypeData();
                    ltd.Name = axisLine.UID;
                    ltd.OutputUserName = axisLine.UserName;
                    ltd.AxisData = axises;

                    // Two line objects with the same UID make Add throw.
                    this.PlansControl.LinesNames.Add(axisLine.UID, ltd);
                }
            }

            // Refreshes the menu state without showing the missing-folder message.
            this.UpdatePlanMenuEnabled(false);
        }

        /// <summary>
        /// Compares the two axis lists position by position: count, Type, UserTypeName, then each
        /// source's UserName in order. Colours are not compared, so a colour-only edit reports no
        /// change. The same axes in a different order report a change.
        /// </summary>
        private bool IsAxisesChanged(List<AxisInfo> axises_old, List<AxisInfo> axises_new)
        {
            if (axises_old.Count != axises_new.Count)
            {
                return true;
            }

            AxisInfo axisOld;
            AxisInfo axisNew;

            for (int i = 0; i < axises_old.Count; i++)
            {
                axisOld = axises_old[i];
                axisNew = axises_new[i];

                // The source counts are checked first so the inner loop can index both lists with
                // the same j.
                if (axisOld.Sources.Count != axisNew.Sources.Count ||
                    axisOld.Type != axisNew.Type ||
                    axisOld.UserTypeName != axisNew.UserTypeName)
                {
                    return true;
                }

                ISourceInfo chanOld;
                ISourceInfo chanNew;
                for (int j = 0; j < axisOld.Sources.Count; j++)
                {
                    chanOld = axisOld.Sources[j];
                    chanNew = axisNew.Sources[j];

                    if (chanOld.UserName != chanNew.UserName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Compares line lists position by position on UID and UserName only. A reordered list with
        /// the same lines reports a change, because index i is compared with index i.
        /// </summary>
        private bool IsLinesChanged(List<ILineObject> lines_old, List<ILineObject> lines_new)
        {
            if (lines_old.Count != lines_new.Count)
            {
                return true;
            }

            ILineObject lineOld;
            ILineObject lineNew;

            for (int i = 0; i < lines_old.Count; i++)
            {
                lineOld = lines_old[i];
                lineNew = lines_new[i];

                // Any other property of a line object can differ without causing a rebuild.
                if (lineOld.UID != lineNew.UID ||
                    lineOld.UserName != lineNew.UserName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resets the labels and the grid and disables Close. It does not touch plandata, so
        /// callers that end a plan set plandata to null themselves.
        /// </summary>
        public void Clear()
        {
            this.lblPlaneName.Text = Getting.EO("(Plan not set)", "(План не указан)");
            this.lblPlanFilename.Text = String.Empty;
            this.mnuPlanClose.Enabled = false;

            // The grid is cleared before the menu refresh, so the refresh sees the emptied grid.
            this.PlansControl.Clear();
            this.UpdatePlanMenuEnabled(false);
        }

        /// <summary>
        /// Requires plandata to be non-null because it reads the plan's Name. A null or empty
        /// filename shows the "not saved" text instead of a path.
        /// </summary>
        private void RefreshTitle(string filename)
        {
            this.lblPlaneName.Text = this.plandata.Name;
            this.lblPlanFilename.Text = String.IsNullOrEmpty(filename) ? Getting.EO("(Plan is not saved)", "(План небыл сохранен)") : filename;
        }

        /// <summary>
        /// Creates an empty plan only when none exists, so Upload can call it after a load without
        /// replacing the loaded data.
        /// </summary>
        private void CreatePlan()
        {
            // Проверяем, что план не был создан раньше
            if (this.plandata == null)
            {
                this.plandata = new PlanData();
                // The new empty plan's XML becomes the snapshot, so an untouched new plan is not
                // reported as changed when it is closed.
                this.BeginXml = this.plandata.PlanToXMLString();
            }

        }

        /// <summary>
        /// Enables the plan menu, then sets the grid and the plans list from whether the plan
        /// folder exists; a null PlansPath counts as usable. Save needs an open plan, at least one
        /// axis, a drawing object, an edition object, at least one day and an enabled plans list.
        /// Export follows Save, and Close needs everything except the day count and the folder
        /// check.
        /// </summary>
        public virtual void UpdatePlanMenuEnabled(bool is_msg)
        {
            this.mnuPlan.Enabled = true;

            // A PlansPath that is set but missing disables the grid and the plans list. The
            // warning is shown only when is_msg is true, which the day handlers pass.
            if (this.PlansPath != null && !Directory.Exists(this.PlansPath))
            {
                this.PlansControl.Enabled = false;
                this.mnuPlansList.Enabled = false;

                if (is_msg)
                {
                    MessageBox.Show(
                        String.Format(Getting.EO("Directory '{0}' not found.", "Директория '{0}' не найдена."), this.PlansPath),
                        Getting.EO("Warning", "Внимание"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                this.mnuPlansList.Enabled = true;
                this.PlansControl.Enabled = true;
            }

            // GetAxises is called on each refresh, so the axis count always reflects the current
            // plan information.
            bool isenabled = (
                this.plandata != null &&
                this._PlanInformation != null && this._PlanInformation.GetAxises().Count > 0 &&
                this.PlansControl.DrawIntervalObject != null &&
                this._EditionDataObject != null);
            // Short-circuiting keeps plandata.Days from being read when isenabled is false, for
            // example while plandata is null.
            this.mnuPlanSave.Enabled = isenabled && this.plandata.Days.Count > 0 && this.mnuPlansList.Enabled;
            this.mnuPlanClose.Enabled = isenabled;
            this.mnuPlansExportToExcel.Enabled = this.mnuPlanSave.Enabled;
        }

        /// <summary>
        /// Maps a grid line to a model line by position: LineIndex indexes the key order of the
        /// day's Lines, so the model must list lines in the grid's order. It returns null for an
        /// unknown day, a LineIndex of -1, or no interval at exactly begin. An axis_type missing
        /// from the line throws.
        /// </summary>
        private IntervalData FindIntervalData(short dayID, string axis_type, TimeSpan begin, PlanGridLine LineControl)
        {
            if (!this.plandata.Days.ContainsKey(dayID) || LineControl.LineIndex == -1)
            {
                return null;
            }
            PlanDayData day_data = this.plandata.Days[dayID];

            // The keys are copied into an array only to get positional access. For example,
            // LineIndex 2 selects the third key.
            string[] keys = new string[day_data.Lines.Count];
            day_data.Lines.Keys.CopyTo(keys, 0);

            // A LineIndex at or beyond the number of model lines throws IndexOutOfRangeException.
            LineData ld = day_data.Lines[keys[LineControl.LineIndex]];
            SortedList<TimeSpan, IntervalData> axis_data = ld.AxisData[axis_type];
            // Intervals are keyed by their begin time, so only an interval starting exactly at
            // begin is found.
            if (axis_data.ContainsKey(begin))
            {
                return axis_data[begin];
            }
            return null;
        }

        /// <summary>
        /// Forwards the drawing object to the grid. UpdatePlanMenuEnabled later checks
        /// PlansControl.DrawIntervalObject, but this method does not refresh the menu itself.
        /// </summary>
        public void SetDrawIntervalObject(IDrawInterval obj)
        {
            this.PlansControl.SetDrawIntervalObject(obj);
        }

        /// <summary>
        /// Only stores the object, so the menu state changes at the next UpdatePlanMenuEnabled
        /// call.
        /// </summary>
        public void SetEditionDataObject(IEditionData obj)
        {
            this._EditionDataObject = obj;
        }

        /// <summary>
        /// A null plan is ignored without error; any other plan is written to filename by
        /// PlanData.SaveToFile.
        /// </summary>
        public static void SavePlan(PlanData plan, string filename)
        {
            if (plan == null)
            {
                return;
            }
            plan.SaveToFile(filename);
        }

        /// <summary>
        /// Saves the open plan and shows filename in the title. Unlike SaveCurrentPlan, it leaves
        /// BeginXml unchanged.
        /// </summary>
        public void SavePlan(string filename)
        {
            if (this.plandata == null)
            {
                return;
            }
            // Exceptions from SaveToFile reach the caller, and the title is refreshed only when
            // the save completes.
            SavePlan(this.plandata, filename);

            this.RefreshTitle(filename);
        }

        /// <summary>
        /// Loads a plan file into a new PlanData built against the given plan information. Any
        /// exception, from reading the XML or from the PlanData constructor, is caught, and the
        /// method returns null. Callers therefore cannot tell the kind of failure from the return
        /// value.
        /// </summary>
        public static PlanData LoadPlan(string filename, IPlanInformation planinfo, MessageHandler onerror)
        {
            PlanData ret_plandata = null;
            XmlDocument planDoc = new XmlDocument();
            // With a null XmlResolver, the XmlDocument does not fetch external resources named in
            // the file while loading it.
            planDoc.XmlResolver = null;

            try
            {
                planDoc.Load(filename);

                // The document root is handed to PlanData together with the plan information,
                // which the constructor receives for building the plan's days and lines.
                ret_plandata = new PlanData(planDoc.DocumentElement, planinfo, onerror);
            }
            catch
            {
                // The bare catch also covers a missing file or malformed XML.
                return null;
            }

            return ret_plandata;
        }

        /// <summary>
        /// Replaces the open plan with the loaded one and pushes it into the grid. On failure
        /// plandata becomes null and false is returned, so the earlier plan is gone either way.
        /// </summary>
        private bool _LoadPlan(string filename, MessageHandler onerror)
        {
            // The plan is loaded against _PlanInformation, so Set must have run first.
            this.plandata = LoadPlan(filename, this._PlanInformation, onerror);
            if (this.plandata == null)
            {
                return false;
            }
            this.Upload(filename);
            return true;
        }

        #region lina

        /// <summary>
        /// Wraps SettingPlanDate with edit false, so the name dialog appears only when plan_name is
        /// null or empty, that is, for a plan that has never been saved.
        /// </summary>
        internal static string GetPlanFullname(string path, bool plan_active, string plan_name, DateTime plan_begindate,
            out bool new_plan_active, out DateTime new_plan_begindate, out string fullname)
        {
            return SettingPlanDate(false, path, plan_active, plan_name, plan_begindate, out new_plan_active, out new_plan_begindate, out fullname);
        }

        /// <summary>
        /// Returns the chosen plan name and sets fullname to path/name.plan; it returns null and
        /// leaves fullname null when the dialog is cancelled. An unusable path reopens the dialog,
        /// as does a new or changed name whose file already exists, or a begin date already used by
        /// another plan in the folder. Each retry is a recursive call, so the out values come from
        /// the final successful pass.
        /// </summary>
        internal static string SettingPlanDate(bool edit, string path, bool plan_active, string plan_name, DateTime plan_begindate,
            out bool new_plan_active, out DateTime new_plan_begindate, out string fullname)
        {
            fullname = null;

            bool is_rename = false;
            bool is_date = false;

            // Without the dialog, the name, active flag and date pass through unchanged, and
            // neither conflict check runs.
            string filename = plan_name;
            new_plan_active = plan_active;
            new_plan_begindate = plan_begindate;

            // The dialog starts with the plan's name when editing, or a default name otherwise,
            // together with the current active flag and date.
            if (String.IsNullOrEmpty(plan_name) || edit)
            {
                frmInputName frm = new frmInputName(
                    plan_active,
                    edit ? plan_name : Getting.EO("New plan", "Новый план"),
                    edit || plan_begindate != DateTime.MinValue ? plan_begindate : DateTime.MinValue);
                // Cancel returns null with fullname still null. SaveCurrentPlan tests fullname to
                // tell that no save should happen.
                if (frm.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }

                filename = frm.NameValue;
                new_plan_active = frm.Active;
                new_plan_begindate = frm.BeginDate;

                // A new plan always gets both checks; an edit checks only what differs. Editing a
                // plan without changing its name or date skips both checks.
                is_rename = (!edit || (edit && plan_name != filename));
                is_date = (!edit || (edit && plan_begindate != new_plan_begindate));
            }

            // Проверяем имя на конфликт
            try
            {
                // GetFullPath throws for names that cannot form a valid path, which sends the flow
                // to the catch below.
                fullname = Path.GetFullPath(Path.Combine(path, filename + ".plan"));
            }
            catch
            {
                MessageBox.Show(
                    Getting.EO("An invalid file name, you must specify a different name.", "Задано недопустимое имя файла, необходимо задать другое имя."),
                    Getting.EO("Warning", "Внимание"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // The retry passes edit true and the rejected name, so the dialog opens again
                // prefilled with what the user typed.
                return SettingPlanDate(true, path, new_plan_active, filename, new_plan_begindate, out new_plan_active, out new_plan_begindate, out fullname);
            }

            if (is_rename)
            {
                // Only a new or changed name is checked, so an edit keeping its name never
                // collides with its own file.
                if (File.Exists(fullname))
                {
                    MessageBox.Show(
                        Getting.EO("Plan with the same name already exists, you must specify a different name.", "План с таким именем уже существует, необходимо задать другое имя."),
                        Getting.EO("Warning", "Внимание"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The retry passes the original plan_name with the edit flag unchanged. For a
                    // new plan the name is empty, so the dialog reopens with the default name.
                    return SettingPlanDate(edit, path, new_plan_active, plan_name, new_plan_begindate, out new_plan_active, out new_plan_begindate, out fullname);
                }
            }

            // Проверяем на конфликт даты до
            if (is_date)
            {
                // A plan without a begin date, DateTime.MinValue, is never checked for date
                // conflicts.
                if (new_plan_begindate != DateTime.MinValue)
                {
                    // Every .plan file in the folder is read through GetPlanItem, so an exception
                    // from any file propagates out of this method.
                    string[] files = Directory.GetFiles(path, "*.plan");
                    foreach (string file in files)
                    {
                        string plan_file;
                        bool isActive;
                        DateTime date;

                        plan_file = null;
                        isActive = false;
                        date = DateTime.MinValue;
                        // GetPlanItem assigns all three out values, so the initial values above
                        // are always overwritten before use.
                        GetPlanItem(file, out plan_file, out isActive, out date);
                        // Formatting both dates as day, month and year ignores the time of day, so
                        // two begin times on the same calendar day conflict.
                        if (new_plan_begindate.ToString("ddMMyyyy") == date.ToString("ddMMyyyy"))
                        {
                            MessageBox.Show(
                                Getting.EO("Plan with the same begin date already exists, you must specify a different date value.", "План с указанной датой начала уже существует, необходимо задать другую дату."),
                                Getting.EO("Warning", "Внимание"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // The retry passes the original arguments, so the reopened dialog
                            // shows the starting date rather than the rejected one.
                            return SettingPlanDate(edit, path, plan_active, plan_name, plan_begindate, out new_plan_active, out new_plan_begindate, out fullname);
                        }
                    }
                }
            }

            // The name has no .plan extension; the extension appears only in fullname.
            return filename;
        }

        /// <summary>
        /// Reads the name, active flag and begin date from the first "plan" element without loading
        /// the whole document. A missing date attribute gives DateTime.MinValue. A missing active
        /// attribute, or no plan element at all, leaves GetAttribute returning null, and
        /// Boolean.Parse then throws.
        /// </summary>
        public static void GetPlanItem(string filename, out string Name, out bool IsActive, out DateTime Date)
        {
            // FileShare.ReadWrite allows opening a file that another handle has open for writing.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (XmlReader reader = XmlReader.Create(fs))
                {
                    // ReadToFollowing leaves the reader on the first plan element when there is
                    // one; the attribute reads below depend on that position.
                    reader.ReadToFollowing("plan");
                    Name = reader.GetAttribute("name");
                    IsActive = Boolean.Parse(reader.GetAttribute("active"));
                    string date = reader.GetAttribute("date");
                    if (date != null)
                    {
                        // The invariant culture makes the date parse the same way whatever the
                        // user's regional settings are.
                        Date = DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Date = DateTime.MinValue;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the loaded plandata in the grid: it clears the grid, ensures a plan exists,
        /// refreshes the title, then adds each day and sets each interval on the matching line
        /// control. The grid handlers skip their work while PlansControl.IsUpdating is true. The
        /// replay runs between BeginUpdate and EndUpdate, with EndUpdate in a finally block so the
        /// grid is not left in update mode if a step throws.
        /// </summary>
        private void Upload(string filename)
        {
            this.Clear();

            // plandata is normally already set by _LoadPlan, so this call does not replace it.
            this.CreatePlan();

            this.RefreshTitle(filename);

            // Everything from here to the finally block adds days and intervals to the grid, for
            // every day in the plan.
            this.PlansControl.BeginUpdate();
            try
            {
                foreach (int dayid in this.plandata.Days.Keys)
                {
                    PlanDayData pddata = this.plandata.Days[dayid];
                    // The stored week-day value is converted to the grid's DayType to choose how
                    // the day tab is created.
                    DayType pdt = PlanData.WeekDayEnumToBlockType(pddata.DayType);

                    PlanDay newdaycntrl = null;
                    TabPage tp = null;
                    // DayType.Other is a specific day of a month and is added by Day and Month.
                    // Every other DayType is added by its type.
                    if (pdt == DayType.Other) // Если определенный день месяца
                    {
                        newdaycntrl = this.PlansControl.AddDayOfMonth(pddata.Day, pddata.Month, out tp);
                    }
                    else // Если Монфьс, Тьюз, и все остальное
                    {
                        newdaycntrl = this.PlansControl.AddDayByType(pdt);
                    }

                    int lineid = -1;
                    foreach (string schedulekay in pddata.Lines.Keys)
                    {
                        ++lineid;
                        LineData ld = pddata.Lines[schedulekay]; // Содержит все данные строки
                        ILineObject lineobject = (ILineObject)ld.MetaData; // Данные строки
                        // Grid lines are found by the line object's UID, not by position as in the
                        // edit handlers.
                        PlanGridLine linecntrl = newdaycntrl.GetLine(lineobject.UID); // Визуальный контрол строки
                        // Model lines with no matching grid line are skipped without any message.
                        if (linecntrl != null)
                        {
                            foreach (string axis_type in ld.AxisData.Keys)
                            {
                                SortedList<TimeSpan, IntervalData> list_value = ld.AxisData[axis_type];
                                foreach (TimeSpan begintime in list_value.Keys)
                                {
                                    IntervalData value = list_value[begintime];
                                    // Intervals whose metadata is not an ISourceInfo are drawn
                                    // white.
                                    Color tagcolor = Color.White;
                                    if (value.MetaData is ISourceInfo)
                                    {
                                        tagcolor = ((ISourceInfo)value.MetaData).BackgroundColor;
                                    }

                                    // The model IntervalData becomes the grid interval's tag, so
                                    // the later edit handlers and EqualIntervalToTag work with the
                                    // same object as the model.
                                    LineIntervalData data = new LineIntervalData(
                                        axis_type,        // Тип оси
                                        begintime,   // Начало интервала
                                        value.MetaData.UserName, // Название инервала
                                        value.Comment,           // Комментарий
                                        tagcolor, // Цвет интервала
                                        value); // Данные живого объекта трансляции

                                    linecntrl.SetInterval(begintime, data, false, false);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // EndUpdate runs even if adding a day or an interval throws.
                this.PlansControl.EndUpdate();
            }
        }

        /// <summary>
        /// Asks for a name and date when the plan has none, stores them in the plan, and writes a
        /// temporary file next to the target before copying it over. The snapshot is updated only
        /// after the copy succeeds. A save failure shows a warning and returns false; a cancelled
        /// dialog also returns false. For example, a target X.plan is first written as X___.tmp in
        /// the same folder.
        /// </summary>
        private bool SaveCurrentPlan()
        {
            if (this.plandata == null)
            {
                return false;
            }
            string fullname;
            DateTime new_plan_begindate;
            bool new_plan_active;
            // PlansPath is used as the folder, so a null path reaches Path.Combine inside
            // SettingPlanDate.
            string filename = GetPlanFullname(this.PlansPath, this.plandata.IsActive, this.plandata.Name, this.plandata.Date, out new_plan_active, out new_plan_begindate, out fullname);
            // fullname is null only when the dialog was cancelled, and then the plan is left
            // unchanged.
            if (fullname != null)
            {
                this.plandata.IsActive = new_plan_active;
                this.plandata.Name = filename;
                this.plandata.Date = new_plan_begindate;

                // The temporary file sits in the target's folder, so the copy below stays within
                // one directory.
                string tmpfile = Path.Combine(Path.GetDirectoryName(fullname), Path.GetFileNameWithoutExtension(fullname) + "___.tmp");

                try
                {
                    // Сначала сохраняем в tmp файл.
                    SavePlan(this.plandata, tmpfile);

                    // Если сохранилось, то копируем новый поверх старого: если копирование не
                    // удалось, старый файл остаётся на месте.
                    File.Copy(tmpfile, fullname, true);

                    // Если не было exception - все схранилось
                    this.BeginXml = this.plandata.PlanToXMLString();
                }
                catch
                {
                    MessageBox.Show(
                        Getting.EO("Plan file could not be saved", "Файл плана не удалось сохранить"),
                        Getting.EO("Warning", "Внимание"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                finally
                {
                    // The finally block runs on success and on failure, so the title shows
                    // fullname even when the save failed, and the temporary file is removed in
                    // both cases.
                    this.RefreshTitle(fullname);

                    // Удаляем tmp файл, если он существует
                    if (File.Exists(tmpfile))
                    {
                        File.Delete(tmpfile);
                    }
                }
            }
            // This return is reached only without an exception and signals whether a name was
            // obtained.
            return fullname != null;
        }

        /// <summary>
        /// Setting the folder also refreshes the menu state without a message, so a missing folder
        /// immediately disables the grid and the plans list.
        /// </summary>
        public string PlansPath
        {
            set
            {
                this._PlansPath = value;
                this.UpdatePlanMenuEnabled(false);
            }
            get { return this._PlansPath; }
        }

        /// <summary>
        /// LineAxis and the properties below pass straight through to PlansControl and keep no
        /// state of their own.
        /// </summary>
        public AxisData[] LineAxis
        {
            set
            {
                this.PlansControl.LineAxis = value;
            }
            get
            {
                return this.PlansControl.LineAxis;
            }
        }


        /// <summary>
        /// The RowHeigth spelling matches the PlansControl property it forwards to.
        /// </summary>
        public int RowHeigth
        {
            set { this.PlansControl.RowHeigth = value; }
            get { return this.PlansControl.RowHeigth; }
        }
        public int Zoom
        {
            set { this.PlansControl.Zoom = value; }
            get { return this.PlansControl.Zoom; }
        }
        public TimeSpan Step
        {
            set { this.PlansControl.Step = value; }
            get { return this.PlansControl.Step; }
        }
        public int Splitter
        {
            set { this.PlansControl.Splitter = value; }
            get { return this.PlansControl.Splitter; }
        }
        public int EditorsSplitter
        {
            set { this.PlansControl.EditorsSplitter = value; }
            get { return this.PlansControl.EditorsSplitter; }
        }
        public bool ViewTreeEditor
        {
            set { this.PlansControl.ViewTreeEditor = value; }
            get { return this.PlansControl.ViewTreeEditor; }
        }
        public bool ViewVisualEditor
        {
            set { this.PlansControl.ViewVisualEditor = value; }
            get { return this.PlansControl.ViewVisualEditor; }
        }

        #endregion

        #region Instance events

        /// <summary>
        /// On first load the labels show the "plan not set" text and the plan menu is refreshed.
        /// </summary>
        private void RetranslationPlan_Load(object sender, EventArgs e)
        {
            this.Clear();
        }

        #endregion

        #region Plans control events

        /// <summary>
        /// The result is ignored; failures are already reported by a message inside
        /// SaveCurrentPlan.
        /// </summary>
        private void PlanSave_Click(object sender, EventArgs e)
        {
            this.SaveCurrentPlan();
        }
        /// <summary>
        /// Closing from the menu offers Cancel, and a cancelled close simply leaves the plan open.
        /// </summary>
        private void PlanClose_Click(object sender, EventArgs e)
        {
            bool cancel = false;

            this.ClosePlan(true, out cancel);
        }

        /// <summary>
        /// Closes the open plan after offering to save unsaved changes. The canceling argument
        /// picks Yes/No/Cancel instead of Yes/No. Cancel, or Yes followed by a failed save, sets
        /// cancel and leaves the plan open. No discards the changes. With no plan open it returns
        /// with cancel false.
        /// </summary>
        protected void ClosePlan(bool canceling, out bool cancel)
        {
            cancel = false;

            if (this.plandata == null)
            {
                return;
            }

            // A null XML string from PlanToXMLString counts as unchanged, so no prompt is shown.
            string newXml = this.plandata.PlanToXMLString();
            if (newXml != null && this.BeginXml != newXml)
            {
                DialogResult dr = MessageBox.Show(
                        Getting.EO("The plan was changed, want to save changes before closing it?", "План был изменен, сохранить изменения перед закрытием?"),
                        Getting.EO("Question", "Внимание"),
                        canceling ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                // Because of short-circuiting, SaveCurrentPlan runs only when the answer is Yes.
                if (dr == DialogResult.Cancel || (dr == DialogResult.Yes && !this.SaveCurrentPlan()))
                {
                    cancel = true;
                    return;
                }
            }

            //Закрываем плана
            this.plandata = null;
            // plandata is cleared before Clear, which refreshes the menu, so Save and Close end up
            // disabled.
            this.Clear();
        }

        /// <summary>
        /// Opens the plans list for the current folder. When the user picks a file, it closes the
        /// open plan (which may be cancelled), loads the file and takes a new snapshot. Any failure
        /// resets the plan and the snapshot to null and shows a warning naming the file.
        /// </summary>
        private void PlansList_Click(object sender, EventArgs e)
        {
            if (this.PlansPath == null || !Directory.Exists(this.PlansPath))
            {
                return;
            }
            frmPlansList frm_plans_list = new frmPlansList(this.PlansPath, this.plandata, this._PlanInformation, _Error);
            // Any result other than Cancel counts as a selection, and the selected full name is
            // then checked for null.
            if (frm_plans_list.ShowDialog() != DialogResult.Cancel)
            {
                string name = frm_plans_list.SelectedName;
                string filename = frm_plans_list.SelectedFullname;

                if (filename != null)
                {
                    // With no plan open there is nothing to close and no save prompt.
                    if (this.plandata != null)
                    {
                        bool cancel = false;
                        this.ClosePlan(true, out cancel);
                        if (cancel)
                        {
                            return;
                        }
                    }

                    try
                    {
                        // A failed load leaves plandata null, so the PlanToXMLString call on the
                        // next line throws and the catch shows the warning.
                        this._LoadPlan(filename, _Error);

                        // The snapshot is taken right after loading, so a plan closed without
                        // edits does not prompt to save.
                        this.BeginXml = this.plandata.PlanToXMLString();
                    }
                    catch
                    {
                        // The grid keeps whatever Upload had drawn before the failure; only the
                        // model and the snapshot are reset here.
                        this.BeginXml = null;
                        this.plandata = null;
                        MessageBox.Show(
                            string.Format(Getting.EO("Plan file \"{0}\" could not be opened", "Файл плана \"{0}\" открыть не удалось"), filename),
                            Getting.EO("Warning", "Внимание"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }
        /// <summary>
        /// Opens a plan preview for the current folder without blocking. Nothing happens when the
        /// folder is unset or missing.
        /// </summary>
        private void PlansView_Click(object sender, EventArgs e)
        {
            if (this.PlansPath == null || !Directory.Exists(PlansPath))
            {
                return;
            }

            Form frm;

                // The preview receives the current time, the plan information, the grid control
                // and the error delegate.
                frm = new frmRetranslationPlanPreview(DateTime.Now, this.PlansPath, this._PlanInformation, this.PlansControl, _Error);
            
            frm.Show();
        }
        private void PlansExportToExcel_Click(object sender, EventArgs e)
        {
            // The open plan's name is passed to the export. The menu item is enabled only when
            // Save is, which requires an open plan.
            plandata.ExportToExcel(this, plandata.Name);
        }

        #endregion

        /// <summary>
        /// Adds a model day for a day the user added in the grid. Each grid line is paired with the
        /// line object at the same position, so the grid's line order must match GetLineObjects.
        /// Each grid line with axes gets a LineData with one empty interval list per axis type. A
        /// model day with the same DayID is replaced, and the new day data is stored in the day
        /// control's Tag.
        /// </summary>
        private void PlansControl_DayAdded(object sender, PlansByDay.DayEventArgs e)
        {
            // Days added while the grid is updating come from Upload, which already has them in
            // plandata.
            if (this.PlansControl.IsUpdating || this._PlanInformation == null)
            {
                return;
            }


            // The first day added to an empty editor creates the plan here.
            this.CreatePlan();

            PlanDay day = e.DayControl;

            PlanDayData pdd = new PlanDayData();
            pdd.DayType = PlanData.BlockTypeToWeekDayEnum(day.Type);
            pdd.Day = day.Day;
            pdd.Month = day.Month;


            // Called on every added day, so the pairing uses the current line objects.
            List<ILineObject> axises = this._PlanInformation.GetLineObjects();
            int axis_number = 0;

            foreach (string axisctrlname in day.Lines.Keys)
            {

                // The index advances for every grid line, including lines without axes, which
                // keeps the pairing positional. More grid lines than line objects makes the
                // indexer throw.
                ILineObject axis = axises[axis_number++];

                PlanGridLine axisctrl = day.Lines[axisctrlname];

                // Lines whose Axis is null get no LineData, so the model day then has fewer lines
                // than the grid.
                if (axisctrl.Axis != null)
                {
                    Dictionary<string, SortedList<TimeSpan, IntervalData>> list = new Dictionary<string, SortedList<TimeSpan, IntervalData>>();
                    foreach (AxisData axisdata in axisctrl.Axis)
                    {
                        list.Add(axisdata.AxisType, new SortedList<TimeSpan, IntervalData>());
                    }

                    // The created line object is used only for its UID as the key; LineData keeps
                    // the original line object as its metadata.
                    ILineData source = _PlanInformation.CreateLineObject((ILineData)axis);
                    pdd.Lines.Add(source.UID, new LineData(axis.TypeInfo.Type, axisctrlname, list, (IMetaData)axis));
                }
            }

            // Removing first lets a day with an existing DayID replace the old entry, where Add
            // alone would throw.
            if (this.plandata.Days.ContainsKey(day.DayID))
            {
                this.plandata.Days.Remove(day.DayID);
            }
            this.plandata.Days.Add(day.DayID, pdd);

            // Storing the day data in Tag links the grid day control with its model day.
            day.Tag = pdd;

            // Passing true shows the missing-folder warning if PlansPath no longer exists.
            this.UpdatePlanMenuEnabled(true);
        }

        /// <summary>
        /// Removes the model day for a day removed in the grid and refreshes the menu, which may
        /// disable Save when no days remain.
        /// </summary>
        private void PlansControl_DayRemoved(object sender, PlansByDay.DayEventArgs e)
        {
            if (this.PlansControl.IsUpdating || this._PlanInformation == null)
            {
                return;
            }


            PlanDay day = e.DayControl;

            // A plan must exist here, because days can only be removed after DayAdded created one.
            this.plandata.Days.Remove(day.DayID);

            this.UpdatePlanMenuEnabled(true);
        }

        /// <summary>
        /// Stores the IntervalData tag of a newly added grid interval in the model line at the same
        /// position, keyed by its begin time. An interval already at that time is kept, and the new
        /// one is not added.
        /// </summary>
        private void PlansControl_IntervalAdding(object sender, PlanGridLine.IntervalEventArgs e)
        {
            if (this.PlansControl.IsUpdating || this._PlanInformation == null)
            {
                return;
            }

            //Находим день
            short day_id = e.PlanDayControl.DayID;
            // An unknown day or a line index of -1 leaves the model unchanged.
            if (!plandata.Days.ContainsKey(day_id) || e.LineControl.LineIndex == -1)
            {
                return;
            }
            PlanDayData pdd = plandata.Days[day_id];

            //Находим канал
            IntervalData data = (IntervalData)e.IntervalData.Tag;

            string[] keys = new string[pdd.Lines.Count];
            pdd.Lines.Keys.CopyTo(keys, 0);

            // The line is chosen by position, as in FindIntervalData.
            LineData ld = pdd.Lines[keys[e.LineControl.LineIndex]];
            SortedList<TimeSpan, IntervalData> axises_data = ld.AxisData[e.IntervalData.AxisType];
            // The key comes from the tag's Begin, which AddIntervalOperation copied from the grid
            // data.
            if (!axises_data.ContainsKey(data.Begin))
            {
                axises_data.Add(data.Begin, data);
            }
        }
        /// <summary>
        /// Removes the model interval at the grid interval's begin time from the line at the same
        /// position; no interval at that time means no change.
        /// </summary>
        private void PlansControl_IntervalRemoving(object sender, PlanGridLine.IntervalEventArgs e)
        {
            if (this.PlansControl.IsUpdating || this._PlanInformation == null)
            {
                return;
            }

            //Находим день
            short day_id = e.PlanDayControl.DayID;
            if (!plandata.Days.ContainsKey(day_id) || e.LineControl.LineIndex == -1)
            {
                return;
            }
            PlanDayData pdd = plandata.Days[day_id];

            string[] keys = new string[pdd.Lines.Count];
            pdd.Lines.Keys.CopyTo(keys, 0);

            LineData ld = pdd.Lines[keys[e.LineControl.LineIndex]];
            SortedList<TimeSpan, IntervalData> axises_data = ld.AxisData[e.IntervalData.AxisType];
            // The Remove is skipped when nothing is stored at that begin time.
            if (axises_data.ContainsKey(e.IntervalData.Begin))
            {
                axises_data.Remove(e.IntervalData.Begin);
            }
        }
        /// <summary>
        /// Moves a model interval when the grid reports a change. It finds the interval at the old
        /// begin time, builds a new IntervalData with the same metadata and comment at the new
        /// begin time, and gives the grid data the model's UserName. It then removes the old key
        /// and adds or overwrites the new one. Exceptions inside the final block are swallowed.
        /// </summary>
        private void PlansControl_IntervalChanging(object sender, PlanGridLine.IntervalChangeEventArgs e)
        {
            if (this.PlansControl.IsUpdating || this._PlanInformation == null)
            {
                return;
            }

            //Находим день
            short day_id = e.PlanDayControl.DayID;
            if (!plandata.Days.ContainsKey(day_id) || e.LineControl.LineIndex == -1)
            {
                return;
            }
            PlanDayData pdd = plandata.Days[day_id];

            // The old position is looked up with the old axis type and old begin time.
            IntervalData data_old = this.FindIntervalData(
                e.PlanDayControl.DayID,
                e.IntervalDataOld.AxisType,
                e.IntervalDataOld.Begin,
                e.LineControl);
            
            // Делаем копию для исключения случайного изменения данных
            IntervalData data = new IntervalData(data_old.MetaData);
            // The comment is copied because the new IntervalData is built from metadata only.
            data.Comment = data_old.Comment;

            // Создавем такой же интервал с новоым положением, и удаляем старый
            data.Begin = e.IntervalData.Begin;
            // The grid interval shows the model's UserName, so its label matches the stored
            // metadata.
            e.IntervalData.UserName = data.UserName;

            string[] keys = new string[pdd.Lines.Count];
            pdd.Lines.Keys.CopyTo(keys, 0);

            // The line list is taken using the new interval's axis type.
            LineData ld = pdd.Lines[keys[e.LineControl.LineIndex]];
            SortedList<TimeSpan, IntervalData> axises_data = ld.AxisData[e.IntervalData.AxisType];
            try
            {
                // Without an entry at the old begin time, the move is ignored and the model keeps
                // its previous state.
                if (!axises_data.ContainsKey(e.IntervalDataOld.Begin))
                {
                    return;
                }
                // The old key is removed before adding, so moving an interval onto its own begin
                // time still leaves one entry.
                axises_data.Remove(e.IntervalDataOld.Begin);
                if (!axises_data.ContainsKey(data.Begin))
                {
                    axises_data.Add(data.Begin, data);
                }
                else
                {
                    axises_data[data.Begin] = data;
                }
            }
            catch { }
        }

        /// <summary>
        /// Prepares the tag of an interval about to be added, before IntervalAdding stores it. An
        /// existing model interval at the same place is reused. Otherwise a new interval is created
        /// from the source carried in Tag through the line object at the same position, taking the
        /// grid's comment and begin time.
        /// </summary>
        private void PlansControl_AddIntervalOperation(object sender, PlanGridLine.IntervalEventArgs e)
        {
            if (this._PlanInformation == null)
            {
                return;
            }

            // Ищем уже существующий интервал в плане
            IntervalData dataEx = this.FindIntervalData(
                e.PlanDayControl.DayID,
                e.IntervalData.AxisType,
                e.IntervalData.Begin,
                e.LineControl);
            // A null result means the place is free, so a new model interval must be built.
            if (dataEx == null)
            {
                // Создаем объект, в котором зашиты данные уже выбранного для вставки события пользователем
                ISourceInfo source = null;
                // Tag holds IntervalData when an existing interval is copied or moved, and an
                // ISourceInfo when a source is dropped directly.
                if (e.IntervalData.Tag is IntervalData)
                {
                    source = (ISourceInfo)((IntervalData)e.IntervalData.Tag).MetaData;
                }
                else
                {
                    source = (ISourceInfo)e.IntervalData.Tag;
                }

                List<ILineObject> lines = this._PlanInformation.GetLineObjects();
                // The line object is chosen by LineIndex, so GetLineObjects must be in the grid's
                // line order. An index of -1 makes the indexer throw.
                ILineObject line = lines[e.LineControl.LineIndex];
                // The line object creates the interval from the source, and the result must be an
                // ISourceInfo for the cast.
                ISourceInfo interval = (ISourceInfo)((ILineData)line).CreateInterval((IMetaData)source);
                e.IntervalData.UserName = interval.UserName;

                dataEx = new IntervalData(interval);
                dataEx.Comment = e.IntervalData.Comment;
                dataEx.Begin = e.IntervalData.Begin;
            }

            // From here on Tag holds IntervalData, which IntervalAdding and EqualIntervalToTag
            // both cast to.
            e.IntervalData.Tag = dataEx;
        }

        /// <summary>
        /// Every drag over the grid is accepted as a copy.
        /// </summary>
        private void PlansControl_DragState(object sender, PlanGridLine.DragStateEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        #region Tree Channels Editor

        // Обновить цвета списка осей эфирной сетки, считываются из this.axises_info
        private void UpdateAxisesColorsInTree()
        {
            // Reads the axes stored by the last Set call, so it must not run before Set.
            foreach (AxisInfo axisinfo in this.axises_info)
            {
                this.ChannelsTreeControl.UpdateAxisColor(axisinfo);
            }
        }
        // Обновить цвета списка каналов осьи эфирной сетки
        private void UpdateChannelsColorsInTree(AxisInfo parent_axis)
        {
            // Refreshes each source of the given axis in the tree, in list order.
            foreach (ISourceInfo chan in parent_axis.Sources)
            {
                this.ChannelsTreeControl.UpdateChannelColor(parent_axis, chan);
            }
        }

        // Задать или изменить цвет оси и цвет интервалов других осей, связанных с этой
        private Color ChannelsTreeControl_LineColor(AxisInfo axisinfo)
        {
            // Lets the user pick an axis colour and returns the resulting colour, which stays
            // unchanged on cancel. A changed colour raises UploadColorScheme and refreshes the
            // tree and the grid's colour cache first. The colour then goes onto the axis, the
            // matching LineAxis entries and the matching axes in the plan information, and
            // SaveColorScheme is raised last. A null axis returns white.
            if (axisinfo == null)
            {
                return Color.White;
            }

            // The dialog starts on the axis's current colour, so OK without a new pick counts as
            // unchanged.
            ColorDialog dlg = new ColorDialog();
            dlg.Color = axisinfo.BackgroundColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Equality uses Color.Equals, which also compares whether each colour is named,
                // not only its colour values.
                bool changed = !dlg.Color.Equals(axisinfo.BackgroundColor);
                if (changed)
                {
                    // Обновлять цвета списка осей в плановой строке
                    this.OnUploadColorScheme();  // Синхронизация цветов для каждого файла плана вешания ( кроме последнего измененного файла)
                    this.UpdateAxisesColorsInTree();
                    // Сбрасываем cache цветов осей !!!
                    this.PlansControl.ResetAxisesColors();
                }

                // The colour is written even when unchanged, so the updates below also run for an
                // unchanged OK.
                axisinfo.BackgroundColor = dlg.Color;

                // Проставляем цвет в плановой строке
                foreach (AxisData axis in PlansControl.LineAxis)
                {
                    // Every LineAxis entry with the same axis type gets the new back colour.
                    if (axis.AxisType == axisinfo.Type)
                    {
                        axis.BackColor = dlg.Color;
                    }
                }
                {
                    // Проставляем цвет в глобальном массиве осей
                    List<AxisInfo> lines_info = this._PlanInformation.GetAxises();
                    // Axes in the plan information are matched by Type, like the grid entries
                    // above.
                    foreach (AxisInfo ai in lines_info)
                    {
                        if (ai.Type == axisinfo.Type)
                        {
                            ai.BackgroundColor = dlg.Color;
                        }
                    }

                    //Обновляем проставленный цвет на эфирной сетки
                    this.PlansControl.ResetAxisesColors();
                    // The colour cache is reset before Refresh so the grid repaints with the new
                    // colours.
                    this.PlansControl.Refresh();

                    // SaveColorScheme follows UploadColorScheme only when the colour really
                    // changed.
                    if (changed)
                    {
                        this.OnSaveColorScheme();    // Синхронизация цветов для каждого файла плана вешания ( включая последний измененный файл)
                    }
                }
            }
            return axisinfo.BackgroundColor;
        }

        /// <summary>
        /// Callback for ResetIntervalsColorByTag. For an interval whose IntervalData metadata
        /// equals tag, it sets the back colour and returns true; any other interval returns false.
        /// A cloneable tag replaces the stored metadata with a clone that keeps the old metadata's
        /// ParentLine.
        /// </summary>
        private bool ResetIntervalColor(LineIntervalData interval, object tag, Color color)
        {
            if (interval == null || tag == null)
            {
                return false;
            }

            // The interval's tag must be IntervalData, otherwise the cast throws.
            IntervalData data = (IntervalData)interval.Tag;

            // Matching uses the metadata's Equals, so intervals created from the same source are
            // all recoloured.
            if (!data.MetaData.Equals(tag))
            {
                return false;
            }

            // The visual colour is set before the metadata copy, so it changes even for a tag that
            // cannot be cloned.
            interval.BackColor = color;

            // Cloning gives the interval its own copy of the updated source data instead of
            // sharing the tree's object.
            if (tag is ICloneable)
            {
                ISourceInfo newsi = (ISourceInfo)((ICloneable)tag).Clone();
                // ParentLine is taken from the old metadata, so the clone stays attached to this
                // interval's line.
                newsi.ParentLine = ((ISourceInfo)data.MetaData).ParentLine;
                data.MetaData = newsi;
            }

            return true;
        }

        // Задать или изменить цвет канала
        private Color ChannelsTreeControl_ChannelColor(ISourceInfo metadata)
        {
            // Lets the user pick a source colour and returns the resulting colour. A source
            // without ParentAxis, or a null argument, returns white. The flow matches the axis
            // colour handler, except that grid intervals are recoloured through ResetIntervalColor
            // and matching sources in every axis are updated.
            if (metadata == null || metadata.ParentAxis == null)
            {
                return Color.White;
            }

            ColorDialog dlg = new ColorDialog();
            dlg.Color = metadata.BackgroundColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The change is tested before the colour is assigned, so UploadColorScheme and the
                // tree update run only when the colour differs.
                bool changed = !dlg.Color.Equals(metadata.BackgroundColor);
                if (changed)
                {
                    // Обновлять цвета каналов в списке каналов 
                    this.OnUploadColorScheme();  // Синхронизация цветов для каждого файла плана вешания ( кроме последнего измененного файла)

                    this.UpdateChannelsColorsInTree(metadata.ParentAxis);
                }

                // The new colour is stored before the grid update, so ResetIntervalsColorByTag
                // receives it as the metadata's BackgroundColor.
                metadata.BackgroundColor = dlg.Color;

                // Обновляем у всех интервалов в эфирной сетки !!!
                this.PlansControl.ResetIntervalsColorByTag(
                    metadata,
                    metadata.BackgroundColor,
                    new PlansByDay.ResetIntervalColor(ResetIntervalColor));

                // Проставляем цвет в глобальном массиве каналов
                List<AxisInfo> lines_info = this._PlanInformation.GetAxises();
                // Every source in every axis of the plan information that Equals the edited one
                // takes the new colour.
                foreach (AxisInfo ai in lines_info)
                {
                    foreach (ISourceInfo si in ai.Sources)
                    {
                        if (si.Equals(metadata))
                        {
                            si.BackgroundColor = metadata.BackgroundColor;
                        }
                    }
                }

                //Обновляем проставленный цвет на эфирной сетки
                this.PlansControl.Refresh();

                // Raised last, after the grid refresh, and only for a real change.
                if (changed)
                {
                    this.OnSaveColorScheme();    // Синхронизация цветов для каждого файла плана вешания ( включая последний измененный файл)
                }
            }
            // The returned colour is what the tree shows for the source.
            return metadata.BackgroundColor;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container disposed in Dispose; it is never assigned in the constructor or
        /// InitializeComponent shown here.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The day-by-day grid that all plan editing passes through; its events are wired in
        /// InitializeComponent.
        /// </summary>
        private PlansByDay PlansControl;
        private PlaneChannelsTree ChannelsTreeControl;
        private System.Windows.Forms.Label lblPlaneName;
        private System.Windows.Forms.Label lblPlanFilename;
        private System.Windows.Forms.Panel panPlan;

        /// <summary>
        /// Disposes the components container only when disposing and when it exists, then lets the
        /// base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the two labels and PlansControl inside a filling panel, with the
        /// channels tree docked on the right. It also wires the grid's day and interval events and
        /// the tree's colour events to the handlers in this class. The label fonts use code page
        /// 204 as their character set.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPlaneName = new System.Windows.Forms.Label();
            this.lblPlanFilename = new System.Windows.Forms.Label();
            this.panPlan = new System.Windows.Forms.Panel();
            this.PlansControl = new PlansByDay();
            this.ChannelsTreeControl = new PlaneChannelsTree();
            this.panPlan.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPlaneName
            // 
            this.lblPlaneName.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblPlaneName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPlaneName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPlaneName.Location = new System.Drawing.Point(0, 22);
            this.lblPlaneName.Name = "lblPlaneName";
            this.lblPlaneName.Padding = new System.Windows.Forms.Padding(3, 2, 0, 0);
            this.lblPlaneName.Size = new System.Drawing.Size(642, 20);
            this.lblPlaneName.TabIndex = 2;
            this.lblPlaneName.Text = "...";
            // 
            // lblPlanFilename
            // 
            this.lblPlanFilename.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblPlanFilename.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPlanFilename.Location = new System.Drawing.Point(0, 0);
            this.lblPlanFilename.Name = "lblPlanFilename";
            this.lblPlanFilename.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblPlanFilename.Size = new System.Drawing.Size(642, 22);
            this.lblPlanFilename.TabIndex = 3;
            this.lblPlanFilename.Text = "...";
            this.lblPlanFilename.Visible = false;
            // 
            // panPlan
            // 
            this.panPlan.Controls.Add(this.PlansControl);
            this.panPlan.Controls.Add(this.lblPlaneName);
            this.panPlan.Controls.Add(this.lblPlanFilename);
            this.panPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPlan.Location = new System.Drawing.Point(0, 0);
            this.panPlan.MinimumSize = new System.Drawing.Size(30, 30);
            this.panPlan.Name = "panPlan";
            this.panPlan.Size = new System.Drawing.Size(642, 378);
            this.panPlan.TabIndex = 4;
            // 
            // PlansControl
            // 
            this.PlansControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PlansControl.EditorsSplitter = 200;
            this.PlansControl.LineAxis = null;
            this.PlansControl.LinesNames = null;
            this.PlansControl.Location = new System.Drawing.Point(0, 42);
            this.PlansControl.Name = "PlansControl";
            this.PlansControl.RowHeigth = 29;
            this.PlansControl.Size = new System.Drawing.Size(642, 336);
            this.PlansControl.Splitter = 80;
            this.PlansControl.Step = System.TimeSpan.Parse("00:00:01");
            this.PlansControl.TabIndex = 0;
            this.PlansControl.ViewTreeEditor = false;
            this.PlansControl.ViewVisualEditor = true;
            this.PlansControl.Zoom = 1;
            this.PlansControl.DayRemoved += new PlansByDay.DayEventHandler(this.PlansControl_DayRemoved);
            this.PlansControl.IntervalRemoving += new PlanGridLine.PeriodEventHandler(this.PlansControl_IntervalRemoving);
            this.PlansControl.IntervalChanging += new PlanGridLine.PeriodChangeEventHandler(this.PlansControl_IntervalChanging);
            this.PlansControl.DayAdded += new PlansByDay.DayEventHandler(this.PlansControl_DayAdded);
            this.PlansControl.AddIntervalOperation += new PlanGridLine.AddIntervalEventHandler(this.PlansControl_AddIntervalOperation);
            this.PlansControl.DragState += new PlanGridLine.DragStateEventHandler(this.PlansControl_DragState);
            this.PlansControl.IntervalAdding += new PlanGridLine.PeriodEventHandler(this.PlansControl_IntervalAdding);
            // 
            // ChannelsTreeControl
            // 
            this.ChannelsTreeControl.Dock = System.Windows.Forms.DockStyle.Right;
            this.ChannelsTreeControl.Location = new System.Drawing.Point(642, 0);
            this.ChannelsTreeControl.Name = "ChannelsTreeControl";
            this.ChannelsTreeControl.Size = new System.Drawing.Size(187, 378);
            this.ChannelsTreeControl.TabIndex = 1;
            this.ChannelsTreeControl.ChannelColor += new PlaneChannelsTree.SourceColorHandler(this.ChannelsTreeControl_ChannelColor);
            this.ChannelsTreeControl.LineColor += new PlaneChannelsTree.AxisInfoColorHandler(this.ChannelsTreeControl_LineColor);
            // 
            // RetranslationPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panPlan);
            this.Controls.Add(this.ChannelsTreeControl);
            this.Name = "RetranslationPlan";
            this.Size = new System.Drawing.Size(829, 378);
            this.Load += new System.EventHandler(this.RetranslationPlan_Load);
            this.panPlan.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
