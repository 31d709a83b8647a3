using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CmnForms
{
    /// <summary>
    /// Edits one line of text. OK closes the dialog only when the OnCheckString handler accepts
    /// the text; otherwise the reason it sets in CheckStringText is shown.
    /// </summary>
    public class EditStringItemForm : Form, IEditStringItem
    {
        public event CheckString OnCheckString;

        private readonly Label ValueLabel = new Label();
        private readonly TextBox ValueTextBox = new TextBox();
        private readonly Label CheckLabel = new Label();
        private readonly Button OkBtn = new Button();
        private readonly Button CancelBtn = new Button();

        public EditStringItemForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 120);
            ShowInTaskbar = false;

            ValueLabel.Location = new Point(8, 8);
            ValueLabel.AutoSize = true;
            ValueTextBox.Location = new Point(8, 28);
            ValueTextBox.Width = 344;
            CheckLabel.Location = new Point(8, 54);
            CheckLabel.Size = new Size(344, 28);
            CheckLabel.ForeColor = Color.Red;
            OkBtn.Text = "OK";
            OkBtn.Location = new Point(196, 88);
            OkBtn.Click += OkBtn_Click;
            CancelBtn.Text = "Cancel";
            CancelBtn.Location = new Point(278, 88);
            CancelBtn.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { ValueLabel, ValueTextBox, CheckLabel, OkBtn, CancelBtn });
            AcceptButton = OkBtn;
            CancelButton = CancelBtn;
        }

        public string LabelText
        {
            get { return ValueLabel.Text; }
            set { ValueLabel.Text = value; }
        }

        public string StringValue
        {
            get { return ValueTextBox.Text; }
            set { ValueTextBox.Text = value; }
        }

        public string CheckStringText
        {
            get { return CheckLabel.Text; }
            set { CheckLabel.Text = value; }
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            CheckStringText = string.Empty;
            if (OnCheckString != null && !OnCheckString(this))
                return;
            DialogResult = DialogResult.OK;
        }
    }
}
