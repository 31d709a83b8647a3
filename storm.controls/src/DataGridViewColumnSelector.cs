/*
 * Provides a context menu to show or hide the columns of the DataGridView it was opened on. Each
 * opening rebuilds the items in display order and skips headers that are blank or start with "~".
 * Each checkable item keeps its column in Tag and sets that column's Visible on click. ColorTable
 * recolors the check mark backgrounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	internal class DataGridViewColumnSelector : System.Windows.Forms.ContextMenuStrip
	{
		private class ColorTable : System.Windows.Forms.ProfessionalColorTable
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
			this.Renderer = new System.Windows.Forms.ToolStripProfessionalRenderer(new storm.controls.DataGridViewColumnSelector.ColorTable());
		}
		protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
			// The menu opens only over a DataGridView; for any other source it is cancelled.
			System.Windows.Forms.DataGridView dataGridView = base.SourceControl as System.Windows.Forms.DataGridView;
			if (dataGridView == null)
			{
				e.Cancel = true;
				return;
			}
			System.Collections.Generic.List<DataGridViewColumn> list = new System.Collections.Generic.List<DataGridViewColumn>(dataGridView.Columns.Count);
			foreach (DataGridViewColumn dataGridViewColumn in ((System.Collections.IEnumerable)dataGridView.Columns))
			{
				list.Add(dataGridViewColumn);
			}
			// Sorting by DisplayIndex makes the menu follow the on-screen column order rather than
			// the collection order.
			list.Sort((System.Windows.Forms.DataGridViewColumn a, System.Windows.Forms.DataGridViewColumn b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
			// Items are rebuilt on every opening, so visibility changed elsewhere shows correctly.
			base.Items.Clear();
			foreach (System.Windows.Forms.DataGridViewColumn current in list)
			{
				string text = current.HeaderText.Trim();
				if (!(text == "") && !text.StartsWith("~"))
				{
					// With CheckOnClick, Checked has already been toggled when Click fires, so the
					// handler copies the new state to the column in Tag.
					System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(text, null, delegate(object sender, System.EventArgs args)
					{
						((System.Windows.Forms.DataGridViewColumn)(sender as System.Windows.Forms.ToolStripMenuItem).Tag).Visible = (sender as System.Windows.Forms.ToolStripMenuItem).Checked;
					});
					toolStripMenuItem.Checked = current.Visible;
					toolStripMenuItem.CheckOnClick = true;
					toolStripMenuItem.Tag = current;
					base.Items.Add(toolStripMenuItem);
				}
			}
			// An empty menu is not shown.
			e.Cancel = (base.Items.Count == 0);
			base.OnOpening(e);
		}
	}
}
