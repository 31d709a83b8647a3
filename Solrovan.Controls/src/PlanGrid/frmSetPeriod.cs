using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Interval dialog of a grid line: sets the begin time and the comment of an interval. The
    /// begin can go from OnTime to ToTime less MinSize. On OK, Data holds the edited copy (the
    /// interval given is left as it is, so the line can move it from its old begin).
    /// </summary>
    public class frmSetPeriod : Form
    {
        private LineIntervalData _Interval;
        private LineIntervalData _Data;
        private TimeSpan _OnTime;
        private TimeSpan _ToTime;
        private TimeSpan _MinSize;
        // The picker shows times of one day counted from this date; a 25-hour day runs into the
        // next one.
        private DateTime _BaseDate = new DateTime(2000, 1, 1);

        protected DateTimePicker dtpBegin;
        protected Label lblComment;
        protected TextBox txtComment;
        /// <summary>
        /// Room for an editor of the interval's data (see frmSetInterval).
        /// </summary>
        protected Panel panEditor;

        public frmSetPeriod(LineIntervalData interval, TimeSpan on_time, TimeSpan to_time, TimeSpan min_size)
        {
            _Interval = interval;
            _OnTime = on_time;
            _ToTime = to_time;
            _MinSize = min_size;

            Text = Getting.EO("Interval", "Интервал");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(300, 250);

            Label lblBegin = new Label { Text = Getting.EO("Begin:", "Начало:"), Location = new Point(8, 11), AutoSize = true };
            dtpBegin = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss", ShowUpDown = true, Location = new Point(90, 8), Width = 100 };
            TimeSpan last = to_time - min_size;
            dtpBegin.MinDate = _BaseDate + on_time;
            dtpBegin.MaxDate = _BaseDate + (last < on_time ? on_time : last);
            TimeSpan begin = interval.Begin < on_time ? on_time : interval.Begin;
            dtpBegin.Value = _BaseDate + (begin > last ? (last < on_time ? on_time : last) : begin);

            lblComment = new Label { Text = Getting.EO("Comment:", "Комментарий:"), Location = new Point(8, 40), AutoSize = true };
            txtComment = new TextBox { Location = new Point(8, 58), Size = new Size(284, 20), MaxLength = 256, Text = interval.Comment };
            panEditor = new Panel { Location = new Point(8, 86), Size = new Size(284, 126), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(136, 218), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Text = Getting.EO("Cancel", "Отмена"), DialogResult = DialogResult.Cancel, Location = new Point(217, 218), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblBegin, dtpBegin, lblComment, txtComment, panEditor, btnOK, btnCancel });
        }

        public TimeSpan OnTime { get { return _OnTime; } }
        public TimeSpan ToTime { get { return _ToTime; } }
        public TimeSpan MinSize { get { return _MinSize; } }
        public LineIntervalData Interval { get { return _Interval; } }

        /// <summary>
        /// The edited interval; null until the dialog is closed with OK.
        /// </summary>
        public LineIntervalData Data { get { return _Data; } }

        /// <summary>
        /// Builds Data from the dialog. Returning false keeps the dialog open.
        /// </summary>
        protected virtual bool Accept()
        {
            _Data = new LineIntervalData(_Interval.AxisType, dtpBegin.Value - _BaseDate, _Interval.UserName,
                txtComment.Text, _Interval.BackColor, _Interval.Tag);
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !Accept())
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
