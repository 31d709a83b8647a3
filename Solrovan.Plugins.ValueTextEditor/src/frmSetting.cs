using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solrovan.Plugins.Properties;

namespace Solrovan.Plugins
{
    /// <summary>
    /// The settings of the value text editor: the value server address and the list of items, each
    /// edited in a property grid. The changes are made on copies and reach the editor's list on OK;
    /// every item needs a value name that no other item has.
    /// </summary>
    public class frmSetting : Form
    {
        readonly global::ValueTextEditor.DoValueTextEditor _do;
        readonly TextBox txtAddress = new TextBox { Dock = DockStyle.Top };
        readonly ListBox lstItems = new ListBox { Dock = DockStyle.Left, Width = 180 };
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
        readonly List<KeyValuePair<SettingItem, SettingItem>> _items;

        public string ValueServerAddress
        {
            get { return txtAddress.Text.Trim(); }
            set { txtAddress.Text = value; }
        }

        public frmSetting(global::ValueTextEditor.DoValueTextEditor editor)
        {
            _do = editor;
            // Each pair holds the editor's item (null for a new one) and the copy that is edited.
            _items = editor.Items.Fixed.Select(i => new KeyValuePair<SettingItem, SettingItem>(i, (SettingItem)i.Clone())).ToList();
            var add = new Button { Text = "Add", Dock = DockStyle.Left };
            var delete = new Button { Text = "Delete", Dock = DockStyle.Left };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.AddRange(new Control[] { delete, add, ok, cancel });
            Controls.Add(grid);
            Controls.Add(lstItems);
            Controls.Add(txtAddress);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Value text editor";
            Width = 560;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;

            lstItems.SelectedIndexChanged += (s, e) => grid.SelectedObject = lstItems.SelectedIndex < 0 ? null : _items[lstItems.SelectedIndex].Value;
            grid.PropertyValueChanged += (s, e) => FillList(lstItems.SelectedIndex);
            add.Click += (s, e) =>
            {
                _items.Add(new KeyValuePair<SettingItem, SettingItem>(null, new SettingItem { ValueName = "Value" + (_items.Count + 1) }));
                FillList(_items.Count - 1);
            };
            delete.Click += (s, e) =>
            {
                if (lstItems.SelectedIndex < 0 || MessageBox.Show(Resources.msg_DeleteSelectedItems, Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                _items.RemoveAt(lstItems.SelectedIndex);
                FillList(-1);
            };
            FormClosing += frmSetting_FormClosing;
            FillList(-1);
        }

        void FillList(int selected)
        {
            lstItems.Items.Clear();
            foreach (var pair in _items)
                lstItems.Items.Add(pair.Value.ValueName ?? "");
            lstItems.SelectedIndex = selected < lstItems.Items.Count ? selected : -1;
        }

        void frmSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
                return;
            if (_items.Any(p => string.IsNullOrEmpty(p.Value.ValueName)))
            {
                MessageBox.Show(Resources.msg_ParamsIsNotSet, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }
            if (_items.GroupBy(p => p.Value.ValueName).Any(g => g.Count() > 1))
            {
                MessageBox.Show(Resources.msg_ValueNameIsUsed, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }
            foreach (SettingItem item in _do.Items.Fixed)
                if (!_items.Any(p => p.Key == item))
                    _do.Items.Remove(item);
            foreach (var pair in _items)
            {
                if (pair.Key == null)
                {
                    _do.Add(pair.Value);
                    continue;
                }
                pair.Value.FromVid = pair.Key.FromVid;
                pair.Value.CurrentText = pair.Key.CurrentText;
                _do.Items.Replace(pair.Key, pair.Value);
            }
        }
    }
}
