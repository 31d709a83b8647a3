using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.Plugins.DbData
{
    public delegate bool CheckString(string value, EditStringItemForm.EditType edit_type);

    /// <summary>
    /// Asks for a name; OK closes the dialog only when every OnCheckString handler accepts it.
    /// </summary>
    public class EditStringItemForm : Form
    {
        public enum EditType { Create, Rename }

        readonly TextBox _edit = new TextBox { Location = new Point(12, 12), Width = 296 };
        readonly EditType _editType;

        public event CheckString OnCheckString;

        public EditStringItemForm() : this(null, EditType.Create) { }

        public EditStringItemForm(string name, EditType edit_type)
        {
            _editType = edit_type;
            Text = "Name";
            ClientSize = new Size(320, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _edit.Text = name ?? "";
            var ok = new Button { Text = "OK", Location = new Point(152, 44), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", Location = new Point(233, 44), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Accept();
            Controls.AddRange(new Control[] { _edit, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string StringName
        {
            get { return _edit.Text; }
        }

        void Accept()
        {
            string name = _edit.Text.Trim();
            if (name.Length == 0)
                return;
            if (OnCheckString != null)
                foreach (CheckString check in OnCheckString.GetInvocationList())
                    if (!check(name, _editType))
                    {
                        MessageBox.Show(this, "The name \"" + name + "\" is already taken.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
            _edit.Text = name;
            DialogResult = DialogResult.OK;
        }
    }
}
