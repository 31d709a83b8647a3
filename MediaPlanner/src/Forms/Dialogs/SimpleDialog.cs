using System;
using System.Drawing;
using System.Windows.Forms;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// The plain layout of the planner's small dialogs, built in code: labelled fields one under the
    /// other and OK / Cancel buttons. OK closes the dialog only when ValidateInput accepts the input.
    /// </summary>
    public class SimpleDialog : Form
    {
        protected readonly TableLayoutPanel Fields = new TableLayoutPanel();
        protected readonly Button OkButton = new Button();
        protected readonly Button CancelBtn = new Button();

        public SimpleDialog()
        {
            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 140);

            Fields.Dock = DockStyle.Fill;
            Fields.ColumnCount = 2;
            Fields.Padding = new Padding(6);
            Fields.AutoScroll = true;
            Fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
            OkButton.Text = "OK";
            CancelBtn.Text = "Cancel";
            CancelBtn.DialogResult = DialogResult.Cancel;
            OkButton.Click += (sender, e) =>
            {
                if (ValidateInput())
                    DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(CancelBtn);
            buttons.Controls.Add(OkButton);
            AcceptButton = OkButton;
            CancelButton = CancelBtn;

            Controls.Add(Fields);
            Controls.Add(buttons);
        }

        /// <summary>Adds a field with its label (no label for null) and returns the control.</summary>
        protected T AddField<T>(string label, T control, int height = 0) where T : Control
        {
            control.Dock = DockStyle.Fill;
            if (height > 0)
            {
                control.Height = height;
                Fields.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            }
            else
                Fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null)
            {
                Fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, Fields.RowCount);
                Fields.Controls.Add(control, 1, Fields.RowCount);
            }
            else
            {
                Fields.Controls.Add(control, 0, Fields.RowCount);
                Fields.SetColumnSpan(control, 2);
            }
            Fields.RowCount++;
            return control;
        }

        /// <summary>Whether the input may be taken; a dialog that refuses it says why.</summary>
        protected virtual bool ValidateInput()
        {
            return true;
        }

        protected bool Refuse(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
