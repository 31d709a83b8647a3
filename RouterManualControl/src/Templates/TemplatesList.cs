using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.CommonForms;
using RouterManualControl.Properties;

namespace RouterManualControl.Templates
{
    /// <summary>
    /// The schedule templates the matrix stores: creating, editing (TemplateEditor) and removing
    /// them. Each change is sent through the template manager and waited for; the list shows what
    /// the matrix holds.
    /// </summary>
    public class TemplatesList : Form
    {
        private readonly IMatrixControl matrixCtrl;
        private readonly IAcyncResult asyncResult = new AcyncResult();

        private readonly DataGridView TemplatesGridView = new DataGridView();
        private readonly ToolStrip ToolStrip = new ToolStrip();
        private readonly ToolStripButton AddButton = new ToolStripButton();
        private readonly ToolStripButton EditButton = new ToolStripButton();
        private readonly ToolStripButton RemoveButton = new ToolStripButton();

        public TemplatesList(IMatrixControl matrix)
        {
            matrixCtrl = matrix;

            Text = "Templates";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 360);
            ShowInTaskbar = false;

            AddButton.Image = Resources.add_mp;
            AddButton.Click += AddButton_Click;
            EditButton.Image = Resources.edit_mp;
            EditButton.Click += EditButton_Click;
            RemoveButton.Image = Resources.delete_mp;
            RemoveButton.Click += RemoveButton_Click;
            ToolStrip.Items.AddRange(new ToolStripItem[] { AddButton, EditButton, RemoveButton });

            TemplatesGridView.Dock = DockStyle.Fill;
            TemplatesGridView.AutoGenerateColumns = false;
            TemplatesGridView.AllowUserToAddRows = false;
            TemplatesGridView.ReadOnly = true;
            TemplatesGridView.MultiSelect = false;
            TemplatesGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            TemplatesGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            TemplatesGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "UserName", DataPropertyName = "UserName", HeaderText = "Name" });
            TemplatesGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "StartDate", DataPropertyName = "StartDate", HeaderText = "Start" });
            TemplatesGridView.Columns.Add(new DataGridViewCheckBoxColumn { Name = "IsActive", DataPropertyName = "IsActive", HeaderText = "Active" });
            TemplatesGridView.SelectionChanged += (sender, e) => EditButton.Enabled = RemoveButton.Enabled = SelectedTemplate != null;
            TemplatesGridView.DoubleClick += EditButton_Click;

            Controls.Add(TemplatesGridView);
            Controls.Add(ToolStrip);

            asyncResult.OnAcyncResultEvent += result => UpdateTemplatesList();
            UpdateTemplatesList();
        }

        private IScheduleTemplate SelectedTemplate
        {
            get
            {
                return TemplatesGridView.SelectedRows.Count > 0 ? TemplatesGridView.SelectedRows[0].DataBoundItem as IScheduleTemplate : null;
            }
        }

        private void UpdateTemplatesList()
        {
            List<IScheduleTemplate> templates = new List<IScheduleTemplate>();
            foreach (ICustomItem item in matrixCtrl.TemplateManager.Items.Collections())
            {
                IScheduleTemplate template = item as IScheduleTemplate;
                if (template != null)
                    templates.Add(template);
            }
            templates.Sort((a, b) => a.StartDate.CompareTo(b.StartDate));
            TemplatesGridView.DataSource = templates;
            EditButton.Enabled = RemoveButton.Enabled = SelectedTemplate != null;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            var template = new ScheduleTemplate { Id = Guid.NewGuid().ToString(), StartDate = DateTime.Today, State = ItemState.Creating };
            Edit(template);
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            IScheduleTemplate template = SelectedTemplate;
            if (template == null)
                return;

            template.State = ItemState.Updating;
            Edit(template);
        }

        private void Edit(IScheduleTemplate template)
        {
            var editor = new TemplateEditor(template, matrixCtrl);
            editor.OnCheckTemplate += OnCheckTemplate;
            editor.OnTryToSaveTemplate += OnTryToSaveTemplate;
            editor.ShowDialog(this);
            template.State = ItemState.None;
            UpdateTemplatesList();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            IScheduleTemplate template = SelectedTemplate;
            if (template == null)
                return;

            if (MessageBox.Show(string.Format(Resources.RemoveTemplateQuest, template.UserName), Resources.QuestionStr,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            var removed = (IScheduleTemplate)template.Clone();
            removed.State = ItemState.Removing;
            var request = new AsyncRequestForm(matrixCtrl.TemplateManager, AsyncEventType.RemoveData, removed);
            request.ShowDialog(this);
            asyncResult.ShowResult(request.ReplyResult);
        }

        /// <summary>
        /// Another template may not have the same name, nor start on the same date with the same
        /// type.
        /// </summary>
        private CheckTemplateResult OnCheckTemplate(IScheduleTemplate checkedTemplate)
        {
            foreach (ICustomItem item in matrixCtrl.TemplateManager.Items.Collections())
            {
                IScheduleTemplate other = item as IScheduleTemplate;
                if (other == null || other.Id == checkedTemplate.Id)
                    continue;
                if (other.UserName == checkedTemplate.UserName)
                    return CheckTemplateResult.NameExists;
                if (other.StartDate.Date == checkedTemplate.StartDate.Date && other.TemplateType == checkedTemplate.TemplateType)
                    return CheckTemplateResult.StartDateExists;
            }
            return CheckTemplateResult.Ok;
        }

        private void OnTryToSaveTemplate(Form ownerForm, IScheduleTemplate template, IAcyncResult editorResult)
        {
            var request = new AsyncRequestForm(matrixCtrl.TemplateManager, AsyncEventType.SaveData, template);
            request.ShowDialog(ownerForm);
            editorResult.ShowResult(request.ReplyResult);
        }
    }
}
