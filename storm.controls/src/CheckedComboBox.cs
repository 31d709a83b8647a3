using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace storm.controls
{
    /// <summary>
    /// A combo box whose drop-down is a checked list: the text shows the checked items joined by
    /// ValueSeparator; ItemCheck is raised as the checked list raises it.
    /// </summary>
    public class CheckedComboBox : ComboBox
    {
        private readonly CheckedListBox list = new CheckedListBox();
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown();
        private readonly HashSet<int> checkedIndices = new HashSet<int>();

        public CheckedComboBox()
        {
            list.BorderStyle = BorderStyle.None;
            list.ItemCheck += OnListItemCheck;
            var host = new ToolStripControlHost(list) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false };
            dropDown.Padding = Padding.Empty;
            dropDown.Items.Add(host);
            dropDown.Closed += (sender, e) => OnDropDownClosed(EventArgs.Empty);
        }

        public event ItemCheckEventHandler ItemCheck;

        public string ValueSeparator { get; set; } = ", ";

        public bool CheckOnClick
        {
            get { return list.CheckOnClick; }
            set { list.CheckOnClick = value; }
        }

        /// <summary>The checked items, in the order of the list.</summary>
        public IList CheckedItems
        {
            get { return checkedIndices.OrderBy(i => i).Where(i => i < Items.Count).Select(i => Items[i]).ToList(); }
        }

        public void SetItemChecked(int index, bool value)
        {
            if (value)
                checkedIndices.Add(index);
            else
                checkedIndices.Remove(index);
            UpdateText();
        }

        public bool GetItemChecked(int index)
        {
            return checkedIndices.Contains(index);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            list.ItemCheck -= OnListItemCheck;
            list.Items.Clear();
            for (int i = 0; i < Items.Count; i++)
                list.Items.Add(GetItemText(Items[i]), checkedIndices.Contains(i));
            list.ItemCheck += OnListItemCheck;
            ((ToolStripControlHost)dropDown.Items[0]).Size = new Size(Width, Math.Min(200, Math.Max(1, Items.Count) * list.ItemHeight + 4));
            BeginInvoke(new Action(() =>
            {
                DroppedDown = false;
                dropDown.Show(this, 0, Height);
            }));
        }

        private void OnListItemCheck(object sender, ItemCheckEventArgs e)
        {
            ItemCheck?.Invoke(this, e);
            SetItemChecked(e.Index, e.NewValue == CheckState.Checked);
        }

        private void UpdateText()
        {
            Text = string.Join(ValueSeparator ?? "", CheckedItems.Cast<object>().Select(GetItemText));
        }
    }
}
