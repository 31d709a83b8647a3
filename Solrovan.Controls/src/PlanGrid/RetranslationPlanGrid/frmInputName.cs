using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    /// <summary>
    /// Asks for the name of a plan, whether it is active, and the date it begins on. A plan
    /// without a begin date has BeginDate DateTime.MinValue.
    /// </summary>
    public class frmInputName : Form
    {
        private TextBox txtName;
        private CheckBox chkActive;
        private DateTimePicker dtpBeginDate;

        public frmInputName(bool active, string name, DateTime begin_date)
        {
            Text = Getting.EO("Plan", "План");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 130);

            Label lblName = new Label { Text = Getting.EO("Name:", "Наименование:"), Location = new Point(8, 11), AutoSize = true };
            txtName = new TextBox { Text = name, Location = new Point(110, 8), Width = 182 };
            chkActive = new CheckBox { Text = Getting.EO("Active", "Активен"), Checked = active, Location = new Point(110, 36), AutoSize = true };
            Label lblDate = new Label { Text = Getting.EO("Begin date:", "Дата начала:"), Location = new Point(8, 67), AutoSize = true };
            dtpBeginDate = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Location = new Point(110, 64), Width = 182 };
            dtpBeginDate.Value = begin_date == DateTime.MinValue ? DateTime.Today : begin_date;
            dtpBeginDate.Checked = begin_date != DateTime.MinValue;

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(136, 98) };
            Button btnCancel = new Button { Text = Getting.EO("Cancel", "Отмена"), DialogResult = DialogResult.Cancel, Location = new Point(217, 98) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblName, txtName, chkActive, lblDate, dtpBeginDate, btnOK, btnCancel });
        }

        /// <summary>
        /// A plan needs a name: OK with an empty one keeps the dialog open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && NameValue.Length == 0)
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        public string NameValue
        {
            get { return txtName.Text.Trim(); }
        }

        public bool Active
        {
            get { return chkActive.Checked; }
        }

        public DateTime BeginDate
        {
            get { return dtpBeginDate.Checked ? dtpBeginDate.Value.Date : DateTime.MinValue; }
        }
    }
}
