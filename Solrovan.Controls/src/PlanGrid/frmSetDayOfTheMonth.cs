using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Asks for a day of the month (day and month, no year) for a calendar day of the plan.
    /// </summary>
    public class frmSetDayOfTheMonth : Form
    {
        private DateTimePicker dtpDay;

        public frmSetDayOfTheMonth()
        {
            Text = Getting.EO("Day of the month", "День месяца");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(250, 70);

            // A leap year, so that 29 February can be chosen.
            dtpDay = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd MMMM", Location = new Point(8, 8), Width = 232 };
            dtpDay.MinDate = new DateTime(2000, 1, 1);
            dtpDay.MaxDate = new DateTime(2000, 12, 31);
            dtpDay.Value = new DateTime(2000, DateTime.Today.Month, DateTime.Today.Day);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(86, 38) };
            Button btnCancel = new Button { Text = Getting.EO("Cancel", "Отмена"), DialogResult = DialogResult.Cancel, Location = new Point(167, 38) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { dtpDay, btnOK, btnCancel });
        }

        public byte Day
        {
            get { return (byte)dtpDay.Value.Day; }
        }

        public byte Month
        {
            get { return (byte)dtpDay.Value.Month; }
        }
    }
}
