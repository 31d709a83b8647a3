/*
 * Dialog for naming a new report or renaming an existing one. The one-argument constructor is for
 * a new report; the other pre-fills the name and keeps it as BaseReportName. The button accepts
 * only when the trimmed name is not empty and no template in the list already uses it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public partial class ReportEditor : Form
    {
        #region Строковые поля

        private string BaseReportName=string.Empty;

        #endregion

        private readonly BindingList<ReportTemplate> ReportTemplates;

        public ReportEditor(BindingList<ReportTemplate> reportTemplates)
        {
            InitializeComponent();
            ReportTemplates = reportTemplates;
        }

        /// <summary>
        /// Rename mode: keeping the original name needs no uniqueness check.
        /// </summary>
        public ReportEditor(string reportName, BindingList<ReportTemplate> reportTemplates)
        {
            InitializeComponent();
            BaseReportName = reportName;
            ReportName = reportName;
            ReportTemplates = reportTemplates;
            EditReportButton.Text = "Изменить";
        }

        /// <summary>
        /// Returns the raw text box contents, without the trimming the validation applies.
        /// </summary>
        public string ReportName
        {
            get { return ReportNameTextBox.Text; }
            set { ReportNameTextBox.Text = value; }
        }

        private void EditReportButton_Click(object sender, EventArgs e)
        {
            var editorReportName = ReportName.Trim();
            if (string.IsNullOrEmpty(editorReportName))
            {
                MessageBox.Show(Resources.Str_InputReportName);
                return;
            }
            // For a new report BaseReportName is empty, so the name is always checked; the
            // comparison is exact and case-sensitive.
            if (BaseReportName != editorReportName)
            {
                foreach (ReportTemplate templateItem in ReportTemplates)
                {
                    if (templateItem.Name == editorReportName)
                    {
                        MessageBox.Show("Отчет с таким именем уже существует", Resources.Str_Warning,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
