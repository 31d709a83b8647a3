/*
 * Edits a FolderCleaner.FolderCleanerArgs object in place. Assigning TunableSettings loads the
 * args into the controls through SetTunable, and reading it writes the control values back through
 * GetTunable and returns that same object. Each folder row keeps its FolderParams as the
 * ListViewItem Tag, and tunable.Folders holds those same objects. As a result, add, edit and
 * delete change the row and the list together, and GetTunable rebuilds Folders from the rows in
 * display order. Paths come from the SetFolder dialog, and a path already present, compared
 * without regard to case, is refused with a warning. The folder buttons dereference
 * tunable.Folders, so they need a non-null args to be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solrovan.Plugins.ScheduledTasks.Properties;

namespace Solrovan.Plugins.ScheduledTasks
{
    /// <summary>
    /// Editor for folder cleaner.
    /// </summary>
    public partial class FolderCleanerEditor : UserControl, ITunable
    {
        public FolderCleanerEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get or set tunable settings.
        /// </summary>
        public object TunableSettings
        {
            get
            {
                // Returns null when nothing was loaded; otherwise it copies the controls into the
                // held args and returns that same instance, not a new one.
                return GetTunable();
            }
            set
            {
                // Assigning the already loaded instance does not reload the controls. Null is not
                // a FolderCleanerArgs, so assigning null is ignored as well and the previous args
                // stay loaded.
                if (tunable != value && value is FolderCleaner.FolderCleanerArgs)
                    SetTunable((FolderCleaner.FolderCleanerArgs)value);
            }
        }

        void SetTunable(FolderCleaner.FolderCleanerArgs value)
        {
            tunable = value;

            if (tunable == null)
            {
                Clear();
                return;
            }

            lstPathsToFolders.Items.Clear();
            // List rows hold clones, so edits in the list do not touch the passed-in folders until
            // GetTunable writes the rows back. Folders is given the same clones, so edit and delete
            // find the row tags in it.
            List<FolderCleaner.FolderParams> clones = new List<FolderCleaner.FolderParams>();
            foreach(FolderCleaner.FolderParams f in tunable.Folders)
            {
                FolderCleaner.FolderParams clone = (FolderCleaner.FolderParams)f.Clone();
                clones.Add(clone);
                AppendFolderItem(clone);
            }
            tunable.Folders = clones;

            txtFilesMask.Text = tunable.FilesMask;
            // A LimitByMemory of 0 leaves the box unchecked and the number disabled; a value such
            // as 500 checks the box and shows 500.
            chkMemVolume.Checked = tunable.LimitByMemory > 0;
            numMemVolume.Value = Convert.ToDecimal(tunable.LimitByMemory);
            numMemVolume.Enabled = chkMemVolume.Checked;

            chkDeleteEmptyFolders.Checked = tunable.DeleteEmptyFolders;
            chkCleanOnlySubfolders.Checked = tunable.CleanOnlySubfolders;
            numStorageTime.Value = Convert.ToDecimal(tunable.LimitByDays);
            // ByDateType and CalcSizeType are stored as positions in two-item combo lists, so 0 or
            // 1 selects an entry; a stored value above 1 or below -1 makes this assignment throw.
            cmbStorageTimeBy.SelectedIndex = tunable.ByDateType;
            cmbCalcSizeType.SelectedIndex = tunable.CalcSizeType;
        }

        FolderCleaner.FolderCleanerArgs GetTunable()
        {
            if (tunable == null)
                return null;

            // Rebuilt from the rows so the saved order is the list order.
            tunable.Folders.Clear();
            foreach (ListViewItem item in lstPathsToFolders.Items)
            {
                FolderCleaner.FolderParams folder = (FolderCleaner.FolderParams)item.Tag;
                tunable.Folders.Add(folder);
            }

            // A mask typed as " *.log " is saved as "*.log".
            tunable.FilesMask = txtFilesMask.Text.Trim();
            // An unchecked memory box always holds 0 because chkMemVolume_CheckedChanged zeroes
            // it, so 0 is saved and SetTunable later shows the box unchecked.
            tunable.LimitByMemory = Convert.ToInt64(numMemVolume.Value);
            tunable.DeleteEmptyFolders = chkDeleteEmptyFolders.Checked;
            tunable.CleanOnlySubfolders = chkCleanOnlySubfolders.Checked;
            tunable.LimitByDays = Convert.ToInt32(numStorageTime.Value);
            tunable.ByDateType = cmbStorageTimeBy.SelectedIndex;
            tunable.CalcSizeType = cmbCalcSizeType.SelectedIndex;

            return tunable;
        }

        void Clear()
        {
            lstPathsToFolders.Items.Clear();
            txtFilesMask.Text = null;
            // If the box was checked, unchecking it raises CheckedChanged, which zeroes and
            // disables numMemVolume.
            chkMemVolume.Checked = false;
            chkDeleteEmptyFolders.Checked = false;
            numStorageTime.Value = 0;
            cmbStorageTimeBy.SelectedIndex = 0;
            cmbCalcSizeType.SelectedIndex = 0;
        }

        void btnAddFolder_Click(object sender, EventArgs e)
        {
            SetFolder setFolder = new SetFolder();
            // Any result other than Cancel adds the path; an empty text box comes back as ".\\"
            // from SetFolder.Path.
            if(setFolder.ShowDialog() == DialogResult.Cancel)
                return;

            AppendFolder(setFolder.Path);
        }

        /// <summary>
        /// Append new path to list.
        /// </summary>
        void AppendFolder(string path)
        {
            // A missing list is created, and there is nothing yet to compare against.
            if (tunable.Folders == null)
                tunable.Folders = new List<FolderCleaner.FolderParams>();
            else
            {
                // The comparison ignores case only, so "C:\Logs" matches "c:\logs", but "C:\Logs\"
                // with a trailing slash counts as a different path.
                FolderCleaner.FolderParams same_path =
                        tunable.Folders.Where(n => string.Compare(n.Path, path, true) == 0).SingleOrDefault();

                if (same_path != null)
                {
                    MessageBox.Show(Resources.txt_FolderWasAddedPreviously,
                        Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   return;
                }

            }

            // Only Path is set; the other FolderParams members keep their defaults.
            FolderCleaner.FolderParams new_dir = new FolderCleaner.FolderParams() { Path = path };

            tunable.Folders.Add(new_dir);
            AppendFolderItem(new_dir);
        }

        void AppendFolderItem(FolderCleaner.FolderParams fld)
        {
            // A folder with an empty path gets no row, so the next GetTunable drops it from
            // Folders.
            if (string.IsNullOrEmpty(fld.Path))
                return;

            ListViewItem item = lstPathsToFolders.Items.Add(fld.Path);
            item.Tag = fld;
        }

        /// <summary>
        /// Edit path in item.
        /// </summary>
        void EditFolder(string path)
        {
            // The focused row's Tag is the same object held in Folders, so setting its Path below
            // changes both.
            FolderCleaner.FolderParams edit_folder = (FolderCleaner.FolderParams)lstPathsToFolders.FocusedItem.Tag;

            // The folder being edited is excluded, so keeping its own path, or only changing its
            // case, is accepted.
            FolderCleaner.FolderParams same_path =
                    tunable.Folders.Where(n => string.Compare(n.Path, path, true) == 0 && n != edit_folder).
                    SingleOrDefault();

            if (same_path != null)
            {
                MessageBox.Show(Resources.txt_FolderWasAddedPreviously,
                    Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            edit_folder.Path = path;

            UpdateFolderItem(lstPathsToFolders.FocusedItem);
        }

        void UpdateFolderItem(ListViewItem folder_item)
        {
            if (folder_item == null)
                return;

            FolderCleaner.FolderParams fld = (FolderCleaner.FolderParams)lstPathsToFolders.FocusedItem.Tag;
            folder_item.Text = fld.Path;
            // Redraws just this one row instead of the whole list.
            lstPathsToFolders.RedrawItems(folder_item.Index, folder_item.Index, false);
        }

        void btnEditFolder_Click(object sender, EventArgs e)
        {
            if (lstPathsToFolders.FocusedItem == null)
                return;

            FolderCleaner.FolderParams fld = (FolderCleaner.FolderParams)lstPathsToFolders.FocusedItem.Tag;

            SetFolder setFolder = new SetFolder();
            // Prefills the dialog with the current path so the user edits it rather than retyping
            // it.
            setFolder.Set(fld);
            if (setFolder.ShowDialog() == DialogResult.Cancel)
                return;

            EditFolder(setFolder.Path);
        }

        void btnDeleteFolder_Click(object sender, EventArgs e)
        {
            if (SelectedFolderItem == null)
                return;

            DialogResult dres = DialogResult.No;
            // With several rows selected a general question is asked; with one, the question names
            // that folder's path.
            if (lstPathsToFolders.SelectedItems.Count > 1)
            {
                dres = MessageBox.Show(Resources.txt_QuestionDeleteItems,
                    Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                FolderCleaner.FolderParams folder =
                    (FolderCleaner.FolderParams)SelectedFolderItem.Tag;

                dres = MessageBox.Show(string.Format(Resources.txt_QuestionDeleteItemFormat, folder.Path),
                    Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            if (dres == DialogResult.No)
                return;

            lstPathsToFolders.BeginUpdate();
            try
            {
                // The selection is copied first because removing rows changes SelectedItems while
                // the loop runs.
                ListViewItem[] selectedItems = new ListViewItem[lstPathsToFolders.SelectedItems.Count];
                lstPathsToFolders.SelectedItems.CopyTo(selectedItems, 0);

                for (int i = 0; i < selectedItems.Length; i++)
                {
                    ListViewItem item = selectedItems[i];
                    FolderCleaner.FolderParams folder =
                        (FolderCleaner.FolderParams)item.Tag;

                    // A row is removed only when its folder was found in Folders, keeping the rows
                    // and the list in step.
                    if (tunable.Folders.Remove(folder))
                        lstPathsToFolders.Items.Remove(item);
                }
            }
            finally
            {
                lstPathsToFolders.EndUpdate();
            }
            SelectedFolderItem = null;
        }

        void lstPathsToFolders_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The buttons follow the item in the latest event, so deselecting one item disables
            // them even if other items are still selected.
            btnDeleteFolder.Enabled = e.IsSelected;
            btnEditFolder.Enabled = e.IsSelected;

            // Holds the event's item whether it was just selected or deselected.
            SelectedFolderItem = e.Item;
        }

        void chkMemVolume_CheckedChanged(object sender, EventArgs e)
        {
            numMemVolume.Enabled = chkMemVolume.Checked;
            // Zeroing on uncheck is what makes GetTunable save 0, meaning no memory limit.
            if (!chkMemVolume.Checked)
                numMemVolume.Value = 0;
        }
        ListViewItem SelectedFolderItem = null;
        FolderCleaner.FolderCleanerArgs tunable;

        void lstPathsToFolders_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {

        }
    }
}
