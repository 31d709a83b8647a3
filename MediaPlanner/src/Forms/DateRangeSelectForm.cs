/*
 * Modal dialog for choosing a date range: callers may preset Begin and End, show it, then read
 * both back when ShowDialog returns OK. Both pickers use the short date format, and label and
 * layout text come from the form's resources.
 */
namespace MediaPlanner.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DateRangeSelectForm : Form
    {
        private IContainer components;
        private DateTimePicker beginDatePicker;
        private Button cancelButton;
        private Label label1;
        private Label label2;
        private Button okButton;
        private DateTimePicker endDatePicker;

        public DateRangeSelectForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the picker directly, so a value set before showing the dialog is the
        /// date the user starts from.
        /// </summary>
        public DateTime Begin
        {
            get { return beginDatePicker.Value; }
            set { beginDatePicker.Value = value; }
        }

        public DateTime End
        {
            get { return endDatePicker.Value; }
            set { endDatePicker.Value = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DateRangeSelectForm));
            this.label1 = new Label();
            this.beginDatePicker = new DateTimePicker();
            this.endDatePicker = new DateTimePicker();
            this.label2 = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            SuspendLayout();
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.beginDatePicker.AccessibleDescription = null;
            this.beginDatePicker.AccessibleName = null;
            componentResourceManager.ApplyResources(this.beginDatePicker, "beginDatePicker");
            this.beginDatePicker.BackgroundImage = null;
            this.beginDatePicker.CalendarFont = null;
            this.beginDatePicker.CustomFormat = null;
            this.beginDatePicker.Font = null;
            this.beginDatePicker.Format = DateTimePickerFormat.Short;
            this.beginDatePicker.Name = "beginDatePicker";
            this.endDatePicker.AccessibleDescription = null;
            this.endDatePicker.AccessibleName = null;
            componentResourceManager.ApplyResources(this.endDatePicker, "endDatePicker");
            this.endDatePicker.BackgroundImage = null;
            this.endDatePicker.CalendarFont = null;
            this.endDatePicker.CustomFormat = null;
            this.endDatePicker.Font = null;
            this.endDatePicker.Format = DateTimePickerFormat.Short;
            this.endDatePicker.Name = "endDatePicker";
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            componentResourceManager.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            Controls.Add(this.cancelButton);
            Controls.Add(this.okButton);
            Controls.Add(this.endDatePicker);
            Controls.Add(this.label2);
            Controls.Add(this.beginDatePicker);
            Controls.Add(this.label1);
            this.Font = null;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateRangeSelectForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
