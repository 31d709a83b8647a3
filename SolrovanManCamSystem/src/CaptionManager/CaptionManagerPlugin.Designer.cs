namespace Solrovan.ManCamSystem.CaptionManager
{
    partial class CaptionManagerPlugin
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaptionManagerPlugin));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.TitrationGridView = new System.Windows.Forms.DataGridView();
            this.EditActionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditActionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CheckActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditActionToolstrip = new System.Windows.Forms.ToolStrip();
            this.AddActionTooltipBtn = new System.Windows.Forms.ToolStripButton();
            this.EditActionsTooltipBtn = new System.Windows.Forms.ToolStripButton();
            this.RemoveActionTooltipBtn = new System.Windows.Forms.ToolStripButton();
            this.ShowMainMenuTooltipBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CheckActionButton = new System.Windows.Forms.ToolStripButton();
            this.CopyActionTooltipBtn = new System.Windows.Forms.ToolStripButton();
            this.MainContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ModuleAddressMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ActionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Params = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).BeginInit();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TitrationGridView)).BeginInit();
            this.EditActionContextMenuStrip.SuspendLayout();
            this.EditActionToolstrip.SuspendLayout();
            this.MainContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            resources.ApplyResources(this.MainSplitContainer, "MainSplitContainer");
            this.MainSplitContainer.Name = "MainSplitContainer";
            // 
            // MainSplitContainer.Panel1
            // 
            resources.ApplyResources(this.MainSplitContainer.Panel1, "MainSplitContainer.Panel1");
            this.MainSplitContainer.Panel1.Controls.Add(this.panel1);
            this.MainSplitContainer.Panel1.Controls.Add(this.TitrationGridView);
            this.MainSplitContainer.Panel1.Controls.Add(this.EditActionToolstrip);
            // 
            // MainSplitContainer.Panel2
            // 
            resources.ApplyResources(this.MainSplitContainer.Panel2, "MainSplitContainer.Panel2");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // TitrationGridView
            // 
            resources.ApplyResources(this.TitrationGridView, "TitrationGridView");
            this.TitrationGridView.AllowDrop = true;
            this.TitrationGridView.AllowUserToAddRows = false;
            this.TitrationGridView.AllowUserToDeleteRows = false;
            this.TitrationGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TitrationGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.TitrationGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.TitrationGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ActionName,
            this.DeviceType,
            this.Params});
            this.TitrationGridView.ContextMenuStrip = this.EditActionContextMenuStrip;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.TitrationGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.TitrationGridView.MultiSelect = false;
            this.TitrationGridView.Name = "TitrationGridView";
            this.TitrationGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TitrationGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.TitrationGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.TitrationGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTitrationActionDragDrop);
            this.TitrationGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnTitrationActionDragEnter);
            this.TitrationGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnTitrationActionDragOver);
            this.TitrationGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.TitrationGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnTitrationActionGridMouseMove);
            // 
            // EditActionContextMenuStrip
            // 
            resources.ApplyResources(this.EditActionContextMenuStrip, "EditActionContextMenuStrip");
            this.EditActionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddActionMenuItem,
            this.EditActionsMenuItem,
            this.RemoveActionMenuItem,
            this.toolStripSeparator2,
            this.CheckActionMenuItem,
            this.CopyActionMenuItem});
            this.EditActionContextMenuStrip.Name = "EditActionContextMenuStrip";
            // 
            // AddActionMenuItem
            // 
            resources.ApplyResources(this.AddActionMenuItem, "AddActionMenuItem");
            this.AddActionMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            this.AddActionMenuItem.Name = "AddActionMenuItem";
            this.AddActionMenuItem.Click += new System.EventHandler(this.AddActionMenuItem_Click);
            // 
            // EditActionsMenuItem
            // 
            resources.ApplyResources(this.EditActionsMenuItem, "EditActionsMenuItem");
            this.EditActionsMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            this.EditActionsMenuItem.Name = "EditActionsMenuItem";
            this.EditActionsMenuItem.Click += new System.EventHandler(this.EditActionsMenuItem_Click);
            // 
            // RemoveActionMenuItem
            // 
            resources.ApplyResources(this.RemoveActionMenuItem, "RemoveActionMenuItem");
            this.RemoveActionMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.RemoveActionMenuItem.Name = "RemoveActionMenuItem";
            this.RemoveActionMenuItem.Click += new System.EventHandler(this.RemoveActionMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // CheckActionMenuItem
            // 
            resources.ApplyResources(this.CheckActionMenuItem, "CheckActionMenuItem");
            this.CheckActionMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.mediaplan_spots;
            this.CheckActionMenuItem.Name = "CheckActionMenuItem";
            this.CheckActionMenuItem.Click += new System.EventHandler(this.CheckActionButton_Click);
            // 
            // CopyActionMenuItem
            // 
            resources.ApplyResources(this.CopyActionMenuItem, "CopyActionMenuItem");
            this.CopyActionMenuItem.Image = global::Solrovan.ManCamSystem.Properties.Resources.copy;
            this.CopyActionMenuItem.Name = "CopyActionMenuItem";
            this.CopyActionMenuItem.Click += new System.EventHandler(this.CopyActionTooltipBtn_Click);
            // 
            // EditActionToolstrip
            // 
            resources.ApplyResources(this.EditActionToolstrip, "EditActionToolstrip");
            this.EditActionToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddActionTooltipBtn,
            this.EditActionsTooltipBtn,
            this.RemoveActionTooltipBtn,
            this.ShowMainMenuTooltipBtn,
            this.toolStripSeparator1,
            this.CheckActionButton,
            this.CopyActionTooltipBtn});
            this.EditActionToolstrip.Name = "EditActionToolstrip";
            // 
            // AddActionTooltipBtn
            // 
            resources.ApplyResources(this.AddActionTooltipBtn, "AddActionTooltipBtn");
            this.AddActionTooltipBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddActionTooltipBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.add_mp;
            this.AddActionTooltipBtn.Name = "AddActionTooltipBtn";
            this.AddActionTooltipBtn.Click += new System.EventHandler(this.AddActionTooltipBtn_Click);
            // 
            // EditActionsTooltipBtn
            // 
            resources.ApplyResources(this.EditActionsTooltipBtn, "EditActionsTooltipBtn");
            this.EditActionsTooltipBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditActionsTooltipBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.edit_mp;
            this.EditActionsTooltipBtn.Name = "EditActionsTooltipBtn";
            this.EditActionsTooltipBtn.Click += new System.EventHandler(this.EditActionsTooltipBtn_Click);
            // 
            // RemoveActionTooltipBtn
            // 
            resources.ApplyResources(this.RemoveActionTooltipBtn, "RemoveActionTooltipBtn");
            this.RemoveActionTooltipBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveActionTooltipBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.delete_mp;
            this.RemoveActionTooltipBtn.Name = "RemoveActionTooltipBtn";
            this.RemoveActionTooltipBtn.Click += new System.EventHandler(this.RemoveActionTooltipBtn_Click);
            // 
            // ShowMainMenuTooltipBtn
            // 
            resources.ApplyResources(this.ShowMainMenuTooltipBtn, "ShowMainMenuTooltipBtn");
            this.ShowMainMenuTooltipBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ShowMainMenuTooltipBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowMainMenuTooltipBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.report_mp;
            this.ShowMainMenuTooltipBtn.Name = "ShowMainMenuTooltipBtn";
            this.ShowMainMenuTooltipBtn.Click += new System.EventHandler(this.SequenceActionTooltipBtn_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // CheckActionButton
            // 
            resources.ApplyResources(this.CheckActionButton, "CheckActionButton");
            this.CheckActionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CheckActionButton.Image = global::Solrovan.ManCamSystem.Properties.Resources.mediaplan_spots;
            this.CheckActionButton.Name = "CheckActionButton";
            this.CheckActionButton.Click += new System.EventHandler(this.CheckActionButton_Click);
            // 
            // CopyActionTooltipBtn
            // 
            resources.ApplyResources(this.CopyActionTooltipBtn, "CopyActionTooltipBtn");
            this.CopyActionTooltipBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyActionTooltipBtn.Image = global::Solrovan.ManCamSystem.Properties.Resources.copy;
            this.CopyActionTooltipBtn.Name = "CopyActionTooltipBtn";
            this.CopyActionTooltipBtn.Click += new System.EventHandler(this.CopyActionTooltipBtn_Click);
            // 
            // MainContextMenu
            // 
            resources.ApplyResources(this.MainContextMenu, "MainContextMenu");
            this.MainContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ModuleAddressMenuItem});
            this.MainContextMenu.Name = "MainContextMenu";
            // 
            // ModuleAddressMenuItem
            // 
            resources.ApplyResources(this.ModuleAddressMenuItem, "ModuleAddressMenuItem");
            this.ModuleAddressMenuItem.Name = "ModuleAddressMenuItem";
            this.ModuleAddressMenuItem.Click += new System.EventHandler(this.ModuleAddressMenuItem_Click);
            // 
            // ActionName
            // 
            resources.ApplyResources(this.ActionName, "ActionName");
            this.ActionName.Name = "ActionName";
            this.ActionName.ReadOnly = true;
            // 
            // DeviceType
            // 
            resources.ApplyResources(this.DeviceType, "DeviceType");
            this.DeviceType.Name = "DeviceType";
            this.DeviceType.ReadOnly = true;
            // 
            // Params
            // 
            resources.ApplyResources(this.Params, "Params");
            this.Params.Name = "Params";
            this.Params.ReadOnly = true;
            // 
            // CaptionManagerPlugin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainSplitContainer);
            this.Name = "CaptionManagerPlugin";
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitContainer)).EndInit();
            this.MainSplitContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TitrationGridView)).EndInit();
            this.EditActionContextMenuStrip.ResumeLayout(false);
            this.EditActionToolstrip.ResumeLayout(false);
            this.EditActionToolstrip.PerformLayout();
            this.MainContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView TitrationGridView;
        private System.Windows.Forms.ToolStrip EditActionToolstrip;
        private System.Windows.Forms.ToolStripButton AddActionTooltipBtn;
        private System.Windows.Forms.ToolStripButton EditActionsTooltipBtn;
        private System.Windows.Forms.ToolStripButton RemoveActionTooltipBtn;
        private System.Windows.Forms.ToolStripButton ShowMainMenuTooltipBtn;
        private System.Windows.Forms.ContextMenuStrip EditActionContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddActionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditActionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveActionMenuItem;
        private System.Windows.Forms.ContextMenuStrip MainContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ModuleAddressMenuItem;
        private System.Windows.Forms.SplitContainer MainSplitContainer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Params;
        private System.Windows.Forms.ToolStripButton CopyActionTooltipBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem CopyActionMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem CheckActionMenuItem;
        private System.Windows.Forms.ToolStripButton CheckActionButton;
    }
}
