/*
 * Context menu that rebuilds itself each time it opens over a DataGridView, with one checkable
 * item per column in display order; checking or unchecking an item shows or hides that column.
 * Columns whose trimmed header is empty or starts with "~" get no item. The menu does not open
 * when its source is not a grid or when no items remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RouterManualControl.Controls
{
    public class DataGridViewColumnSelector : ContextMenuStrip
    {
        /// <summary>
        /// Overrides the colours behind item check marks, both plain and selected.
        /// </summary>
        private class ColorTable : ProfessionalColorTable
        {
            public override System.Drawing.Color CheckBackground
            {
                get
                {
                    return System.Drawing.SystemColors.Info;
                }
            }

            public override System.Drawing.Color CheckSelectedBackground
            {
                get
                {
                    return System.Drawing.SystemColors.ControlLight;
                }
            }
        }

        public DataGridViewColumnSelector()
        {
            this.Renderer = new ToolStripProfessionalRenderer(new ColorTable());
        }

        protected override void OnOpening(CancelEventArgs e)
        {
            DataGridView dgv = this.SourceControl as DataGridView;

            if (dgv == null)
            {
                e.Cancel = true;
                return;
            }

            List<DataGridViewColumn> columnList = new List<DataGridViewColumn>(dgv.Columns.Count);

            foreach (DataGridViewColumn column in dgv.Columns)
            {
                columnList.Add(column);
            }

            // Orders the items the way the user sees the columns; for example, columns with
            // DisplayIndex 2, 0 and 1 are listed as 0, 1, 2.
            columnList.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));

            // Items are rebuilt on every opening, so the list reflects column changes made since
            // the last time the menu was shown.
            this.Items.Clear();

            foreach (DataGridViewColumn column in columnList)
            {
                string text = column.HeaderText.Trim();

                if (text == string.Empty || text.StartsWith("~"))
                {
                    // Column without header text should be ignored
                    continue;
                }

                // The handler reads the column back from the item's Tag, so each item toggles only
                // the column it was built for.
                ToolStripMenuItem item = new ToolStripMenuItem(text, null, delegate(object sender, EventArgs args)
                {
                    ((DataGridViewColumn)((ToolStripMenuItem)sender).Tag).Visible = ((ToolStripMenuItem)sender).Checked;
                });

                item.Checked = column.Visible;
                item.CheckOnClick = true;
                item.Tag = column;
                this.Items.Add(item);
            }

            // An empty menu is cancelled instead of shown.
            e.Cancel = this.Items.Count == 0;

            base.OnOpening(e);
        }
    }
}
