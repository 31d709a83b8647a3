/*
 * Modal dialog for picking one day from a month calendar; callers read Day after ShowDialog
 * returns OK, while the cancel button returns Cancel through its own DialogResult setting.
 */
namespace MediaPlanner.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DaySelectForm : Form
    {
        private IContainer components;
        private Button cancelButton;
        private MonthCalendar monthCalendar;
        private Button selectButton;

        public DaySelectForm()
        {
            this.InitializeComponent();
        }

        public DateTime Day
        {
            // MaxSelectionCount is 1, so the selection's start is the one day the user picked.
            get { return monthCalendar.SelectionStart; }
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DaySelectForm));
            this.monthCalendar = new MonthCalendar();
            this.cancelButton = new Button();
            this.selectButton = new Button();
            SuspendLayout();
            this.monthCalendar.AccessibleDescription = null;
            this.monthCalendar.AccessibleName = null;
            componentResourceManager.ApplyResources(this.monthCalendar, "monthCalendar");
            this.monthCalendar.BackgroundImage = null;
            this.monthCalendar.Font = null;
            this.monthCalendar.MaxSelectionCount = 1;
            this.monthCalendar.Name = "monthCalendar";
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.selectButton.AccessibleDescription = null;
            this.selectButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.selectButton, "selectButton");
            this.selectButton.BackgroundImage = null;
            this.selectButton.Font = null;
            this.selectButton.Name = "selectButton";
            this.selectButton.UseVisualStyleBackColor = true;
            this.selectButton.Click += new EventHandler(this.selectButton_Click);
            this.AcceptButton = this.selectButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            Controls.Add(this.selectButton);
            Controls.Add(this.cancelButton);
            Controls.Add(this.monthCalendar);
            this.Font = null;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DaySelectForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
        }
    }
}
