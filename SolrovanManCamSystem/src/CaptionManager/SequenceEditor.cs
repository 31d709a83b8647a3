using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CaptionManager
{
    /// <summary>
    /// Edits when a caption sequence applies: the element's media type and user attribute, the
    /// block's media type and user attribute, its group and its priority. The sequence changes
    /// only on OK.
    /// </summary>
    public class SequenceEditor : Form
    {
        private readonly TitrationActionSequence sequence;
        private readonly ComboBox ElementTypeComboBox = new ComboBox();
        private readonly TextBox ElementAttributeTextBox = new TextBox();
        private readonly ComboBox BlockTypeComboBox = new ComboBox();
        private readonly TextBox BlockAttributeTextBox = new TextBox();
        private readonly TextBox GroupTextBox = new TextBox();
        private readonly NumericUpDown PriorityUpDown = new NumericUpDown();

        public SequenceEditor(TitrationActionSequence actionSequence)
        {
            sequence = actionSequence;

            Text = "Caption sequence";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 330);
            ShowInTaskbar = false;

            ElementTypeComboBox.DropDownStyle = BlockTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ElementTypeComboBox.DataSource = Enum.GetValues(typeof(MediaType));
            BlockTypeComboBox.DataSource = Enum.GetValues(typeof(BlockMediaType));
            PriorityUpDown.Minimum = int.MinValue;
            PriorityUpDown.Maximum = int.MaxValue;

            int top = 8;
            foreach (var row in new[] {
                Tuple.Create("Element type", (Control)ElementTypeComboBox), Tuple.Create("Element attribute", (Control)ElementAttributeTextBox),
                Tuple.Create("Block type", (Control)BlockTypeComboBox), Tuple.Create("Block attribute", (Control)BlockAttributeTextBox),
                Tuple.Create("Group", (Control)GroupTextBox), Tuple.Create("Priority", (Control)PriorityUpDown) })
            {
                Controls.Add(new Label { Text = row.Item1, Location = new Point(8, top), AutoSize = true });
                row.Item2.SetBounds(8, top + 18, 324, 20);
                Controls.Add(row.Item2);
                top += 48;
            }

            var okBtn = new Button { Text = "OK", Location = new Point(176, 298) };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", Location = new Point(258, 298), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { okBtn, cancelBtn });
            CancelButton = cancelBtn;

            Load += (s, e) =>
            {
                ElementTypeComboBox.SelectedItem = sequence.ElementMediaType;
                BlockTypeComboBox.SelectedItem = sequence.BlockMediaType;
            };
            ElementAttributeTextBox.Text = sequence.ElementUserAttribute;
            BlockAttributeTextBox.Text = sequence.BlockUserAttribute;
            GroupTextBox.Text = sequence.Group;
            PriorityUpDown.Value = sequence.Priority;
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            sequence.ElementMediaType = (MediaType)ElementTypeComboBox.SelectedItem;
            sequence.BlockMediaType = (BlockMediaType)BlockTypeComboBox.SelectedItem;
            sequence.ElementUserAttribute = ElementAttributeTextBox.Text.Trim();
            sequence.BlockUserAttribute = BlockAttributeTextBox.Text.Trim();
            sequence.Group = GroupTextBox.Text.Trim();
            sequence.Priority = (int)PriorityUpDown.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
