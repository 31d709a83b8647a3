using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    /// <summary>
    /// Edits a batch: its name, which no other batch may have, and its schedules and processing in
    /// the action's own editor (TunableEditor). OK leaves the edited batch in Batch.
    /// </summary>
    public class EditBatchForm : Form
    {
        readonly TextBox _name = new TextBox { Location = new Point(60, 12), Width = 420 };
        readonly TunableEditor _editor = new TunableEditor { Location = new Point(8, 40) };
        readonly HashSet<string> _taken;

        public ScheduleBatch Batch { get; private set; }

        public EditBatchForm(HashSet<string> taken_names) : this(new ScheduleBatch(), taken_names) { }

        public EditBatchForm(ScheduleBatch batch, HashSet<string> taken_names)
        {
            _taken = taken_names;
            Text = "Batch";
            ClientSize = new Size(496, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _name.Text = batch.Name ?? "";
            _editor.TunableSettings = new AdjustBlkSizesArgs { BatchArgs = (ScheduleBatch)batch.Clone() };
            var ok = new Button { Text = "OK", Location = new Point(324, 366), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", Location = new Point(405, 366), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Accept();
            Controls.AddRange(new Control[] { new Label { Text = "Name", Location = new Point(8, 15), Width = 50 }, _name, _editor, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        void Accept()
        {
            string name = _name.Text.Trim();
            string error = name.Length == 0 ? "The batch needs a name." : _taken.Contains(name) ? "Another batch is named \"" + name + "\"." : null;
            try
            {
                if (error == null)
                {
                    ScheduleBatch batch = ((AdjustBlkSizesArgs)_editor.TunableSettings).BatchArgs;
                    batch.Name = name;
                    Batch = batch;
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            catch (FentetorException ex)
            {
                error = ex.Message;
            }
            MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
