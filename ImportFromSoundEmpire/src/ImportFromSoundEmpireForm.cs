/*
 * Collects settings for importing media from a source folder and an ODBC data source into a chosen
 * destination type, checks them, and runs the import on a ThreadedImport while showing its
 * progress. The constructor tags the rule boxes and binds the two type lists. Load fills the DSN
 * list from ODBC and then restores saved values. Choosing a destination type requeries both
 * attribute lists from the local database. btnImport_Click builds ImportParams and starts the
 * worker, whose callback is marshalled back to the UI thread. FormClosed writes the settings back.
 */
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Odbc;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ImportFromSoundEmpire
{
    /// <summary>
    /// Dialog that collects import settings, checks them, and runs a ThreadedImport in the
    /// background, reporting progress back to this form.
    /// </summary>
    public class ImportFromSoundEmpireForm : Form
    {
        /// <summary>
        /// Settings store handed to the constructor. It may be null: LoadFormState then applies
        /// defaults only, and SaveFormState writes nothing.
        /// </summary>
        private Solrovan.IValueContainer VC;

        /// <summary>
        /// The five mood rule boxes, in display order. btnImport_Click reads them to build the mood
        /// map, and LoadFormState and SaveFormState persist each one under its control Name.
        /// </summary>
        private TextBox[] MoodTextBoxes;
        /// <summary>
        /// The three tempo rule boxes, used the same way as MoodTextBoxes, with each box's Tempo
        /// held in Tag.
        /// </summary>
        private TextBox[] TempoTextBoxes;

        /// <summary>
        /// Non-null only while an import is running; Import, Cancel, closing and the finished
        /// progress callback all use it to decide whether an import is in progress.
        /// </summary>
        private ThreadedImport ThreadedImport = null;
        
        /// <summary>
        /// vc may be null; every use of VC checks for that first.
        /// </summary>
        public ImportFromSoundEmpireForm(Solrovan.IValueContainer vc)
        {
            VC = vc;

            // This must run before the arrays and Tags below, because the text box fields stay
            // null until InitializeComponent creates them.
            InitializeComponent();

            // Each mood box carries its target Mood in Tag, so the box order here does not decide
            // the mapping; btnImport_Click reads the value back from Tag.
            MoodTextBoxes = new TextBox [] {txtMood1, txtMood2, txtMood3, txtMood4, txtMood5};

            txtMood1.Tag = Mood.VerySad;
            txtMood2.Tag = Mood.Sad;
            txtMood3.Tag = Mood.Neutral;
            txtMood4.Tag = Mood.Happy;
            txtMood5.Tag = Mood.VeryHappy;

            // Box 1 maps to Slow, box 2 to Medium and box 3 to Fast, matching the numeric labels
            // shown beside them.
            TempoTextBoxes = new TextBox [] {txtTempo1, txtTempo2, txtTempo3};

            txtTempo1.Tag = Tempo.Slow;
            txtTempo2.Tag = Tempo.Medium;
            txtTempo3.Tag = Tempo.Fast;

            // The lists are bound before Load, so LoadFormState can select saved values by key.
            SetupSETypesList();
            SetupSolrovanTypesList();
        }

        /// <summary>
        /// Runs after the constructor has bound the type lists, so restored type values can be
        /// matched against list keys.
        /// </summary>
        private void ImportFromSoundEmpireForm_Load(object sender, EventArgs e)
        {
            // The DSN list is filled before the saved state is restored, so the saved DSN text
            // shows over the enumerated entries.
            EnumerateDSN();
            LoadFormState();
        }

        /// <summary>
        /// FormClosing has already stopped any running import before this runs. Settings are
        /// therefore saved however the form is closed, whether by the button or the window frame.
        /// </summary>
        private void ImportFromSoundEmpireForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveFormState();
        }

        /// <summary>
        /// Closing during an import stops it first, so the callback does not touch a form that is
        /// being closed.
        /// </summary>
        private void ImportFromSoundEmpireForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A null field means no import is running, so the close goes ahead with nothing to
            // stop.
            if (ThreadedImport != null)
            {
                ThreadedImport.Abort();
                ThreadedImport = null;

                // Unlike the Cancel button, this path shows no message, because the form is going
                // away.
                AfterImport();
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current path. If the user cancels, the text box keeps its
            // value.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            
            dlg.SelectedPath = txtSourceDirectory.Text;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtSourceDirectory.Text = dlg.SelectedPath;
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // SelectedValue is cast straight to the enum, so a list with nothing selected would
            // throw here before any of the checks below run.
            SESourceType sourceTypes = (SESourceType)cmbSEType.SelectedValue; 

            // Only emptiness is checked here; whether the folder exists is not tested before the
            // import starts.
            if (string.IsNullOrEmpty(txtSourceDirectory.Text))
            {
                MessageBox.Show("Please, enter SE root path.", "Incorrect settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // txtDSN is editable, so this may be a listed data source or any typed name. Again
            // only emptiness is checked.
            if (string.IsNullOrEmpty(txtDSN.Text))
            {
                MessageBox.Show("Please, enter DSN value.", "Incorrect settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A value of zero means no source type is selected.
            if ((int)sourceTypes == 0)
            {
                MessageBox.Show("Please, select one or more imported types.", "Incorrect settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // -1 is the blank entry that EnumerateAttributes places at the head of each attribute
            // list; any id below zero counts as "not mapped".
            if (cmbSexAttribute.SelectedValue == null || (int)cmbSexAttribute.SelectedValue < 0)
            {
                DialogResult result = MessageBox.Show("Destination attribute for SE 'Sex' field is not defined. Continue import?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            if (cmbStyleAttribute.SelectedValue == null || (int)cmbStyleAttribute.SelectedValue < 0)
            {
                DialogResult result = MessageBox.Show("Destination attribute for SE 'Style' field is not defined. Continue import?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // Keys are the source words and values are the enum taken from each box's Tag. The
            // maps are case-sensitive, because the default string comparer is used.
            Dictionary<string, Mood> moodMap = new Dictionary<string, Mood>();
            Dictionary<string, Tempo> tempoMap = new Dictionary<string, Tempo>();

            foreach (TextBox moodTextBox in MoodTextBoxes)
            {
                if (!string.IsNullOrEmpty(moodTextBox.Text))
                {
                    // Rules are semicolon-separated source values, for example "Calm;Soft" maps
                    // both words to this box's mood. Words are taken as typed, with no trimming,
                    // and a trailing ";" adds an empty word.
                    string[] words = moodTextBox.Text.Split(new char[] {';'});

                    foreach (string word in words)
                    {
                        // A word that appears in more than one box maps to the mood of the last of
                        // those boxes.
                        moodMap[word] = (Mood)moodTextBox.Tag;
                    }
                }
            }

            foreach (TextBox tempoTextBox in TempoTextBoxes)
            {
                if (!string.IsNullOrEmpty(tempoTextBox.Text))
                {
                    string[] words = tempoTextBox.Text.Split(new char[] {';'});

                    foreach (string word in words)
                    {
                        // Same rule as for moods: one word in two tempo boxes maps to the later box.
                        tempoMap[word] = (Tempo)tempoTextBox.Tag;
                    }
                }
            }

            // These checks run after the maps are built, so an empty map means every box was
            // blank.
            if (moodMap.Count == 0)
            {
                DialogResult result = MessageBox.Show("'Mood' import rules are not defined. Continue import?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            if (tempoMap.Count == 0)
            {
                DialogResult result = MessageBox.Show("'Tempo' import rules are not defined. Continue import?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // Every value is copied out of the controls here, so the worker does not read controls
            // while it runs.
            ImportParams importParams = new ImportParams();
            importParams.SERootPath = txtSourceDirectory.Text;
            importParams.SourceTypes = sourceTypes;
            // This cast needs the destination list to have a selection; its DataSource is bound in
            // the constructor.
            importParams.MediaType = (MediaType)cmbSolrovanType.SelectedValue;
            // A missing selection becomes -1, the same "not mapped" value the blank list entry
            // carries.
            importParams.SexAttribId = (cmbSexAttribute.SelectedValue != null ? Convert.ToInt64(cmbSexAttribute.SelectedValue) : -1);
            importParams.StyleAttribId = (cmbStyleAttribute.SelectedValue != null ? Convert.ToInt64(cmbStyleAttribute.SelectedValue) : -1);
            importParams.MoodMap = moodMap;
            importParams.TempoMap = tempoMap;

            // The buttons are switched before the thread starts, so Import cannot be pressed a
            // second time while a run is active.
            BeforeImport();

            // The field is set before Start, so a callback arriving right away already sees an
            // import in progress. ImportProgress is passed as the callback, and the DSN text is
            // passed separately from importParams.
            ThreadedImport = new ThreadedImport(txtDSN.Text, importParams, ImportProgress);
            // The click handler returns right after starting. The outcome arrives only through
            // ImportProgress with finished set.
            ThreadedImport.Start();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // While an import runs this button acts as Cancel; otherwise it closes the form.
            // BeforeImport and AfterImport switch its text to match.
            if (ThreadedImport != null)
            {
                // The field is cleared straight after Abort, so the form reverts to its idle state
                // at once instead of waiting for a finished callback.
                ThreadedImport.Abort();
                ThreadedImport = null;

                MessageBox.Show("Import aborted by user.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AfterImport();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// The attribute list depends on the destination type, so both attribute lists are rebuilt
        /// whenever it changes.
        /// </summary>
        private void cmbSolrovanType_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnumerateAttributes();
        }

        /// <summary>
        /// Used only when there is no settings store: Music is preselected in both type lists.
        /// </summary>
        private void SetupDefaultFormState()
        {
            cmbSEType.SelectedValue = SESourceType.Music;
            cmbSolrovanType.SelectedValue = MediaType.MT_MUSIC;
        }
        /// <summary>
        /// Restores the controls from VC, using each control's Name as the key and a fallback for
        /// values that are absent. Renaming a control changes its key, so a value saved under the
        /// old name is no longer found and the fallback is used.
        /// </summary>
        private void LoadFormState()
        {
            // With no settings store, only the two type lists get defaults; the other fields stay
            // empty.
            if (VC == null)
            {
                SetupDefaultFormState();
                return;
            }

            txtSourceDirectory.Text = VCLoader.Load(VC, txtSourceDirectory.Name, string.Empty);
            txtDSN.Text = VCLoader.Load(VC, txtDSN.Name, string.Empty);
            // The stored int is cast back to the enum so that it matches the Key values bound in
            // SetupSETypesList.
            cmbSEType.SelectedValue = (SESourceType)VCLoader.Load(VC, cmbSEType.Name, (int)SESourceType.Music);
            cmbSolrovanType.SelectedValue = (MediaType)VCLoader.Load(VC, cmbSolrovanType.Name, (int)MediaType.MT_MUSIC);
            // Saved attribute ids are applied after the type is restored, since setting the type
            // reloads the attribute lists. An id missing from the new list leaves that box with no
            // selection.
            cmbSexAttribute.SelectedValue = VCLoader.Load(VC, cmbSexAttribute.Name, -1);
            cmbStyleAttribute.SelectedValue = VCLoader.Load(VC, cmbStyleAttribute.Name, -1);
            
            foreach (TextBox txtBoxMood in MoodTextBoxes)
            {
                txtBoxMood.Text = VCLoader.Load(VC, txtBoxMood.Name, string.Empty);
            }

            foreach (TextBox txtBoxTempo in TempoTextBoxes)
            {
                txtBoxTempo.Text = VCLoader.Load(VC, txtBoxTempo.Name, string.Empty);
            }
        }

        /// <summary>
        /// Writes under the same Name keys that LoadFormState reads, so the two methods must stay
        /// in step when controls are added or renamed.
        /// </summary>
        private void SaveFormState()
        {
            if (VC == null)
            {
                return;
            }

            // Text values are stored as typed, including an empty string for a blank box.
            VC.SetValue(txtSourceDirectory.Name, txtSourceDirectory.Text);
            VC.SetValue(txtDSN.Name, txtDSN.Text);
            // The ?? fallbacks keep the cast to int from failing on a null value when nothing is
            // selected.
            VC.SetValue(cmbSEType.Name, (int)(cmbSEType.SelectedValue ?? SESourceType.Music));
            VC.SetValue(cmbSolrovanType.Name, (int)(cmbSolrovanType.SelectedValue ?? MediaType.MT_MUSIC));
            VC.SetValue(cmbSexAttribute.Name, (int)(cmbSexAttribute.SelectedValue ?? -1));
            VC.SetValue(cmbStyleAttribute.Name, (int)(cmbStyleAttribute.SelectedValue ?? -1));

            foreach (TextBox txtBoxMood in MoodTextBoxes)
            {
                VC.SetValue(txtBoxMood.Name, txtBoxMood.Text);
            }

            foreach (TextBox txtBoxTempo in TempoTextBoxes)
            {
                VC.SetValue(txtBoxTempo.Name, txtBoxTempo.Text);
            }
        }

        /// <summary>
        /// Binds the source type list as enum-to-label pairs. With ValueMember set to Key,
        /// SelectedValue returns the SESourceType itself, which btnImport_Click casts directly.
        /// </summary>
        private void SetupSETypesList()
        {
            List<KeyValuePair<SESourceType, string>> list = new List<KeyValuePair<SESourceType,string>>();

            list.Add(new KeyValuePair<SESourceType, string>(SESourceType.Advertisment, "Advertisement"));
            list.Add(new KeyValuePair<SESourceType, string>(SESourceType.Jingle, "Jingles"));
            list.Add(new KeyValuePair<SESourceType, string>(SESourceType.Music, "Music"));

            cmbSEType.ValueMember = "Key";
            cmbSEType.DisplayMember = "Value";
            cmbSEType.DataSource = list;
        }

        /// <summary>
        /// Binds the five destination types the same way, so SelectedValue is a MediaType. The int
        /// form of that value is used as the type filter in EnumerateAttributes.
        /// </summary>
        private void SetupSolrovanTypesList()
        {
            List<KeyValuePair<MediaType, string>> list = new List<KeyValuePair<MediaType, string>>();

            list.Add(new KeyValuePair<MediaType, string>(MediaType.MT_COMMERCIALS, "Commercials"));
            list.Add(new KeyValuePair<MediaType, string>(MediaType.MT_JINGLES, "Jingles"));
            list.Add(new KeyValuePair<MediaType, string>(MediaType.MT_MUSIC, "Music"));
            list.Add(new KeyValuePair<MediaType, string>(MediaType.MT_RECORDED_MATERIAL, "Program"));
            list.Add(new KeyValuePair<MediaType, string>(MediaType.MT_NEWS, "News"));

            cmbSolrovanType.ValueMember = "Key";
            cmbSolrovanType.DisplayMember = "Value";
            cmbSolrovanType.DataSource = list;
        }

        /// <summary>
        /// Adds the system's ODBC data source names to the txtDSN drop-down. If any step fails, the
        /// list stays as it was and typing a name still works.
        /// </summary>
        private void EnumerateDSN()
        {
            IntPtr odbcEnvHandle;
            int result;

            // The ODBC environment is freed in finally even if enumeration fails partway. The
            // names come from the system's DSN list, and the user may still type any value.
            result = OdbcWrapper.SQLAllocHandle(OdbcWrapper.SQL_HANDLE_ENV, 0, out odbcEnvHandle);

            if (OdbcWrapper.SqlSuccess(result))
            {
                try
                {
                    // ODBC requires the version attribute to be set before the environment handle
                    // is passed to other functions, so a failure here skips enumeration entirely.
                    result = OdbcWrapper.SQLSetEnvAttr(odbcEnvHandle, OdbcWrapper.SQL_ATTR_ODBC_VERSION, (IntPtr)OdbcWrapper.SQL_OV_ODBC3, 0);

                    if (OdbcWrapper.SqlSuccess(result))
                    {
                        // Both buffers hold 1024 characters, and their Capacity is passed as the
                        // buffer length. The descriptions are fetched but never used.
                        StringBuilder dsn = new StringBuilder(1024);
                        StringBuilder desc = new StringBuilder(1024);
                        short dsnLen = 0;
                        short descLen = 0;

                        // Each call overwrites the same buffers, so every name is copied with
                        // ToString before the next fetch. The loop ends when a call no longer
                        // returns success, normally at the end of the list.
                        result = OdbcWrapper.SQLDataSources(odbcEnvHandle, OdbcWrapper.SQL_FETCH_FIRST, dsn, (short)dsn.Capacity, out dsnLen, desc, (short)desc.Capacity, out descLen);

                        while (OdbcWrapper.SqlSuccess(result))
                        {
                            txtDSN.Items.Add(dsn.ToString());

                            result = OdbcWrapper.SQLDataSources(odbcEnvHandle, OdbcWrapper.SQL_FETCH_NEXT, dsn, (short)dsn.Capacity, out dsnLen, desc, (short)desc.Capacity, out descLen);
                        }
                    }
                }
                finally
                {
                    OdbcWrapper.SQLFreeHandle(OdbcWrapper.SQL_HANDLE_ENV, odbcEnvHandle);
                }
            }
        }

        /// <summary>
        /// Rebuilds both attribute lists from the attribs rows whose type equals the selected
        /// destination type. Each list starts with the blank -1 entry, followed by one id/name pair
        /// per row.
        /// </summary>
        private void EnumerateAttributes()
        {
            // Both lists are cleared first, so if the query fails the user sees empty lists and
            // not entries from the previous type.
            cmbSexAttribute.DataSource = null;
            cmbStyleAttribute.DataSource = null;

            // Attributes are read from the local database, not the source DSN.
            string connectionString = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ODBC);
            OdbcConnection conn = null;

            try
            {
                conn = new OdbcConnection(connectionString);

                if (conn == null)
                {
                    return;
                }

                conn.Open();

                // ODBC uses positional "?" markers; the parameter name given below is not used for
                // binding.
                string cmdText = "SELECT id, name FROM attribs WHERE type = ?";

                using (OdbcCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = cmdText;
                    // The filter is read from the current selection, so this method depends on
                    // cmbSolrovanType already being bound.
                    cmd.Parameters.AddWithValue("@Type", (int)cmbSolrovanType.SelectedValue);

                    List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
                    // The blank entry goes in first, so it sits at index zero ahead of all
                    // database rows.
                    list.Add(new KeyValuePair<int, string>(-1, string.Empty));

                    // No ORDER BY is given, so rows appear in whatever order the database returns
                    // them.
                    OdbcDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        // This cast assumes the id column comes back as Int32.
                        int attribId = (int)rdr[0];
                        // A NULL name becomes an empty string, because DBNull.ToString returns an
                        // empty string.
                        string attribName = rdr[1].ToString();

                        list.Add(new KeyValuePair<int, string>(attribId, attribName));
                    }

                    // ValueMember and DisplayMember are set before DataSource, so the binding uses
                    // the Key and Value members straight away.
                    cmbSexAttribute.ValueMember = "Key";
                    cmbSexAttribute.DisplayMember = "Value";
                    cmbSexAttribute.DataSource = list;

                    // The Style box gets its own copy of the list, so it does not share a binding
                    // position with the Sex box and picking in one does not move the other.
                    list = new List<KeyValuePair<int, string>>(list);

                    cmbStyleAttribute.ValueMember = "Key";
                    cmbStyleAttribute.DisplayMember = "Value";
                    cmbStyleAttribute.DataSource = list;
                }
            }
            catch
            {
            }
            finally
            {
                // Dispose also closes the connection if Open succeeded.
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// BeforeImport and AfterImport are paired: one locks Import and turns the second button
        /// into Cancel with the bar shown, and the other reverses all three.
        /// </summary>
        private void BeforeImport()
        {
            btnImport.Enabled = false;

            btnCancel.Text = "Cancel";
            barProgress.Visible = true;
        }

        /// <summary>
        /// Called on finish, on user cancel and on close during an import, always after the
        /// ThreadedImport field has been cleared.
        /// </summary>
        private void AfterImport()
        {
            btnImport.Enabled = true;

            btnCancel.Text = "Close";
            barProgress.Visible = false;
        }

        /// <summary>
        /// Called on the import thread; BeginInvoke queues the UI work onto the form's thread
        /// without blocking the worker.
        /// </summary>
        private void ImportProgress(int current, int max, bool finished, bool result)
        {
            this.BeginInvoke((Action)(() =>
            {
                // Maximum is set before Value, so that Value stays within range when the total
                // changes.
                barProgress.Maximum = max;
                // WinForms throws if Value lies outside Minimum to Maximum. For example, going
                // from 50 of 100 to 150 of 200 works only because Maximum becomes 200 first.
                // Callers must keep current between 0 and max.
                barProgress.Value = current;

                if (finished)
                {
                    if (result)
                    {
                        MessageBox.Show("Import completed.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Import failed.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Clearing the field here makes Cancel act as Close again after the import
                    // finishes.
                    ThreadedImport = null;
                    AfterImport();
                }
            }));
        }

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;

        private Button btnBrowse;
        private Button btnCancel;
        private TextBox txtSourceDirectory;
        private Button btnImport;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Despite its prefix, this is a ComboBox. DropDownStyle is left at its default, so it
        /// accepts typed text as well as the enumerated names.
        /// </summary>
        private ComboBox txtDSN;
        private Label label3;
        /// <summary>
        /// Both attribute boxes use DropDownList, so their values can only come from the list that
        /// EnumerateAttributes binds.
        /// </summary>
        private ComboBox cmbSexAttribute;
        private ComboBox cmbStyleAttribute;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private TextBox txtMood1;
        private TextBox txtMood2;
        private Label label9;
        private TextBox txtMood3;
        private Label label10;
        private TextBox txtMood4;
        private Label label11;
        private TextBox txtMood5;
        private Label label12;
        private TextBox txtTempo3;
        private Label label15;
        private TextBox txtTempo2;
        private Label label16;
        private TextBox txtTempo1;
        private Label label17;
        private ComboBox cmbSolrovanType;
        private Label label18;
        private ProgressBar barProgress;
        /// <summary>
        /// The SE source type list, also DropDownList, so btnImport_Click only ever sees bound keys
        /// or no selection.
        /// </summary>
        private ComboBox cmbSEType;

        /// <summary>
        /// Disposes the components container when it exists; the controls themselves are disposed
        /// by the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every control, sets the tab order and wires all event handlers: the
        /// three button clicks, the destination type change, and the form's Load, FormClosing and
        /// FormClosed. Layout is suspended until all of this is done.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBrowse = new Button();
            this.btnCancel = new Button();
            this.txtSourceDirectory = new TextBox();
            this.btnImport = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtDSN = new ComboBox();
            this.label3 = new Label();
            this.cmbSexAttribute = new ComboBox();
            this.cmbStyleAttribute = new ComboBox();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.txtMood1 = new TextBox();
            this.txtMood2 = new TextBox();
            this.label9 = new Label();
            this.txtMood3 = new TextBox();
            this.label10 = new Label();
            this.txtMood4 = new TextBox();
            this.label11 = new Label();
            this.txtMood5 = new TextBox();
            this.label12 = new Label();
            this.txtTempo3 = new TextBox();
            this.label15 = new Label();
            this.txtTempo2 = new TextBox();
            this.label16 = new Label();
            this.txtTempo1 = new TextBox();
            this.label17 = new Label();
            this.cmbSolrovanType = new ComboBox();
            this.label18 = new Label();
            this.barProgress = new ProgressBar();
            this.cmbSEType = new ComboBox();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnBrowse.ImeMode = ImeMode.NoControl;
            this.btnBrowse.Location = new Point(555, 23);
            this.btnBrowse.Margin = new Padding(0, 2, 0, 0);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(31, 23);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.ImeMode = ImeMode.NoControl;
            this.btnCancel.Location = new Point(508, 387);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // txtSourceDirectory
            // 
            this.txtSourceDirectory.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtSourceDirectory.Location = new Point(12, 25);
            this.txtSourceDirectory.Name = "txtSourceDirectory";
            this.txtSourceDirectory.Size = new Size(536, 20);
            this.txtSourceDirectory.TabIndex = 6;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnImport.ImeMode = ImeMode.NoControl;
            this.btnImport.Location = new Point(427, 387);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(75, 23);
            this.btnImport.TabIndex = 10;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(140, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Sound Empire source folder:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(149, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Sound Empire database DSN:";
            // 
            // txtDSN
            // 
            this.txtDSN.FormattingEnabled = true;
            this.txtDSN.Location = new Point(12, 65);
            this.txtDSN.Name = "txtDSN";
            this.txtDSN.Size = new Size(536, 21);
            this.txtDSN.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(298, 130);
            this.label3.Name = "label3";
            this.label3.Size = new Size(172, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Destination attribute for \"Sex\" field:";
            // 
            // cmbSexAttribute
            // 
            this.cmbSexAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSexAttribute.FormattingEnabled = true;
            this.cmbSexAttribute.Location = new Point(301, 146);
            this.cmbSexAttribute.Name = "cmbSexAttribute";
            this.cmbSexAttribute.Size = new Size(247, 21);
            this.cmbSexAttribute.TabIndex = 14;
            // 
            // cmbStyleAttribute
            // 
            this.cmbStyleAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStyleAttribute.FormattingEnabled = true;
            this.cmbStyleAttribute.Location = new Point(301, 186);
            this.cmbStyleAttribute.Name = "cmbStyleAttribute";
            this.cmbStyleAttribute.Size = new Size(247, 21);
            this.cmbStyleAttribute.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(298, 170);
            this.label4.Name = "label4";
            this.label4.Size = new Size(177, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Destination attribute for \"Style\" field:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(12, 89);
            this.label5.Name = "label5";
            this.label5.Size = new Size(79, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "Import SE type:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 224);
            this.label6.Name = "label6";
            this.label6.Size = new Size(125, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = "\"Mood\" field import rules:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(282, 224);
            this.label7.Name = "label7";
            this.label7.Size = new Size(131, 13);
            this.label7.TabIndex = 22;
            this.label7.Text = "\"Tempo\" field import rules:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(12, 250);
            this.label8.Name = "label8";
            this.label8.Size = new Size(13, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "1";
            // 
            // txtMood1
            // 
            this.txtMood1.Location = new Point(31, 247);
            this.txtMood1.Name = "txtMood1";
            this.txtMood1.Size = new Size(245, 20);
            this.txtMood1.TabIndex = 24;
            // 
            // txtMood2
            // 
            this.txtMood2.Location = new Point(31, 273);
            this.txtMood2.Name = "txtMood2";
            this.txtMood2.Size = new Size(245, 20);
            this.txtMood2.TabIndex = 26;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(12, 276);
            this.label9.Name = "label9";
            this.label9.Size = new Size(13, 13);
            this.label9.TabIndex = 25;
            this.label9.Text = "2";
            // 
            // txtMood3
            // 
            this.txtMood3.Location = new Point(31, 299);
            this.txtMood3.Name = "txtMood3";
            this.txtMood3.Size = new Size(245, 20);
            this.txtMood3.TabIndex = 28;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(12, 302);
            this.label10.Name = "label10";
            this.label10.Size = new Size(13, 13);
            this.label10.TabIndex = 27;
            this.label10.Text = "3";
            // 
            // txtMood4
            // 
            this.txtMood4.Location = new Point(31, 325);
            this.txtMood4.Name = "txtMood4";
            this.txtMood4.Size = new Size(245, 20);
            this.txtMood4.TabIndex = 30;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(12, 328);
            this.label11.Name = "label11";
            this.label11.Size = new Size(13, 13);
            this.label11.TabIndex = 29;
            this.label11.Text = "4";
            // 
            // txtMood5
            // 
            this.txtMood5.Location = new Point(31, 351);
            this.txtMood5.Name = "txtMood5";
            this.txtMood5.Size = new Size(245, 20);
            this.txtMood5.TabIndex = 32;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(12, 354);
            this.label12.Name = "label12";
            this.label12.Size = new Size(13, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "5";
            // 
            // txtTempo3
            // 
            this.txtTempo3.Location = new Point(301, 299);
            this.txtTempo3.Name = "txtTempo3";
            this.txtTempo3.Size = new Size(247, 20);
            this.txtTempo3.TabIndex = 38;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(282, 302);
            this.label15.Name = "label15";
            this.label15.Size = new Size(13, 13);
            this.label15.TabIndex = 37;
            this.label15.Text = "3";
            // 
            // txtTempo2
            // 
            this.txtTempo2.Location = new Point(301, 273);
            this.txtTempo2.Name = "txtTempo2";
            this.txtTempo2.Size = new Size(247, 20);
            this.txtTempo2.TabIndex = 36;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(282, 276);
            this.label16.Name = "label16";
            this.label16.Size = new Size(13, 13);
            this.label16.TabIndex = 35;
            this.label16.Text = "2";
            // 
            // txtTempo1
            // 
            this.txtTempo1.Location = new Point(301, 247);
            this.txtTempo1.Name = "txtTempo1";
            this.txtTempo1.Size = new Size(247, 20);
            this.txtTempo1.TabIndex = 34;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(282, 250);
            this.label17.Name = "label17";
            this.label17.Size = new Size(13, 13);
            this.label17.TabIndex = 33;
            this.label17.Text = "1";
            // 
            // cmbSolrovanType
            // 
            this.cmbSolrovanType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSolrovanType.FormattingEnabled = true;
            this.cmbSolrovanType.Location = new Point(301, 106);
            this.cmbSolrovanType.Name = "cmbSolrovanType";
            this.cmbSolrovanType.Size = new Size(247, 21);
            this.cmbSolrovanType.TabIndex = 44;
            this.cmbSolrovanType.SelectedIndexChanged += new EventHandler(this.cmbSolrovanType_SelectedIndexChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(298, 89);
            this.label18.Name = "label18";
            this.label18.Size = new Size(127, 13);
            this.label18.TabIndex = 43;
            this.label18.Text = "Destination Solrovan type:";
            // 
            // barProgress
            // 
            this.barProgress.Location = new Point(15, 387);
            this.barProgress.Name = "barProgress";
            this.barProgress.Size = new Size(398, 23);
            this.barProgress.TabIndex = 45;
            this.barProgress.Visible = false;
            // 
            // cmbSEType
            // 
            this.cmbSEType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSEType.FormattingEnabled = true;
            this.cmbSEType.Location = new Point(12, 106);
            this.cmbSEType.Name = "cmbSEType";
            this.cmbSEType.Size = new Size(267, 21);
            this.cmbSEType.TabIndex = 46;
            // 
            // ImportFromSoundEmpireForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(595, 422);
            this.Controls.Add(this.cmbSEType);
            this.Controls.Add(this.barProgress);
            this.Controls.Add(this.cmbSolrovanType);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.txtTempo3);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.txtTempo2);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtTempo1);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtMood5);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtMood4);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtMood3);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtMood2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtMood1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbStyleAttribute);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbSexAttribute);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDSN);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtSourceDirectory);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportFromSoundEmpireForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import from Sound Empire";
            this.FormClosing += new FormClosingEventHandler(this.ImportFromSoundEmpireForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ImportFromSoundEmpireForm_FormClosed);
            this.Load += new EventHandler(this.ImportFromSoundEmpireForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
