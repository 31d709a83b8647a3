/*
 * A modal dialog where the user types a folder path or picks one with a folder browser. Callers
 * may prefill the path with Set, show the dialog, and read Path once it closes with OK.
 */
using System;

using System.Windows.Forms;
using System.IO;

namespace Solrovan.Plugins.ScheduledTasks
{
    /// <summary>
    /// Dialog for setting folder parameter.
    /// </summary>
    public partial class SetFolder : Form
    {
        /// <summary>
        /// Get selected path.
        /// </summary>
        public string Path
        {
            get
            {
                // An empty box yields ".\\", the current folder, so Path is never empty.
                if (!string.IsNullOrEmpty(txtPathTo.Text))
                    return txtPathTo.Text;

                return ".\\";
            }
        }

        /// <summary>
        /// Create new instance of this class.
        /// </summary>
        public SetFolder()
        {
            InitializeComponent();
        }

        void btnSelectFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog showDlg = new FolderBrowserDialog();
            showDlg.ShowNewFolderButton = true;
            try
            {
                // The browser opens at the typed path resolved to a full path, or at the
                // application base directory when the box is empty. If GetFullPath throws on bad
                // path text, the catch leaves the browser at its default folder.
                showDlg.SelectedPath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(txtPathTo.Text)
                    ? AppDomain.CurrentDomain.BaseDirectory : txtPathTo.Text);
            }
            catch { /*skip error for bad path*/ }

            if (showDlg.ShowDialog() == DialogResult.Cancel)
                return;

            txtPathTo.Text = showDlg.SelectedPath;
        }

        /// <summary>
        /// Set folder params.
        /// </summary>
        public void Set(FolderCleaner.FolderParams folder)
        {
            txtPathTo.Text = folder.Path;
        }

        void chkMemVolume_CheckedChanged(object sender, EventArgs e)
        {
            numMemVolume.Enabled = chkMemVolume.Checked;
            // Unchecking also resets the limit to 0, so a disabled box never keeps an old value.
            if(!chkMemVolume.Checked)
                numMemVolume.Value = 0;
        }
    }
}
