/*
 * A dialog that collects the source folder, media type, target category, genre attribute and the
 * option to include files without sidecars, then runs ImportFromSynadyn in the background. While a
 * run is active the Import button acts as Abort and the inputs are disabled. Progress calls arrive
 * from the worker thread and are passed to the UI thread. Changing the media type reloads the
 * genre attribute list from the database over ODBC.
 */
using Solrovan;
using Solrovan.Sys;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ImportFromSynadyn
{
    public partial class ImportFromSynadynForm : Form
    {
        /// <summary>
        /// Non-null while a run is active; Progressing clears it when the run finishes.
        /// </summary>
        ImportFromSynadyn import;

        public ImportFromSynadynForm()
        {
            InitializeComponent();
            
            List<KeyValuePair<MediaType, string>> dataSource = new List<KeyValuePair<MediaType, string>>();
            // Only these five media types are offered; any other enum value is left out of the
            // list.
            foreach (MediaType mt in Enum.GetValues(typeof(MediaType)))
            {
                switch (mt)
                {
                    case MediaType.MT_COMMERCIALS:
                        dataSource.Add(new KeyValuePair<MediaType, string>(mt, Properties.Resources.txt_Commercials));
                        break;
                    case MediaType.MT_JINGLES:
                        dataSource.Add(new KeyValuePair<MediaType, string>(mt, Properties.Resources.txt_Jingles));
                        break;
                    case MediaType.MT_MUSIC:
                        dataSource.Add(new KeyValuePair<MediaType, string>(mt, Properties.Resources.txt_Music));
                        break;
                    case MediaType.MT_PROMOS:
                        dataSource.Add(new KeyValuePair<MediaType, string>(mt, Properties.Resources.txt_Broadcasts));
                        break;
                    case MediaType.MT_NEWS:
                        dataSource.Add(new KeyValuePair<MediaType, string>(mt, Properties.Resources.txt_News));
                        break;
                }
            }

            cmbMdbType.DataSource = dataSource;
        }

        private void btnDirectory_Click(object sender, EventArgs e)
        {            
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            try
            {
                // The dialog starts at the typed folder, or at the application folder when the box
                // is empty. An invalid path throws, which is ignored, and the dialog then opens at
                // its default.
                dlg.SelectedPath = Path.GetFullPath(string.IsNullOrEmpty(txtDirectory.Text) ? AppDomain.CurrentDomain.BaseDirectory : txtDirectory.Text);
            }
            catch
            { }

            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            txtDirectory.Text = dlg.SelectedPath;
        }

        private bool Validating()
        {
            if (string.IsNullOrEmpty(txtDirectory.Text) || !Directory.Exists(txtDirectory.Text.Trim()))
            {
                MessageBox.Show(Properties.Resources.msg_PathToNotExists, Properties.Resources.txt_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called on the worker thread, so BeginInvoke queues the updates onto the UI thread
        /// without waiting for them.
        /// </summary>
        private void Progressing(double procent, double max, bool finished)
        {
            progressBar.BeginInvoke(new Action(() =>
                {
                    progressBar.Maximum = (int)max;
                    progressBar.Value = (int)procent;
                    if (finished)
                    {
                        btnImport.Text = Properties.Resources.txt_Import;
                        tlpData.Enabled = true;
                        import = null;
                    }
                }));
        }
        
        /// <summary>
        /// The folder is checked first on every click. A click during a run only aborts, and the
        /// finished callback then restores the inputs.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (!Validating())
                return;
            
            if (import != null)
            {
                btnImport.Text = Properties.Resources.txt_Import;
                import.Abort();
                return;
            }

            btnImport.Text = Properties.Resources.txt_Abort;
            progressBar.Value = 0;
            tlpData.Enabled = false;

            ImportFromSynadyn imp = new ImportFromSynadyn();
            imp.WithoutDig = chkWithoutDIG.Checked;
            imp.PathFrom = txtDirectory.Text;
            imp.MdbType = (MediaType)cmbMdbType.SelectedValue;
            imp.CategoryName = txtCategory.Text;
            // Falls back to -1, meaning no genre, when nothing with an int value is selected.
            imp.GenreAttributeID = cmbGenreAttribute.SelectedValue is int ? (int)cmbGenreAttribute.SelectedValue : -1;

            import = imp;
            imp.Start(Progressing);
        }

        /// <summary>
        /// Closing is allowed freely when nothing runs. During a run, Yes aborts and waits before
        /// closing, while No cancels the close.
        /// </summary>
        private void ImportFromSynadynForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (import == null)
            {
                return;
            }
            if (MessageBox.Show(Properties.Resources.msg_DoProcessing, Properties.Resources.txt_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                if (import != null)
                {
                    import.Abort();
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void btnSelectCategory_Click(object sender, System.EventArgs e)
        {
            MediaType media_type = (MediaType)cmbMdbType.SelectedValue;
            string[] full_cat_path = null;
            // Opens the host's category browser for the current type. On success it may switch the
            // media type and uses the first entry of the returned path as the category.
            if (MdbEngine.BrowseForDbCategories(Handle.ToInt32(), (MediaType)cmbMdbType.SelectedValue, ref media_type, ref full_cat_path) && full_cat_path != null && full_cat_path.Length > 0)
            {
                cmbMdbType.SelectedValue = media_type;
                txtCategory.Text = full_cat_path.First();
            }
        }

        /// <summary>
        /// Clears the genre list and refills it with the attributes whose type matches the selected
        /// media type.
        /// </summary>
        private void cmbMdbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cmbGenreAttribute.DataSource = null;

            string connstr = Solrovan.Sys.MdbEngine.GetDbConnectionString(Solrovan.Sys.DB_STR_TYPE.DB_STR_TYPE_ODBC);
            OdbcConnection conn = null;
            try
            {
                conn = new OdbcConnection(connstr);
                if (conn == null)
                    return;
                conn.Open();
                // The ODBC driver fills the positional ? placeholder from the parameter; its name
                // is not used for matching.
                string commandString = "SELECT id, name FROM attribs WHERE type = ?";
                using (OdbcCommand command = conn.CreateCommand())
                {
                    command.CommandText = commandString;
                    command.Parameters.AddWithValue("@Type", (int)cmbMdbType.SelectedValue);                    
                    List<KeyValuePair<int, string>> source = new List<KeyValuePair<int, string>>();
                    // A blank first entry with key -1 lets the user choose no genre.
                    source.Add(new KeyValuePair<int, string>(-1, string.Empty));
                    OdbcDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // The id column must come back as an int, or the cast throws.
                        int id = (int)reader[0];                        
                        string value = reader[1].ToString();
                        source.Add(new KeyValuePair<int, string>(id, value));
                    }
                    cmbGenreAttribute.ValueMember = "Key";
                    cmbGenreAttribute.DisplayMember = "Value";
                    cmbGenreAttribute.DataSource = source;
                }
            }
            catch
            { }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }
    }
}
