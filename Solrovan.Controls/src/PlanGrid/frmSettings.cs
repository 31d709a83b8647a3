using System.Drawing;
using System.Windows.Forms;
using Solrovan.Localization;

namespace Solrovan.PlanGrid
{
    /// <summary>
    /// Asks for the row height of the plan grid, in pixels.
    /// </summary>
    public class frmSettings : Form
    {
        private NumericUpDown numRowHeight;

        public frmSettings(int row_height)
        {
            Text = Getting.EO("Settings", "Настройки");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(250, 70);

            Label lbl = new Label { Text = Getting.EO("Row height:", "Высота строки:"), Location = new Point(8, 11), AutoSize = true };
            numRowHeight = new NumericUpDown { Minimum = 10, Maximum = 200, Location = new Point(150, 8), Width = 90 };
            numRowHeight.Value = System.Math.Min(200, System.Math.Max(10, row_height));
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(86, 38) };
            Button btnCancel = new Button { Text = Getting.EO("Cancel", "Отмена"), DialogResult = DialogResult.Cancel, Location = new Point(167, 38) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbl, numRowHeight, btnOK, btnCancel });
        }

        public int RowHieght
        {
            get { return (int)numRowHeight.Value; }
        }
    }
}
