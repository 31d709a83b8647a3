using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl
{
    /// <summary>
    /// Picks one item (a preset, a macro) from a list shown by the items' user names.
    /// </summary>
    public class SelectValueForm : Form
    {
        private readonly ListBox ValuesListBox = new ListBox();
        private readonly Label ValuesLabel = new Label();
        private readonly Button OkButton = new Button();
        private readonly Button CancelBtn = new Button();

        public SelectValueForm(IEnumerable<ICustomItem> values)
        {
            Text = Resources.RequestToSelect;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 360);
            ShowInTaskbar = false;

            ValuesLabel.Dock = DockStyle.Top;
            ValuesLabel.Height = 20;

            ValuesListBox.Dock = DockStyle.Fill;
            ValuesListBox.IntegralHeight = false;
            ValuesListBox.DisplayMember = "UserName";
            ValuesListBox.Items.AddRange(values.OrderBy(item => item.UserName).Cast<object>().ToArray());
            ValuesListBox.SelectedIndexChanged += (sender, e) => OkButton.Enabled = ValuesListBox.SelectedItem != null;
            ValuesListBox.DoubleClick += (sender, e) => { if (ValuesListBox.SelectedItem != null) DialogResult = DialogResult.OK; };

            OkButton.Text = "OK";
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Enabled = false;
            CancelBtn.Text = "Cancel";
            CancelBtn.DialogResult = DialogResult.Cancel;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(CancelBtn);
            buttons.Controls.Add(OkButton);

            Controls.Add(ValuesListBox);
            Controls.Add(ValuesLabel);
            Controls.Add(buttons);
            AcceptButton = OkButton;
            CancelButton = CancelBtn;
        }

        /// <summary>
        /// The caption above the list.
        /// </summary>
        public string ValuesName
        {
            get { return ValuesLabel.Text; }
            set { ValuesLabel.Text = value; }
        }

        /// <summary>
        /// The chosen item; set before showing, it is the item selected at first.
        /// </summary>
        public object SelectedObject
        {
            get { return ValuesListBox.SelectedItem; }
            set { ValuesListBox.SelectedItem = value; }
        }
    }
}
