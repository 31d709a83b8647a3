using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CaptionManager
{
    /// <summary>
    /// The moment a caption action runs: an offset in seconds, or in per cent of the element.
    /// </summary>
    public class OffsetValueEditor : Form
    {
        private readonly NumericUpDown OffsetUpDown = new NumericUpDown();
        private readonly RadioButton SecondsRadioButton = new RadioButton();
        private readonly RadioButton PercentRadioButton = new RadioButton();

        public OffsetValueEditor()
        {
            Text = "Offset";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(260, 120);
            ShowInTaskbar = false;

            OffsetUpDown.SetBounds(8, 8, 244, 20);
            OffsetUpDown.Minimum = int.MinValue;
            OffsetUpDown.Maximum = int.MaxValue;
            SecondsRadioButton.Text = "Seconds";
            SecondsRadioButton.SetBounds(8, 40, 110, 20);
            PercentRadioButton.Text = "Per cent";
            PercentRadioButton.SetBounds(130, 40, 110, 20);
            var okBtn = new Button { Text = "OK", Location = new Point(96, 86), DialogResult = DialogResult.OK };
            var cancelBtn = new Button { Text = "Cancel", Location = new Point(178, 86), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { OffsetUpDown, SecondsRadioButton, PercentRadioButton, okBtn, cancelBtn });
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
            SecondsRadioButton.Checked = true;
        }

        public int TimeOffset
        {
            get { return (int)OffsetUpDown.Value; }
            set { OffsetUpDown.Value = value; }
        }

        public bool OffsetTypeSeconds
        {
            get { return SecondsRadioButton.Checked; }
            set
            {
                SecondsRadioButton.Checked = value;
                PercentRadioButton.Checked = !value;
            }
        }
    }
}
