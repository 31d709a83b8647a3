namespace RouterManualControl.Layout
{
	partial class LayoutsList
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutsList));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.AddLayoutButton = new System.Windows.Forms.ToolStripButton();
			this.EditLayoutButton = new System.Windows.Forms.ToolStripButton();
			this.RemoveLayoutButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.SetDefaultLayoutButton = new System.Windows.Forms.ToolStripButton();
			this.LayoutsDataGridView = new System.Windows.Forms.DataGridView();
			this.ActiveLayoutColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.LayoutNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.GroupsCnt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DefaultLayoutColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.LayoutColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.LayoutContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.AddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.SetDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CanceButton = new System.Windows.Forms.Button();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LayoutsDataGridView)).BeginInit();
			this.LayoutContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.AddLayoutButton,
			this.EditLayoutButton,
			this.RemoveLayoutButton,
			this.toolStripSeparator1,
			this.SetDefaultLayoutButton});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// AddLayoutButton
			// 
			this.AddLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.AddLayoutButton.Image = global::RouterManualControl.Properties.Resources.add_mp;
			resources.ApplyResources(this.AddLayoutButton, "AddLayoutButton");
			this.AddLayoutButton.Name = "AddLayoutButton";
			this.AddLayoutButton.Click += new System.EventHandler(this.AddGroupButton_Click);
			// 
			// EditLayoutButton
			// 
			this.EditLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.EditLayoutButton.Image = global::RouterManualControl.Properties.Resources.edit_mp;
			resources.ApplyResources(this.EditLayoutButton, "EditLayoutButton");
			this.EditLayoutButton.Name = "EditLayoutButton";
			this.EditLayoutButton.Click += new System.EventHandler(this.EditGroupButton_Click);
			// 
			// RemoveLayoutButton
			// 
			this.RemoveLayoutButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.RemoveLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.RemoveLayoutButton.Image = global::RouterManualControl.Properties.Resources.delete_mp;
			resources.ApplyResources(this.RemoveLayoutButton, "RemoveLayoutButton");
			this.RemoveLayoutButton.Name = "RemoveLayoutButton";
			this.RemoveLayoutButton.Click += new System.EventHandler(this.RemoveGroupButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// SetDefaultLayoutButton
			// 
			this.SetDefaultLayoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.SetDefaultLayoutButton.Image = global::RouterManualControl.Properties.Resources.check_img;
			resources.ApplyResources(this.SetDefaultLayoutButton, "SetDefaultLayoutButton");
			this.SetDefaultLayoutButton.Name = "SetDefaultLayoutButton";
			this.SetDefaultLayoutButton.Click += new System.EventHandler(this.SetDefaultLayoutButton_Click);
			// 
			// LayoutsDataGridView
			// 
			this.LayoutsDataGridView.AllowUserToAddRows = false;
			this.LayoutsDataGridView.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.LayoutsDataGridView, "LayoutsDataGridView");
			this.LayoutsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.LayoutsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.LayoutsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ActiveLayoutColumn,
			this.LayoutNameColumn,
			this.GroupsCnt,
			this.DefaultLayoutColumn,
			this.LayoutColumn});
			this.LayoutsDataGridView.ContextMenuStrip = this.LayoutContextMenuStrip;
			this.LayoutsDataGridView.Name = "LayoutsDataGridView";
			this.LayoutsDataGridView.ReadOnly = true;
			this.LayoutsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.LayoutsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.LayoutsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellClick);
			this.LayoutsDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
			this.LayoutsDataGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			this.LayoutsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			// 
			// ActiveLayoutColumn
			// 
			this.ActiveLayoutColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ActiveLayoutColumn.DataPropertyName = "IsActiveLayout";
			this.ActiveLayoutColumn.FillWeight = 65F;
			this.ActiveLayoutColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.ActiveLayoutColumn.Frozen = true;
			resources.ApplyResources(this.ActiveLayoutColumn, "ActiveLayoutColumn");
			this.ActiveLayoutColumn.Name = "ActiveLayoutColumn";
			this.ActiveLayoutColumn.ReadOnly = true;
			// 
			// LayoutNameColumn
			// 
			this.LayoutNameColumn.DataPropertyName = "Name";
			resources.ApplyResources(this.LayoutNameColumn, "LayoutNameColumn");
			this.LayoutNameColumn.Name = "LayoutNameColumn";
			this.LayoutNameColumn.ReadOnly = true;
			// 
			// GroupsCnt
			// 
			this.GroupsCnt.DataPropertyName = "GroupsCnt";
			resources.ApplyResources(this.GroupsCnt, "GroupsCnt");
			this.GroupsCnt.Name = "GroupsCnt";
			this.GroupsCnt.ReadOnly = true;
			// 
			// DefaultLayoutColumn
			// 
			this.DefaultLayoutColumn.DataPropertyName = "DefaultLayout";
			resources.ApplyResources(this.DefaultLayoutColumn, "DefaultLayoutColumn");
			this.DefaultLayoutColumn.Name = "DefaultLayoutColumn";
			this.DefaultLayoutColumn.ReadOnly = true;
			// 
			// LayoutColumn
			// 
			this.LayoutColumn.DataPropertyName = "Layout";
			resources.ApplyResources(this.LayoutColumn, "LayoutColumn");
			this.LayoutColumn.Name = "LayoutColumn";
			this.LayoutColumn.ReadOnly = true;
			// 
			// LayoutContextMenuStrip
			// 
			this.LayoutContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.AddToolStripMenuItem,
			this.EditToolStripMenuItem,
			this.RemoveToolStripMenuItem,
			this.toolStripSeparator2,
			this.SetDefaultToolStripMenuItem});
			this.LayoutContextMenuStrip.Name = "LayoutContextMenuStrip";
			resources.ApplyResources(this.LayoutContextMenuStrip, "LayoutContextMenuStrip");
			// 
			// AddToolStripMenuItem
			// 
			this.AddToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
			this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
			resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
			this.AddToolStripMenuItem.Click += new System.EventHandler(this.AddGroupButton_Click);
			// 
			// EditToolStripMenuItem
			// 
			resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
			this.EditToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
			this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
			this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditGroupButton_Click);
			// 
			// RemoveToolStripMenuItem
			// 
			resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
			this.RemoveToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
			this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
			this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveGroupButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// SetDefaultToolStripMenuItem
			// 
			resources.ApplyResources(this.SetDefaultToolStripMenuItem, "SetDefaultToolStripMenuItem");
			this.SetDefaultToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.check_img;
			this.SetDefaultToolStripMenuItem.Name = "SetDefaultToolStripMenuItem";
			this.SetDefaultToolStripMenuItem.Click += new System.EventHandler(this.SetDefaultLayoutButton_Click);
			// 
			// CanceButton
			// 
			resources.ApplyResources(this.CanceButton, "CanceButton");
			this.CanceButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CanceButton.Name = "CanceButton";
			this.CanceButton.UseVisualStyleBackColor = true;
			// 
			// LayoutsList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.CanceButton);
			this.Controls.Add(this.LayoutsDataGridView);
			this.Controls.Add(this.toolStrip1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LayoutsList";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.LayoutsDataGridView)).EndInit();
			this.LayoutContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton AddLayoutButton;
		private System.Windows.Forms.ToolStripButton EditLayoutButton;
		private System.Windows.Forms.ToolStripButton RemoveLayoutButton;
		private System.Windows.Forms.DataGridView LayoutsDataGridView;
		private System.Windows.Forms.Button CanceButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton SetDefaultLayoutButton;
		private System.Windows.Forms.DataGridViewCheckBoxColumn ActiveLayoutColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn LayoutNameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn GroupsCnt;
		private System.Windows.Forms.DataGridViewTextBoxColumn DefaultLayoutColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn LayoutColumn;
		private System.Windows.Forms.ContextMenuStrip LayoutContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem AddToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem SetDefaultToolStripMenuItem;
	}
}
