using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CaptionManager
{
    /// <summary>
    /// Edits one step of a caption action: its name, the caption device it goes to (one of the
    /// caption settings' devices), the command and its parameters (one "name=value" a line). The
    /// step changes only on OK.
    /// </summary>
    public class EditSimpleAction : Form
    {
        private readonly SimpleTitrationAction action;
        private readonly TextBox NameTextBox = new TextBox();
        private readonly ComboBox DeviceComboBox = new ComboBox();
        private readonly TextBox CmdTextBox = new TextBox();
        private readonly TextBox ParamsTextBox = new TextBox();

        public EditSimpleAction(SimpleTitrationAction simpleAction, CaptionSettings settings)
        {
            action = simpleAction;

            Text = "Caption step";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 300);
            ShowInTaskbar = false;

            DeviceComboBox.Items.AddRange(settings.DevicesMap.Keys.Cast<object>().ToArray());
            ParamsTextBox.Multiline = true;
            ParamsTextBox.ScrollBars = ScrollBars.Vertical;

            int top = 8;
            foreach (var row in new[] { Tuple.Create("Name", (Control)NameTextBox), Tuple.Create("Device", (Control)DeviceComboBox), Tuple.Create("Command", (Control)CmdTextBox) })
            {
                Controls.Add(new Label { Text = row.Item1, Location = new Point(8, top), AutoSize = true });
                row.Item2.SetBounds(8, top + 18, 324, 20);
                Controls.Add(row.Item2);
                top += 48;
            }
            Controls.Add(new Label { Text = "Parameters (name=value)", Location = new Point(8, top), AutoSize = true });
            ParamsTextBox.SetBounds(8, top + 18, 324, 96);
            Controls.Add(ParamsTextBox);

            var okBtn = new Button { Text = "OK", Location = new Point(176, 268) };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", Location = new Point(258, 268), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { okBtn, cancelBtn });
            CancelButton = cancelBtn;

            NameTextBox.Text = action.Name;
            DeviceComboBox.Text = action.DeviceId;
            CmdTextBox.Text = action.Cmd;
            ParamsTextBox.Lines = action.Params.Select(p => p.Key + "=" + p.Value).ToArray();
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            action.Name = NameTextBox.Text.Trim();
            action.DeviceId = DeviceComboBox.Text.Trim();
            action.Cmd = CmdTextBox.Text.Trim();
            action.Params.Clear();
            foreach (string line in ParamsTextBox.Lines.Where(l => l.Trim().Length > 0))
            {
                int split = line.IndexOf('=');
                action.Params.Add(split < 0
                    ? new KeyValuePair<string, string>(line.Trim(), string.Empty)
                    : new KeyValuePair<string, string>(line.Substring(0, split).Trim(), line.Substring(split + 1)));
            }
            DialogResult = DialogResult.OK;
        }
    }
}
