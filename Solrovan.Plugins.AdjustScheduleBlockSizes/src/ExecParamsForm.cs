using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    /// <summary>
    /// The days a batch run covers, both ends included.
    /// </summary>
    public class ExecutionParams
    {
        public DateTime From = DateTime.Today;
        public DateTime To = DateTime.Today;
    }

    /// <summary>
    /// Asks for the days of a batch run; OK writes them into the parameters it was given.
    /// </summary>
    public class ExecParamsForm : Form
    {
        readonly DateTimePicker _from = new DateTimePicker { Location = new Point(60, 12), Width = 150 };
        readonly DateTimePicker _to = new DateTimePicker { Location = new Point(60, 40), Width = 150 };

        public ExecParamsForm(ExecutionParams exec_params)
        {
            Text = "Execute batches";
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _from.Value = exec_params.From;
            _to.Value = exec_params.To;
            var ok = new Button { Text = "OK", Location = new Point(132, 76), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Location = new Point(213, 76), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => { exec_params.From = _from.Value.Date; exec_params.To = _to.Value.Date; };
            Controls.AddRange(new Control[] { new Label { Text = "From", Location = new Point(12, 15), Width = 45 }, _from,
                new Label { Text = "To", Location = new Point(12, 43), Width = 45 }, _to, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
