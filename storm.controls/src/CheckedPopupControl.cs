/*
 * Wraps a MultiSelectionList as a grid popup for choosing which values of one column's property to
 * filter on. Update adds one tree node per value, plus an optional blanks node tagged null, and
 * checks those already filtered. Fill then rewrites the grid's filters for the column from the
 * checked nodes. The list's OK and Cancel clicks are relayed as the Applied and Hidden events, and
 * the popup always asks for a fixed size of 180 by 300.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace storm.controls
{       
    public class CheckedPopupControl : IGridPopupControl, IDisposable
    {
        private readonly MultiSelectionList multiList;

        public CheckedPopupControl()
        {
            multiList = new MultiSelectionList();
            multiList.Dock = DockStyle.Fill;

            multiList.OkClick += new EventHandler(multiList_OkClick);
            multiList.CancelClick += new EventHandler(multiList_CancelClick);
        }

        private void multiList_CancelClick(object sender, EventArgs e)
        {
            if (Hidden != null)
                Hidden(this, EventArgs.Empty);
        }

        private void multiList_OkClick(object sender, EventArgs e)
        {
            if (Applied != null)
                Applied(this, EventArgs.Empty);
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            return new Size(180, 300);
        }

        public void Clear()
        {
            multiList.Clear();
        }

        public void Update(DataGridViewEx grid, 
            string prop, 
            IList<object> values,
            Dictionary<object, string> valueMap, 
            bool hasBlanks, 
            bool all)
        {
            // IgnoreAfterCheck stays true for the whole population, including setting the all
            // node, and is reset only at the end.
            multiList.IgnoreAfterCheck = true;

            if (hasBlanks)
            {
                TreeNode blankNode = new TreeNode();
                blankNode.Text = Resources.Str_Filter_Blanks;
                blankNode.Tag = null;

                if (grid.HasFilter(prop, null) || all)
                    blankNode.Checked = true;

                multiList.Tree.Nodes.Add(blankNode);
            }

            foreach (object val in values)
            {
                TreeNode valNode = new TreeNode();

                // Every value needs an entry in valueMap, otherwise the dictionary indexer throws
                // KeyNotFoundException.
                valNode.Text = valueMap[val];
                valNode.Tag = val;

                if (grid.HasFilter(prop, val) || all)
                    valNode.Checked = true;

                multiList.Tree.Nodes.Add(valNode);
            }

            multiList.AllNode.Checked = all;
            multiList.IgnoreAfterCheck = false;
        }

        public void Fill(DataGridViewEx grid, DataGridViewHeaderCellEx cell)
        {
            // Both branches first clear the column's filters; with the all node checked none are
            // re-added, otherwise each checked node's Tag, null for blanks, becomes a filter.
            if (multiList.AllNode.Checked)
                grid.RemoveFilters(cell.OwningColumn.DataPropertyName);
            else
            {
                grid.RemoveFilters(cell.OwningColumn.DataPropertyName);

                foreach (TreeNode node in multiList.Tree.Nodes)
                    if (node != multiList.AllNode && node.Checked)
                        grid.AddFilter(cell.OwningColumn.DataPropertyName, node.Tag);
            }
        }

        public Control Control
        {
            get { return multiList; }
        }

        public event EventHandler Hidden;

        public event EventHandler Applied;

        public void Dispose()
        {
            multiList.Dispose();
        }
    }
}
