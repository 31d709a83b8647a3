using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid.Excel
{
    /// <summary>
    /// Progress of the export to Excel: the first bar counts the days of the plan, the second the
    /// lines of the day being written. Cancel (or closing the window) sets IsCanceling, which the
    /// export checks between lines and days.
    /// </summary>
    public class frmToExcelProgress : Form
    {
        private Label lblInfo;
        private ProgressBar prgDays;
        private ProgressBar prgLines;
        private volatile bool _IsCanceling;

        public frmToExcelProgress()
        {
            Text = Getting.EO("Export to Excel", "Экспорт в Excel");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 110);

            lblInfo = new Label { Location = new Point(8, 8), Size = new Size(304, 16) };
            prgDays = new ProgressBar { Location = new Point(8, 28), Size = new Size(304, 16) };
            prgLines = new ProgressBar { Location = new Point(8, 50), Size = new Size(304, 16) };
            Button btnCancel = new Button { Text = Getting.EO("Cancel", "Отмена"), Location = new Point(237, 78) };
            btnCancel.Click += delegate { _IsCanceling = true; };
            Controls.AddRange(new Control[] { lblInfo, prgDays, prgLines, btnCancel });
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _IsCanceling = true;
            base.OnFormClosing(e);
        }

        public bool IsCanceling { get { return _IsCanceling; } }

        public string Info
        {
            get { return lblInfo.Text; }
            set { lblInfo.Text = value; }
        }

        public int MaxProgress1
        {
            get { return prgDays.Maximum; }
            set { prgDays.Maximum = value; }
        }

        public int Progress1
        {
            get { return prgDays.Value; }
            set { prgDays.Value = System.Math.Min(value, prgDays.Maximum); }
        }

        public int MaxProgress2
        {
            get { return prgLines.Maximum; }
            set { prgLines.Maximum = value; }
        }

        public int Progress2
        {
            get { return prgLines.Value; }
            set { prgLines.Value = System.Math.Min(value, prgLines.Maximum); }
        }
    }
}
