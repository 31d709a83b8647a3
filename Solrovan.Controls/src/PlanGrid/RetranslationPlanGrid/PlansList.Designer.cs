namespace Solrovan.PlanGrid.RetranslationPlanGrid
{
    partial class PlansList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlansList));
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lstPlanFiles = new System.Windows.Forms.ListView();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.cmnuPlan = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuPlanDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPlanEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuPlanOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuPlanRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.imlStatuses = new System.Windows.Forms.ImageList(this.components);
            this.splitMainContainer = new System.Windows.Forms.SplitContainer();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnExportToExcel = new System.Windows.Forms.Button();
            this.cmnuPlan.SuspendLayout();
            this.splitMainContainer.Panel1.SuspendLayout();
            this.splitMainContainer.Panel2.SuspendLayout();
            this.splitMainContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtPath
            // 
            this.txtPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPath.Location = new System.Drawing.Point(0, 0);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(542, 20);
            this.txtPath.TabIndex = 0;
            this.txtPath.Text = "...";
            // 
            // lstPlanFiles
            // 
            this.lstPlanFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate,
            this.colName});
            this.lstPlanFiles.ContextMenuStrip = this.cmnuPlan;
            this.lstPlanFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPlanFiles.FullRowSelect = true;
            this.lstPlanFiles.GridLines = true;
            this.lstPlanFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstPlanFiles.HideSelection = false;
            this.lstPlanFiles.Location = new System.Drawing.Point(0, 20);
            this.lstPlanFiles.Name = "lstPlanFiles";
            this.lstPlanFiles.Size = new System.Drawing.Size(542, 285);
            this.lstPlanFiles.SmallImageList = this.imlStatuses;
            this.lstPlanFiles.TabIndex = 1;
            this.lstPlanFiles.UseCompatibleStateImageBehavior = false;
            this.lstPlanFiles.View = System.Windows.Forms.View.Details;
            this.lstPlanFiles.DoubleClick += new System.EventHandler(this.btnOpen_Click);
            this.lstPlanFiles.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstPlanFiles_ItemSelectionChanged);
            // 
            // colDate
            // 
            this.colDate.Text = "Date";
            this.colDate.Width = 100;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 400;
            // 
            // cmnuPlan
            // 
            this.cmnuPlan.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuPlanDelete,
            this.cmnuPlanEdit,
            this.cmnuPlanOpen,
            this.cmnuSaveAs,
            this.toolStripMenuItem1,
            this.cmnuPlanRefresh});
            this.cmnuPlan.Name = "cmnuPlan";
            this.cmnuPlan.Size = new System.Drawing.Size(132, 120);
            // 
            // cmnuPlanDelete
            // 
            this.cmnuPlanDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmnuPlanDelete.Image")));
            this.cmnuPlanDelete.Name = "cmnuPlanDelete";
            this.cmnuPlanDelete.Size = new System.Drawing.Size(131, 22);
            this.cmnuPlanDelete.Text = "Delete";
            this.cmnuPlanDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cmnuPlanEdit
            // 
            this.cmnuPlanEdit.Name = "cmnuPlanEdit";
            this.cmnuPlanEdit.Size = new System.Drawing.Size(131, 22);
            this.cmnuPlanEdit.Text = "Edit";
            this.cmnuPlanEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // cmnuPlanOpen
            // 
            this.cmnuPlanOpen.Name = "cmnuPlanOpen";
            this.cmnuPlanOpen.Size = new System.Drawing.Size(131, 22);
            this.cmnuPlanOpen.Text = "Open";
            this.cmnuPlanOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // cmnuSaveAs
            // 
            this.cmnuSaveAs.Name = "cmnuSaveAs";
            this.cmnuSaveAs.Size = new System.Drawing.Size(131, 22);
            this.cmnuSaveAs.Text = "Save as ..";
            this.cmnuSaveAs.Click += new System.EventHandler(this.cmnuSaveAs_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(128, 6);
            // 
            // cmnuPlanRefresh
            // 
            this.cmnuPlanRefresh.Name = "cmnuPlanRefresh";
            this.cmnuPlanRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.cmnuPlanRefresh.Size = new System.Drawing.Size(131, 22);
            this.cmnuPlanRefresh.Text = "Refresh";
            this.cmnuPlanRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // imlStatuses
            // 
            this.imlStatuses.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlStatuses.ImageStream")));
            this.imlStatuses.TransparentColor = System.Drawing.Color.Transparent;
            this.imlStatuses.Images.SetKeyName(0, "close-16x16.gif");
            this.imlStatuses.Images.SetKeyName(1, "set-16x16.gif");
            // 
            // splitMainContainer
            // 
            this.splitMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMainContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitMainContainer.IsSplitterFixed = true;
            this.splitMainContainer.Location = new System.Drawing.Point(0, 0);
            this.splitMainContainer.Name = "splitMainContainer";
            // 
            // splitMainContainer.Panel1
            // 
            this.splitMainContainer.Panel1.Controls.Add(this.lstPlanFiles);
            this.splitMainContainer.Panel1.Controls.Add(this.txtPath);
            // 
            // splitMainContainer.Panel2
            // 
            this.splitMainContainer.Panel2.Controls.Add(this.btnExportToExcel);
            this.splitMainContainer.Panel2.Controls.Add(this.btnRefresh);
            this.splitMainContainer.Panel2.Controls.Add(this.btnClose);
            this.splitMainContainer.Panel2.Controls.Add(this.btnOpen);
            this.splitMainContainer.Panel2.Controls.Add(this.btnEdit);
            this.splitMainContainer.Panel2.Controls.Add(this.btnDelete);
            this.splitMainContainer.Panel2.Controls.Add(this.btnCreate);
            this.splitMainContainer.Size = new System.Drawing.Size(677, 305);
            this.splitMainContainer.SplitterDistance = 542;
            this.splitMainContainer.TabIndex = 2;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnRefresh.Location = new System.Drawing.Point(0, 257);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(131, 24);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnClose.Location = new System.Drawing.Point(0, 281);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(131, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnOpen
            // 
            this.btnOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOpen.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnOpen.Enabled = false;
            this.btnOpen.Location = new System.Drawing.Point(0, 72);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(131, 24);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnEdit.Enabled = false;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Location = new System.Drawing.Point(0, 48);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(131, 24);
            this.btnEdit.TabIndex = 7;
            this.btnEdit.Text = "Properties";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(0, 24);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(131, 24);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnCreate.Enabled = false;
            this.btnCreate.Image = ((System.Drawing.Image)(resources.GetObject("btnCreate.Image")));
            this.btnCreate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCreate.Location = new System.Drawing.Point(0, 0);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(131, 24);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnExportToExcel
            // 
            this.btnExportToExcel.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnExportToExcel.Enabled = false;
            this.btnExportToExcel.Location = new System.Drawing.Point(0, 96);
            this.btnExportToExcel.Name = "btnExportToExcel";
            this.btnExportToExcel.Size = new System.Drawing.Size(131, 23);
            this.btnExportToExcel.TabIndex = 8;
            this.btnExportToExcel.Text = "Export to excel";
            this.btnExportToExcel.UseVisualStyleBackColor = true;
            this.btnExportToExcel.Click += new System.EventHandler(this.btnExportToExcel_Click);
            // 
            // PlansList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitMainContainer);
            this.Name = "PlansList";
            this.Size = new System.Drawing.Size(677, 305);
            this.cmnuPlan.ResumeLayout(false);
            this.splitMainContainer.Panel1.ResumeLayout(false);
            this.splitMainContainer.Panel1.PerformLayout();
            this.splitMainContainer.Panel2.ResumeLayout(false);
            this.splitMainContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.ListView lstPlanFiles;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.SplitContainer splitMainContainer;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.ContextMenuStrip cmnuPlan;
        private System.Windows.Forms.ToolStripMenuItem cmnuPlanDelete;
        private System.Windows.Forms.ToolStripMenuItem cmnuPlanEdit;
        private System.Windows.Forms.ToolStripMenuItem cmnuPlanOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuPlanRefresh;
        private System.Windows.Forms.ImageList imlStatuses;
        private System.Windows.Forms.ToolStripMenuItem cmnuSaveAs;
        private System.Windows.Forms.Button btnExportToExcel;
    }
}
