/*
 * Edits a working copy of LogAnalyserSettings in a user control. Assigning Source copies the log
 * directory and the four expression strings into a new object, which is exposed as Data, while the
 * source object is left untouched. The combo box picks which expression the multiline box shows,
 * with index 0 to 3 meaning Exclude, Error, Warning and Information. Changing the selection loads
 * that string into the box, and each edit writes the text back into the same slot. The directory
 * box writes through on every change, and leaving it warns when a non-empty path does not exist.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Solrovan.Parser
{
    public partial class SettingsEditor : UserControl
    {
        /// <summary>
        /// The settings object handed in by the caller; it is only read, and all edits go to data.
        /// </summary>
        private LogAnalyserSettings source = null;
        /// <summary>
        /// Working copy changed by the controls and returned by Data; it is null while Source is
        /// null.
        /// </summary>
        private LogAnalyserSettings data = null;

        public SettingsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Options to edit
        /// </summary>
        public LogAnalyserSettings Source
        {
            get
            {
                return source;
            }
            set
            {
                // Reassigning the same object keeps the current working copy and its edits; only a
                // different object replaces the copy.
                if (object.ReferenceEquals(source, value) == false)
                {
                    this.source = value;
                    if (value == null)
                    {
                        data = null;
                    }
                    else
                    {
                        data = new LogAnalyserSettings();
                        this.data.LogFilesDirectory = this.source.LogFilesDirectory;
                        this.data.ExcludeExpression = this.source.ExcludeExpression;
                        this.data.ErrorExpression = this.source.ErrorExpression;
                        this.data.WarningExpression = this.source.WarningExpression;
                        string tmpStr = this.source.InformationExpression;
                        // Only InformationExpression is turned from null into string.Empty; the
                        // other three strings are copied unchanged.
                        if (tmpStr == null)
                        {
                            this.data.InformationExpression = string.Empty;
                        }
                        else
                        {
                            this.data.InformationExpression = tmpStr;
                        }
                        // Setting index 0 raises SelectedIndexChanged only when the index actually
                        // changes, so the handler is also called directly to load the Exclude text
                        // either way.
                        cmbExpressionType.SelectedIndex = 0;
                        cmbExpressionType_SelectedIndexChanged(this, EventArgs.Empty);
                        txtLogPath.Text = this.data.LogFilesDirectory;
                    }
                }
            }
        }

        /// <summary>
        /// Edited options
        /// </summary>
        public LogAnalyserSettings Data
        {
            get
            {
                return this.data;
            }
        }

        private void btnForDefault_Click(object sender, EventArgs e)
        {
            // The dialog offers only Yes and No, so the defaults are applied on Yes.
            if ((this.data != null) && (MessageBox.Show(this, "Set the logical conditions by default?",
                "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No))
            {
                this.data.ExcludeExpression = Constants.SETTING_EXCLUDE_EXP_DEFAULT;
                this.data.ErrorExpression = Constants.SETTING_ERROR_EXP_DEFAULT;
                this.data.WarningExpression = Constants.SETTING_WARNING_EXP_DEFAULT;
                this.data.InformationExpression = Constants.SETTING_INFORMATION_EXP_DEFAULT;
                if (cmbExpressionType.SelectedIndex != -1)
                {
                    // Without this reload the box would keep showing the old text, and the next
                    // keystroke would write that old text over the new default.
                    cmbExpressionType_SelectedIndexChanged(sender, e);   // setting text
                }
            }
        }

        private void txtExpression_TextChanged(object sender, EventArgs e)
        {
            // Writes the box text into the slot chosen by the combo index; with no selection (-1)
            // the text is not stored.
            switch (cmbExpressionType.SelectedIndex)
            {
                case 0:
                    this.data.ExcludeExpression = txtExpression.Text;
                    break;
                case 1:
                    this.data.ErrorExpression = txtExpression.Text;
                    break;
                case 2:
                    this.data.WarningExpression = txtExpression.Text;
                    break;
                case 3:
                    this.data.InformationExpression = txtExpression.Text;
                    break;
            }
        }

        private void txtLogPath_TextChanged(object sender, EventArgs e)
        {
            this.data.LogFilesDirectory = txtLogPath.Text;
        }

        /// <summary>
        /// Setting txtExpression.Text here raises TextChanged, which writes the same string back
        /// into the same slot.
        /// </summary>
        private void cmbExpressionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cmbExpressionType.SelectedIndex)
            {
                case 0:
                    txtExpression.Text = this.data.ExcludeExpression;
                    break;
                case 1:
                    txtExpression.Text = this.data.ErrorExpression;
                    break;
                case 2:
                    txtExpression.Text = this.data.WarningExpression;
                    break;
                case 3:
                    txtExpression.Text = this.data.InformationExpression;
                    break;
                default:
                    txtExpression.Text = string.Empty;
                    break;
            }
        }

        private void btnSetLogPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog op = new FolderBrowserDialog();
            if (op.ShowDialog(this) == DialogResult.OK)
            {
                // Assigning the text raises TextChanged, which stores the chosen path in data.
                txtLogPath.Text = op.SelectedPath;
            }
        }

        private void txtLogPath_Leave(object sender, EventArgs e)
        {
            // Only a non-empty trimmed path is checked for existence; an empty entry is accepted
            // without a check, and the untrimmed text is what gets stored.
            string newPath = txtLogPath.Text.Trim();
            if (newPath != string.Empty)
            {
                if (Directory.Exists(newPath) == false)
                {
                    MessageBox.Show(this, "Selected directory not found!",
                        "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            this.data.LogFilesDirectory = txtLogPath.Text;
        }
    }
}
