/*
 * Lists the plan files of one folder in a sorted list view, showing each plan's begin date, name
 * and an active or inactive icon, and lets the user create, edit, copy, delete, refresh, export or
 * open plans. ReloadFromPath has to run first: it sets the folder that UpdateEnabled checks, so
 * until then every action stays disabled. Each row's Tag carries the plan's full path, except the
 * row of the plan passed in as already opened, whose Tag is null. Selecting a row reads the file's
 * plan element to fill the selected name, path and active flag, and UpdateEnabled derives button
 * and menu states from those fields. Open sets the parent form's dialog result to OK.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    public partial class PlansList : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Full path of the listed folder, set only by ReloadFromPath; UpdateEnabled treats a null,
        /// empty or missing folder as disabling create, edit, open, delete, save-as and export.
        /// </summary>
        private string datapath;
        /// <summary>
        /// Selected row's name and path; both are null when nothing is selected, when the row
        /// belongs to the opened plan, or when its file could not be read.
        /// </summary>
        private string selected_plan_name;
        private string selected_plan_fullname;
        /// <summary>
        /// True when the latest selection change selected a row rather than deselected one; only
        /// the export button depends on it.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Plan handed to ReloadFromPath; AddItem and UpdateItem clear the Tag of any row whose
        /// name equals its Name.
        /// </summary>
        private PlanData opened_plan;
        /// <summary>
        /// Passed to RetranslationPlan.LoadPlan by UpdatePlan and by the export handler.
        /// </summary>
        private IPlanInformation _PlanInformation;
        /// <summary>
        /// Handed as the error handler to edit and save-as, which pass it on to UpdatePlan.
        /// </summary>
        public event MessageHandler Error;
        /// <summary>
        /// Written by the selection handler from the file's active attribute and by
        /// EditSelectedPlans; UpdateEnabled disables delete while it is true.
        /// </summary>
        private bool IsActive; // indicates if the selected plan is active

        public PlansList()
        {
            // Must come first, since the statements below overwrite texts of controls it creates.
            // The ascending sort set next compares each row's text, the begin date written
            // year-first as yyyy.MM.dd, so text order is chronological order.
            InitializeComponent();

            // sorting of list columns
            lstPlanFiles.Sorting = SortOrder.Ascending;

            // localization
            colDate.Text = Solrovan.Localization.Getting.EO("Begin date", "Дата начала");
            colName.Text = Solrovan.Localization.Getting.EO("Name", "Наименование");
            btnCreate.Text = Solrovan.Localization.Getting.EO("Create...", "Создать...");
            btnOpen.Text = Solrovan.Localization.Getting.EO("Open", "Открыть");
            // Menu items copy the button texts so each context-menu entry reads the same as its
            // button.
            cmnuPlanOpen.Text = btnOpen.Text;
            btnDelete.Text = Solrovan.Localization.Getting.EO("Delete...", "Удалить...");
            cmnuPlanDelete.Text = btnDelete.Text;
            cmnuSaveAs.Text = Solrovan.Localization.Getting.EO("Save as ...", "Сохранить как ...");
            btnEdit.Text = Solrovan.Localization.Getting.EO("Properties...", "Свойства...");
            cmnuPlanEdit.Text = btnEdit.Text;
            btnClose.Text = Solrovan.Localization.Getting.EO("Close", "Закрыть");
            btnRefresh.Text = Solrovan.Localization.Getting.EO("Refresh", "Обновить список");
            btnExportToExcel.Text = Solrovan.Localization.Getting.EO("Export to Excel", "Экспорт в Excel");
            cmnuPlanRefresh.Text = btnRefresh.Text;
        }

        /// <summary>
        /// Example: with an existing folder and an active plan selected, create, edit, open,
        /// save-as and export are enabled while delete is not; after ReloadFromPath on a missing
        /// folder, all of them are disabled.
        /// </summary>
        private void UpdateEnabled()
        {
            // True only when datapath is non-empty and names an existing directory; it is checked
            // anew on every call, so a folder removed after loading disables the actions at the
            // next update.
            bool dataPathExists = !(string.IsNullOrEmpty(datapath) || (!System.IO.Directory.Exists(datapath)));
            btnCreate.Enabled =dataPathExists;
            btnEdit.Enabled = (dataPathExists && (selected_plan_fullname != null));
            cmnuPlanEdit.Enabled = btnEdit.Enabled;
            btnDelete.Enabled = (((dataPathExists && (selected_plan_fullname != null)) && (!IsActive)));
            cmnuPlanDelete.Enabled = btnDelete.Enabled;
            // Save-as needs only the folder; with no selected path SaveAsSelectedPlans simply
            // returns.
            cmnuSaveAs.Enabled =dataPathExists;
            btnOpen.Enabled = (dataPathExists && (selected_plan_fullname != null));
            // Unlike edit and open, export follows isSelected rather than a resolved path, so it
            // stays enabled on the opened plan's row whose Tag is null.
            btnExportToExcel.Enabled = ((!isSelected) ? false : dataPathExists);
            cmnuPlanOpen.Enabled = btnOpen.Enabled;
        }

        // load data from a retranslation plan file
        bool GetPlanData(string filename, out string Name, out bool IsActive, out DateTime Date)
        {
            // Any exception from RetranslationPlan.GetPlanItem becomes a warning naming the file
            // and a false result, so callers can skip that file instead of failing.
            try
            {
                RetranslationPlan.GetPlanItem(filename, out Name, out IsActive, out Date);
            }
            catch
            {
                MessageBox.Show(string.Format(Solrovan.Localization.Getting.EO("Plan file \"{0}\" is invalid and can not be loaded", "Файл плана \"{0}\" не корректен и не может быть загружен"), filename), Solrovan.Localization.Getting.EO("Warning", "Внимание"), MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                // The out parameters are assigned here because C# requires each to be set on every
                // return path, and the call above may have thrown before setting them.
                Name = null; IsActive = false; Date = DateTime.MinValue; return false;
            }
            return true;
        }

        // event triggered when a plan is selected
        public event PlanEventHandler SelectedPlan;
        public event EventHandler ClickItem;
        private void OnSelectedPlan(object sender, PlanEventArgs e)
        { if (SelectedPlan != null) SelectedPlan(sender, e); }

        private void OnClickItem(object sender, EventArgs e)
        { if (ClickItem != null) ClickItem(sender, e); }

        // reload the focused item of the list
        public void ReloadCurrentItem()
        {
            // Works on the focused row, which may differ from the selected rows.
            if (lstPlanFiles.FocusedItem == null)
                return;
            ListViewItem current_item = lstPlanFiles.FocusedItem;
            // The opened plan's row has a null Tag; UpdateItem returns without changes for a null
            // filename.
            string filename = (string)current_item.Tag;
            string name = null;
            bool is_active = false;
            DateTime date = DateTime.MinValue;
            // An unreadable file leaves the row as it was, after the warning shown by GetPlanData.
            if (!GetPlanData(filename, out name, out is_active, out date))
                return; // invalid plan file
            UpdateItem(current_item, date, is_active, name, filename);
        }

        // reload the list of plans
        public void ReloadFromPath(string path, PlanData opened)
        {
            // Stored before any row is added, because AddItem compares each plan name with it.
            opened_plan = opened;
            // start updating the list
            lstPlanFiles.BeginUpdate();
            // Clearing inside BeginUpdate lets the whole rebuild repaint once at EndUpdate.
            lstPlanFiles.Items.Clear();
            try
            {
                // update path
                path = Path.GetFullPath(path);
                // The normalized absolute path is both shown and kept, so later reloads, create
                // and save-as use the same folder.
                txtPath.Text = path;
                datapath = path;
                ListViewItem opened_item = null;
                // iterate plan(...).plan files
                string[] plans = System.IO.Directory.GetFiles(path, "*.plan");
                string name;
                bool is_active;
                DateTime date;
                ListViewItem item;
                foreach (string file in plans)
                {
                    // Reset on each pass so no values from a previous file carry over.
                    name = null; is_active = false; date = DateTime.MinValue;
                    if (!GetPlanData(file, out name, out is_active, out date))
                        continue; // invalid plan file - skip
                    // A file that loads but has an empty name is skipped like an invalid one.
                    if (string.IsNullOrEmpty(name))
                        continue; // invalid plan file - skip
                    item = AddItem(date, is_active, name, file);
                    // Only the first row whose name matches the opened plan is remembered for
                    // selection.
                    if (opened_item == null && opened_plan != null //AND same plan is currently opened
                        && opened_plan.Name == name)
                        opened_item = item;
                }
                lstPlanFiles.Sort();
                if (opened_item != null)
                {
                    opened_item.EnsureVisible();
                    // Selecting raises ItemSelectionChanged; because this row's Tag is null, the
                    // handler leaves the selected path null and edit, open and delete stay
                    // disabled.
                    opened_item.Selected = true;
                }
            }
            finally
            {
                // finish updating the list
                lstPlanFiles.EndUpdate();
                // Runs in finally so that even when resolving the path or listing the folder
                // throws, the list is unfrozen and button states are recomputed before the
                // exception propagates.
                UpdateEnabled();
            }
        }

        /// <summary>
        /// add item to the list
        /// </summary>
        /// <param name="date"></param>
        /// <param name="name"></param>
        /// <param name="filename"></param>
        /// <returns>created item</returns>
        ListViewItem AddItem(DateTime date, bool is_active, string name, string filename)
        {
            // Rows with no date show a localized placeholder; dated rows use the year-first text
            // that the ascending sort orders chronologically.
            ListViewItem item = lstPlanFiles.Items.Add(date == DateTime.MinValue ? Solrovan.Localization.Getting.EO("(no date)", "(не задана)") : date.ToString("yyyy.MM.dd"));
            // Index 1 and 0 pick the second and first image of imlStatuses for active and inactive
            // plans.
            item.ImageIndex = (is_active ? 1 : 0);
            item.SubItems.Add(name);
            // This full path is what selection, deletion and ReloadCurrentItem read back from the
            // row.
            item.Tag = Path.GetFullPath(filename);
            if (opened_plan != null
                    && name == opened_plan.Name) // if same plan is currently opened
            {
                item.Tag = null; // prevent loading opened plan from other instances
            }
            return item;
        }

        /// <summary>
        /// update item in the list using given parameters
        /// </summary>
        /// <param name="item"></param>
        /// <param name="date"></param>
        /// <param name="is_active"></param>
        /// <param name="name"></param>
        /// <param name="filename"></param>
        void UpdateItem(ListViewItem item, DateTime date, bool is_active, string name, string filename)
        {
            // A null item or filename leaves the row untouched; otherwise it is rewritten under
            // the same rules as AddItem, sub-item 0 being the row's own text.
            if (item == null || filename == null)
                return;
            item.SubItems[0].Text = date == DateTime.MinValue ? Solrovan.Localization.Getting.EO("(no date)", "(не задана)") : date.ToString("yyyy.MM.dd");
            item.ImageIndex = (is_active ? 1 : 0);
            item.SubItems[1].Text = name;
            item.Tag = Path.GetFullPath(filename);
            if (opened_plan != null
                    && name == opened_plan.Name) // if same plan is currently opened
            {
                item.Tag = null; // prevent loading opened plan from other instances
            }
        }

        /// <summary>
        /// update given plan with new settings
        /// </summary>
        /// <param name="fullname">full path to the plan</param>
        /// <param name="name">new name for the plan (or null to keep name untouched)</param>
        /// <param name="date">new begin date for the plan (or null to keep date untouched)</param>
        /// <param name="planinfo">external plan information to use</param>
        /// <param name="onerror">error handler during loading plan</param>
        public static bool UpdatePlan(string fullname, string name, bool? active, DateTime? date, IPlanInformation planinfo, MessageHandler onerror)
        {
            // check the file
            if (!File.Exists(fullname))
                return false; // invalid file path
            // check what to update
            if (!active.HasValue && !date.HasValue)
                return false; // noting to update
            // read and update the existing plan
            PlanData plan = RetranslationPlan.LoadPlan(fullname, planinfo, onerror);
            // Reaching here needs an existing file and a value for active or date; a new name
            // alone returns false above. Each argument left null or without a value keeps what the
            // file already holds.
            if (name != null)
                plan.Name = name;
            if (active.HasValue)
                plan.IsActive = active.Value;
            if (date.HasValue)
                plan.Date = date.Value;
            // Kept so the old file can be removed once the plan is written under a new name.
            string original_fullname = fullname;
            // A new name moves the plan within the same folder, e.g. dir\Old.plan renamed to New
            // becomes dir\New.plan.
            if (name != null)
                fullname = Path.Combine(Path.GetDirectoryName(fullname), name + ".plan");
            // The temporary file sits beside the target, e.g. dir\New___.tmp for dir\New.plan.
            string temppath = Path.Combine(Path.GetDirectoryName(fullname), Path.GetFileNameWithoutExtension(fullname) + "___.tmp");
            // check temp save path
            while (true)
            {
                try
                {
                    // A leftover temporary file is removed first; if that fails the user may
                    // retry, and Cancel returns false before the plan is written anywhere.
                    if (File.Exists(temppath))
                        File.Delete(temppath);
                    break;
                }
                catch
                {
                    if (MessageBox.Show(Solrovan.Localization.Getting.EO("Can not delete file: ", "Не удается удалить файл: ") + temppath, Solrovan.Localization.Getting.EO("Warning", "Внимание"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) != DialogResult.Retry)
                        return false;
                }
            }
            // save plan to the temporary file
            try
            {
                // The plan is written fully to the temporary file before the target is touched, so
                // a save that fails while writing leaves the target file as it was.
                RetranslationPlan.SavePlan(plan, temppath);
                // If another plan file already has the target name, it is replaced by this one.
                // This is a copy rather than a move, so the finally block always has a temporary
                // file to remove.
                File.Copy(temppath, fullname, true);
                // remove the original file when the plan got a new file name
                while (File.Exists(original_fullname) && !string.Equals(Path.GetFullPath(original_fullname), Path.GetFullPath(fullname), StringComparison.OrdinalIgnoreCase))
                    try
                    {
                        // The loop condition compares full paths ignoring case, so a rename that
                        // changes only letter case, such as a.plan to A.plan, does not delete the
                        // file just written.
                        File.Delete(original_fullname);
                        break;
                    }
                    catch
                    {
                        // Cancelling returns false although the new file already exists; the
                        // finally block still removes the temporary file.
                        if (MessageBox.Show(Solrovan.Localization.Getting.EO("Can not delete/overwrite file: ", "Не удается удалить/перезаписать файл: ") + fullname, Solrovan.Localization.Getting.EO("Warning", "Внимание"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) != DialogResult.Retry)
                            return false;
                    }
            }
            catch
            {
                // A failure in SavePlan or File.Copy ends with a warning and false; the finally
                // block runs after this return.
                MessageBox.Show(Solrovan.Localization.Getting.EO("Plan file could not be saved", "Файл плана не удалось сохранить"), Solrovan.Localization.Getting.EO("Warning", "Внимание"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return false;
            }
            finally
            {
                // cleanup
                if (File.Exists(temppath))
                    File.Delete(temppath);
            }
            // done
            return true;
        }

        /// <summary>
        /// Deletes the files of all selected rows after one confirmation and removes each row whose
        /// file was deleted.
        /// </summary>
        public void DeleteSelectedPlans()
        {
            if (lstPlanFiles.SelectedItems.Count == 0)
                return;
            // ask user to confirm plan deletion
            if (lstPlanFiles.SelectedItems.Count == 1)
            {
                string name = lstPlanFiles.SelectedItems[0].SubItems[1].Text;
                if (MessageBox.Show(string.Format(Solrovan.Localization.Getting.EO("Selected plan \"{0}\" will be deleted.", "Выбранный план \"{0}\" будет удален. Продолжить операцию?"), name), Solrovan.Localization.Getting.EO("Question", "Вопрос"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return; // cancel operation
            }
            else
            {
                // For several rows the prompt lists at most ten names: with twelve selected, names
                // one to ten are added, total reaches zero, and the eleventh pass adds "..." and
                // stops; with exactly ten, no "..." appears.
                StringBuilder prompt = new StringBuilder();
                int total = 10;
                foreach (ListViewItem item in lstPlanFiles.SelectedItems)
                {
                    if (total == 0)
                    {
                        prompt.AppendLine("...");
                        break;
                    }
                    string name = item.SubItems[1].Text;
                    prompt.AppendLine(name);
                    --total;
                }
                if (MessageBox.Show(string.Format(Solrovan.Localization.Getting.EO("Selected plans will be deleted:\r\n\r\n{0}\r\nConfirm operation?", "Будут удалены следующие планы:\r\n\r\n{0}\r\nПродолжить операцию?"), prompt.ToString()), Solrovan.Localization.Getting.EO("Question", "Вопрос"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return; // cancel operation
            }
            // actual deletion
            foreach (ListViewItem item in lstPlanFiles.SelectedItems)
            {
                // The opened plan's row has a null Tag, and File.Exists returns false for null, so
                // that row, like any row whose file is already gone, stays in the list untouched.
                string fullname = (string)item.Tag;
                // actually delete the file
                if (File.Exists(fullname))
                    while (true)
                        try
                        {
                            File.Delete(fullname);
                            lstPlanFiles.Items.Remove(item);
                            break;
                        }
                        catch
                        {
                            DialogResult result = MessageBox.Show(string.Format(Solrovan.Localization.Getting.EO("File {0} to remove failed, try again?", "Файл {0} удалить не удалось, повторить попытку?"), fullname), Solrovan.Localization.Getting.EO("Warning", "Внимание"),
                                MessageBoxButtons.AbortRetryIgnore,
                                MessageBoxIcon.Warning);
                            // Retry repeats the delete through the enclosing while loop; Abort
                            // ends the whole operation, leaving the remaining rows undeleted;
                            // Ignore leaves this row and moves on to the next.
                            switch (result)
                            {
                                case DialogResult.Retry:
                                    continue;
                                case DialogResult.Abort:
                                    return;
                                default:
                                    break;
                            }
                            break;
                        }
            }
        }

        /// <summary>
        /// Needs a focused row and a resolved selected path, so it does nothing for the opened
        /// plan's row.
        /// </summary>
        public void EditSelectedPlans(MessageHandler onerror)
        {
            if (lstPlanFiles.FocusedItem == null || selected_plan_fullname == null)
                return;
            // get old attributes
            string name = null; DateTime date = DateTime.MinValue;
            // Reads the current values straight into the IsActive field, so UpdateEnabled later
            // sees the plan's new state.
            if (!GetPlanData(selected_plan_fullname, out name, out IsActive, out date))
                return; // invalid plan
            // ask user for new attributes
            string filename;
            // RetranslationPlan.SettingPlanDate returns the new name, or null when cancelled, and
            // supplies the new active flag, date and file name.
            name = RetranslationPlan.SettingPlanDate(true, Path.GetDirectoryName(selected_plan_fullname), IsActive, name, date, out IsActive, out date, out filename);
            if (name == null)
                return; // cancelled by user
            // update plan
            if (!UpdatePlan(selected_plan_fullname, name, IsActive, date, _PlanInformation, onerror))
                return; // invalid plan
            // save file changes
            UpdateItem(lstPlanFiles.FocusedItem, date, IsActive, name, filename);
            // The stored selection follows the new file, so later edits and Open act on the
            // renamed plan.
            selected_plan_fullname = filename;
            selected_plan_name = name;
            UpdateEnabled();
        }

        /// <summary>
        /// Copies the selected plan into a new file chosen by the user, then reloads the list.
        /// </summary>
        private void SaveAsSelectedPlans(MessageHandler onerror)
        {
            if (lstPlanFiles.FocusedItem == null || selected_plan_fullname == null)
                return;
            // get old attributes
            string name = null;
            bool active = false;
            DateTime date = DateTime.MinValue;
            if (!GetPlanData(selected_plan_fullname, out name, out active, out date))
                return; // invalid plan
            // The copy is proposed with a localized copy suffix, inactive and without a date; the
            // dialog may change all three.
            name = name + Solrovan.Localization.Getting.EO(" (Copy)", " (Копия)");
            active = false;
            date = DateTime.MinValue;
            string filename;
            // ask user for new attributes
            string directory = Path.GetDirectoryName(selected_plan_fullname);
            name = RetranslationPlan.SettingPlanDate(true, Path.GetDirectoryName(selected_plan_fullname), active, name, date, out active, out date, out filename);
            if (name == null)
                return; // cancelled by user
            // save file changes
            bool error = false;
            try
            {
                // File.Copy without overwrite throws when the chosen file already exists, which
                // takes the error path below.
                File.Copy(selected_plan_fullname, filename);
            }
            catch
            { error = true; }
            // The copy is then rewritten by UpdatePlan with the name, flag and date from the
            // dialog; since active always has a value here, UpdatePlan cannot reject it as having
            // nothing to update.
            if (error || !UpdatePlan(filename, name, active, date, _PlanInformation, onerror))
            {
                if (File.Exists(filename))
                    File.Delete(filename);
                MessageBox.Show(Solrovan.Localization.Getting.EO("Can not make a copy of the plan!", "Невозможно сделать копию плана!"), Solrovan.Localization.Getting.EO("Warning", "Внимание"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // The selection is cleared and the folder reloaded whether or not the copy succeeded,
            // so the new file appears and no stale path stays selected.
            selected_plan_name = null;
            selected_plan_fullname = null;
            ReloadFromPath(datapath, opened_plan);
            UpdateEnabled();
        }

        /// <summary>
        /// get selected plan tag, or null if not opened in this instance
        /// </summary>
        public string SelectedName
        {
            get { return selected_plan_name; }
        }

        /// <summary>
        /// get selected plan path, or null if not opened in this instance
        /// </summary>
        public string SelectedFullname
        {
            get { return selected_plan_fullname; }
        }

        /// <summary>
        /// Carries a plan's full path, name, active flag and begin date to SelectedPlan handlers.
        /// </summary>
        public class PlanEventArgs : EventArgs
        {
            private string _Name;
            private string _FullName;
            private bool _Active;
            private DateTime _Date = DateTime.MinValue;

            public PlanEventArgs(string fullname, string name, bool active, DateTime date)
            {
                this.FullName = fullname;
                this.Name = name;
                _Active = active;
                _Date = date;
            }

            public string FullName
            { set { _FullName = value; } get { return _FullName; } }

            public string Name
            { set { _Name = value; } get { return _Name; } }

            public bool Active
            { set { _Active = value; } get { return _Active; } }

            public DateTime Date
            { set { _Date = value; } get { return _Date; } }

        }

        public delegate void PlanEventHandler(object sender, PlanEventArgs e);

        public IPlanInformation PlanInformation
        {
            get { return _PlanInformation; }
            set
            {
                if (_PlanInformation == value)
                    return;
                _PlanInformation = value;
            }
        }

        /// <summary>
        /// Raised for deselection as well as selection; a deselect leaves the selected name and
        /// path null.
        /// </summary>
        private void lstPlanFiles_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // get plan tag & full name
            string selected_plan_fullname = null;
            if (e.IsSelected)
                selected_plan_fullname = (string)e.Item.Tag;
            string selected_plan_name = (selected_plan_fullname == null) ? null : e.Item.SubItems[1].Text;
            // get begin date
            DateTime Date = DateTime.MinValue;
            if (selected_plan_fullname != null)
            {
                try
                {
                // FileShare.ReadWrite lets the attributes be read while another process holds the
                // file open for writing.
                using (FileStream fs = new FileStream(selected_plan_fullname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (XmlReader reader = XmlReader.Create(fs))
                {
                    // Moves to the first element named plan, whose active and date attributes are
                    // read next.
                    reader.ReadToFollowing("plan");
                    // bool.Parse throws for a missing attribute or for anything but true or false
                    // in any letter case, which lands in the catch below.
                    IsActive = bool.Parse(reader.GetAttribute("active"));
                    string _date = reader.GetAttribute("date");
                    if (_date != null)
                        Date = DateTime.Parse(_date, CultureInfo.InvariantCulture);
                    else
                        Date = DateTime.MinValue;
                }
                }
                catch (Exception)
                {
                    // unreadable plan file: it cannot be picked
                    selected_plan_fullname = null;
                    selected_plan_name = null;
                }
            }
            // elements
            this.selected_plan_name = selected_plan_name;
            this.selected_plan_fullname = selected_plan_fullname;
            // Set from the event even when the path ended up null, which keeps export enabled for
            // such a row.
            isSelected = e.IsSelected;
            UpdateEnabled();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string filename = null; bool active = false;
            DateTime date = DateTime.MinValue;
            // No initial name is passed; a null file name means the dialog was cancelled.
            string name = RetranslationPlan.GetPlanFullname(datapath, active, null/*no initial name*/, DateTime.MinValue, out active, out date, out filename);
            if (filename == null)
                return;
            // The new plan file holds only the name, active flag and date until it is edited.
            RetranslationPlan.SavePlan(new PlanData { Name = name, IsActive = active, Date = date }, filename);
            ListViewItem item = AddItem(date, active, name, filename);
            // The new row is focused and scrolled into view without reloading the folder.
            lstPlanFiles.FocusedItem = item;
            item.EnsureVisible();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedPlans();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditSelectedPlans(Error);
        }

        private void cmnuSaveAs_Click(object sender, EventArgs e)
        {
            SaveAsSelectedPlans(Error);
        }

        /// <summary>
        /// Shared by the Open button, the Open menu item and a double-click on the list.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (lstPlanFiles.FocusedItem == null)
                return;
            // Setting the parent form's DialogResult closes it when it is shown modally; the
            // caller can then read SelectedFullname.
            this.ParentForm.DialogResult = DialogResult.OK;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The selection is cleared first because the reload rebuilds every row.
            selected_plan_name = null;
            selected_plan_fullname = null;
            ReloadFromPath(datapath, opened_plan);
            UpdateEnabled();
        }

        private void ErrorExportToExcel(string message)
        {

        }

        /// <summary>
        /// Uses the focused row's name as the initial name for RetranslationPlan.GetPlanFullname; a
        /// null file name ends the export.
        /// </summary>
        private void btnExportToExcel_Click(object sender, EventArgs e)
        {
            if (lstPlanFiles.FocusedItem == null)
                return;
            string filename = null; bool active = false;
            DateTime date = DateTime.MinValue;
            string name = lstPlanFiles.FocusedItem.SubItems[1].Text;
            RetranslationPlan.GetPlanFullname(datapath, active, name, DateTime.MinValue, out active, out date, out filename);
            if (filename == null)
                return;
            // Load messages go to ErrorExportToExcel, which takes no action on them; a null plan
            // ends the export.
            PlanData result = RetranslationPlan.LoadPlan(filename, _PlanInformation, ErrorExportToExcel);
            if (result == null)
                return;
            result.ExportToExcel(this, name);
        }
    }
}
