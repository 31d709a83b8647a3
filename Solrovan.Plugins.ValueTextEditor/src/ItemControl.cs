using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrovan.Plugins
{
    /// <summary>
    /// One row of the value text editor: the item's name, its text, and the buttons that send the
    /// text to the value server (SetText) or read the server's text back (CancelText). Texts of the
    /// flash format take &lt;b&gt;, &lt;u&gt; and &lt;i&gt; tags around the selection.
    /// </summary>
    public class ItemControl : UserControl
    {
        readonly Label lblName = new Label { Dock = DockStyle.Top, Height = 18 };
        readonly TextBox txtValue = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        readonly Button btnSet = new Button { Text = "Set", Dock = DockStyle.Right, Width = 75 };
        readonly Button btnCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, Width = 75 };

        public SettingItem Item { get; private set; }

        public event Func<SettingItem, string, bool> SetText;
        public event Func<SettingItem, bool> CancelText;

        public ItemControl(SettingItem item)
        {
            Item = item;
            Width = 400;
            lblName.Text = string.IsNullOrEmpty(item.Name) ? item.ValueName : item.Name;
            txtValue.Text = item.CurrentText;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 26 };
            buttons.Controls.Add(btnSet);
            buttons.Controls.Add(btnCancel);
            Controls.Add(txtValue);
            Controls.Add(buttons);
            Controls.Add(lblName);
            BorderStyle = BorderStyle.FixedSingle;
            btnSet.Click += (s, e) => { if (SetText != null) SetText(Item, txtValue.Text); };
            btnCancel.Click += (s, e) => { if (CancelText != null) CancelText(Item); };
        }

        /// <summary>
        /// The text that the value server holds for the item.
        /// </summary>
        public void ValueTextFromEvent(string text)
        {
            txtValue.Text = text;
            txtValue.BackColor = SystemColors.Window;
        }

        public void SetB() { Tag("b"); }

        public void SetU() { Tag("u"); }

        public void SetI() { Tag("i"); }

        void Tag(string tag)
        {
            if (Item.Format != SettingItem.EValueTextFormat.flash)
                return;
            int start = txtValue.SelectionStart;
            txtValue.SelectedText = "<" + tag + ">" + txtValue.SelectedText + "</" + tag + ">";
            txtValue.SelectionStart = start;
        }
    }
}
