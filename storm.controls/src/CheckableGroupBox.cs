using System;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
    /// <summary>
    /// A group box whose title is a check box: unchecked, the controls inside are disabled.
    /// </summary>
    public class CheckableGroupBox : GroupBox
    {
        private readonly CheckBox checkBox = new CheckBox();

        public CheckableGroupBox()
        {
            checkBox.AutoSize = true;
            checkBox.Location = new Point(8, 0);
            checkBox.CheckedChanged += (sender, e) =>
            {
                UpdateChildren();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(checkBox);
        }

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; UpdateChildren(); }
        }

        public override string Text
        {
            get { return checkBox != null ? checkBox.Text : base.Text; }
            set { if (checkBox != null) checkBox.Text = value; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != checkBox)
                e.Control.Enabled = Checked;
        }

        private void UpdateChildren()
        {
            foreach (Control control in Controls)
                if (control != checkBox)
                    control.Enabled = checkBox.Checked;
        }
    }
}
