/*
 * Provides a filter popup for a grid column, shown as a flat TreeView. An "all" node comes first,
 * then an optional "blanks" node, then one node per value. Update adds the nodes and preselects
 * those matching the grid's current filters, with ignoreSelected keeping these programmatic
 * selections from raising Applied. A keyboard or mouse selection raises Applied, and Fill then
 * turns the selected node into a grid filter, or removes the column's filters when "all" is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	public class ComboPopupControl : IGridPopupControl, System.IDisposable
	{
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.TreeNode allNode;
		/// <summary>
		/// Stays true through the constructor and Update, so selections made in code do not count
		/// as user choices.
		/// </summary>
		private bool ignoreSelected = true;
		public ComboPopupControl()
		{
			this.tree = new System.Windows.Forms.TreeView();
			this.tree.ShowRootLines = false;
			this.tree.ShowLines = false;
			this.tree.FullRowSelect = true;
			this.allNode = new System.Windows.Forms.TreeNode();
			this.allNode.Text = storm.controls.Resources.Str_Filter_All;
			this.tree.Nodes.Add(this.allNode);
			this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
			this.ignoreSelected = false;
		}
		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (this.ignoreSelected)
			{
				return;
			}
			// Only user actions apply the filter; programmatic selection has an action of Unknown.
			if (e.Action == System.Windows.Forms.TreeViewAction.ByKeyboard || e.Action == System.Windows.Forms.TreeViewAction.ByMouse)
			{
				if (this.Applied != null)
				{
					this.Applied(this, System.EventArgs.Empty);
				}
			}
		}
		public Size GetPreferredSize(Size proposedSize)
		{
			// Returns a fixed 180 by 260 size, ignoring the proposed size.
			return new Size(180, 260);
		}
		public void Clear()
		{
			this.tree.Nodes.Clear();
			// The same allNode instance is re-added, so Fill's reference comparison against it
			// keeps working after clearing.
			this.tree.Nodes.Add(this.allNode);
		}
		/// <summary>
		/// Appends nodes without removing earlier ones.
		/// </summary>
		public void Update(storm.controls.DataGridViewEx grid, string prop, System.Collections.Generic.IList<object> values, System.Collections.Generic.Dictionary<object, string> valueMap, bool hasBlanks, bool all)
		{
			this.ignoreSelected = true;
			if (hasBlanks)
			{
				System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode();
				treeNode.Text = storm.controls.Resources.Str_Filter_Blanks;
				treeNode.Tag = null;
				// Added before it is selected: once the tree has a handle, a node outside it cannot be selected.
				this.tree.Nodes.Add(treeNode);
				if (grid.HasFilter(prop, null))
				{
					this.tree.SelectedNode = treeNode;
				}
			}
			foreach (object current in values)
			{
				System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode();
				// A value missing from valueMap throws KeyNotFoundException.
				treeNode.Text = valueMap[current];
				treeNode.Tag = current;
				this.tree.Nodes.Add(treeNode);
				// The tree holds one selected node, so the last matching value wins. When all is
				// true, each value is selected in turn, and allNode is selected last below.
				if (grid.HasFilter(prop, current) || all)
				{
					this.tree.SelectedNode = treeNode;
				}
			}
			if (all)
			{
				this.tree.SelectedNode = this.allNode;
			}
			this.ignoreSelected = false;
		}
		public void Fill(storm.controls.DataGridViewEx grid, storm.controls.DataGridViewHeaderCellEx cell)
		{
			if (this.tree.SelectedNode == this.allNode)
			{
				grid.RemoveFilters(cell.OwningColumn.DataPropertyName);
				return;
			}
			// A node must be selected when this runs; the blanks node carries a null tag, so
			// choosing it sets a null filter.
			object tag = this.tree.SelectedNode.Tag;
			grid.SetFilter(cell.OwningColumn.DataPropertyName, tag);
		}
		public Control Control
		{
			get
			{
				return this.tree;
			}
		}
		public event System.EventHandler Hidden;
		public event System.EventHandler Applied;
		protected virtual void OnHidden(System.EventArgs e)
		{
			if (this.Hidden != null)
			{
				this.Hidden(this, e);
			}
		}
		public void Dispose()
		{
			this.tree.Dispose();
		}
	}
}
