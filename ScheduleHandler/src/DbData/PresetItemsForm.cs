using System.Drawing;
using System.Windows.Forms;
using Solrovan.Sys;

namespace Solrovan.Plugins.DbData
{
    /// <summary>
    /// Lists the presets stored under a node of the media base's data tree table; OK leaves the
    /// chosen one in PresetItem.
    /// </summary>
    public class PresetItemsForm : Form
    {
        readonly ListBox _list = new ListBox { Location = new Point(12, 12), Size = new Size(296, 200), DisplayMember = "StrId" };

        public PresetItemsForm(string root_node)
        {
            Text = "Presets";
            ClientSize = new Size(320, 256);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            foreach (DataTreeItem item in MdbEngine.GetDataTreeTable().GetChildren(root_node))
                _list.Items.Add(item);
            var ok = new Button { Text = "OK", Location = new Point(152, 220), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Location = new Point(233, 220), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            _list.DoubleClick += (s, e) => { if (_list.SelectedItem != null) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { _list, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DataTreeItem PresetItem
        {
            get { return _list.SelectedItem as DataTreeItem; }
        }
    }
}
