using System;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
	/// <summary>
	/// A list of checked values under an "All" node, with OK and Cancel buttons. Checking "All"
	/// checks every value; unchecking a value unchecks "All".
	/// </summary>
	public class MultiSelectionList : UserControl
	{
		private readonly TreeView tree;
		private readonly TreeNode allNode;
		private readonly Button okButton;
		private readonly Button cancelButton;

		public event EventHandler OkClick;
		public event EventHandler CancelClick;

		/// <summary>
		/// While set, checking nodes in code does not spread to the other nodes.
		/// </summary>
		public bool IgnoreAfterCheck;

		public MultiSelectionList()
		{
			tree = new TreeView();
			tree.CheckBoxes = true;
			tree.ShowRootLines = false;
			tree.ShowLines = false;
			tree.Dock = DockStyle.Fill;
			allNode = new TreeNode(Resources.Str_Filter_All);
			tree.Nodes.Add(allNode);
			tree.AfterCheck += new TreeViewEventHandler(tree_AfterCheck);

			okButton = new Button();
			okButton.Text = "OK";
			okButton.Size = new Size(75, 23);
			okButton.Click += delegate { if (OkClick != null) OkClick(this, EventArgs.Empty); };
			cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.Size = new Size(75, 23);
			cancelButton.Click += delegate { if (CancelClick != null) CancelClick(this, EventArgs.Empty); };

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 30;
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(tree);
			Controls.Add(buttons);
		}

		public TreeView Tree
		{
			get { return tree; }
		}

		public TreeNode AllNode
		{
			get { return allNode; }
		}

		/// <summary>
		/// Leaves only the "All" node.
		/// </summary>
		public void Clear()
		{
			tree.Nodes.Clear();
			tree.Nodes.Add(allNode);
			allNode.Checked = false;
		}

		private void tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (IgnoreAfterCheck)
				return;

			IgnoreAfterCheck = true;
			try
			{
				if (e.Node == allNode)
				{
					foreach (TreeNode node in tree.Nodes)
						node.Checked = allNode.Checked;
				}
				else if (!e.Node.Checked)
					allNode.Checked = false;
			}
			finally
			{
				IgnoreAfterCheck = false;
			}
		}
	}
}
