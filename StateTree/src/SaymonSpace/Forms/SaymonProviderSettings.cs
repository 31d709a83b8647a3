using System;
using System.Windows.Forms;
using StateTree.Properties;

namespace StateTree.SaymonSpace.Forms
{
    /// <summary>
    /// The SAYMON connection settings: server address, access token, the object that receives the
    /// data and the class of the objects created under it. With the integration on, every field
    /// must be set before OK closes the dialog.
    /// </summary>
    public class SaymonProviderSettings : Form
    {
        private readonly CheckBox EnableCheckBox = new CheckBox { Text = "Send the state tree to SAYMON", AutoSize = true };
        private readonly TextBox UriTextBox = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox AuthTokenTextBox = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox DataObjectIdTextBox = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox NestedObjectClassIdTextBox = new TextBox { Dock = DockStyle.Fill };

        public SaymonProviderSettings()
        {
            Text = Resources.SaymonActionTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Width = 480;
            Height = 250;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(EnableCheckBox);
            table.SetColumnSpan(EnableCheckBox, 2);
            AddRow(table, "Server address", UriTextBox);
            AddRow(table, "Access token", AuthTokenTextBox);
            AddRow(table, "Data object id", DataObjectIdTextBox);
            AddRow(table, "Class of nested objects", NestedObjectClassIdTextBox);

            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += OkClick;
            AcceptButton = ok;
            CancelButton = cancel;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(table);
            Controls.Add(buttons);
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public bool EnableIntegration
        {
            get { return EnableCheckBox.Checked; }
            set { EnableCheckBox.Checked = value; }
        }

        public string Uri
        {
            get { return UriTextBox.Text.Trim(); }
            set { UriTextBox.Text = value; }
        }

        public string AuthToken
        {
            get { return AuthTokenTextBox.Text.Trim(); }
            set { AuthTokenTextBox.Text = value; }
        }

        public string DataObjectId
        {
            get { return DataObjectIdTextBox.Text.Trim(); }
            set { DataObjectIdTextBox.Text = value; }
        }

        public string NestedObjectClassId
        {
            get { return NestedObjectClassIdTextBox.Text.Trim(); }
            set { NestedObjectClassIdTextBox.Text = value; }
        }

        /// <summary>
        /// The first empty field is reported, and the dialog stays open.
        /// </summary>
        private void OkClick(object sender, EventArgs e)
        {
            if (EnableIntegration)
            {
                string error = string.IsNullOrEmpty(Uri) ? Resources.RootUrlCannotBeEmpty
                    : string.IsNullOrEmpty(AuthToken) ? Resources.AuthTokenCannotBeEmpty
                    : string.IsNullOrEmpty(DataObjectId) ? Resources.ObjectIdCannotBeEmpty
                    : string.IsNullOrEmpty(NestedObjectClassId) ? Resources.NestedObjectClassIdCannotBeEmpty
                    : null;
                if (error != null)
                {
                    MessageBox.Show(this, error, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
