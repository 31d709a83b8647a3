namespace MediaPlanner.Forms
{
    partial class ReleasedInfo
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReleasedInfo));
            this.Cancel = new System.Windows.Forms.Button();
            this.Apply = new System.Windows.Forms.Button();
            this.infoGridView = new System.Windows.Forms.DataGridView();
            this.SpotName = new System.Windows.Forms.Label();
            this.PositionId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScheduleDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReleasedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsRelease = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.markAsRelease = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.infoGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Name = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // Apply
            // 
            resources.ApplyResources(this.Apply, "Apply");
            this.Apply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Apply.Name = "Apply";
            this.Apply.UseVisualStyleBackColor = true;
            // 
            // infoGridView
            // 
            this.infoGridView.AllowUserToAddRows = false;
            this.infoGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.infoGridView, "infoGridView");
            this.infoGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.infoGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.infoGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.infoGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PositionId,
            this.ScheduleDate,
            this.ReleasedDate,
            this.IsRelease,
            this.markAsRelease});
            this.infoGridView.MultiSelect = false;
            this.infoGridView.Name = "infoGridView";
            this.infoGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.infoGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.infoGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.infoGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.infoGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnCellFormatting);
            this.infoGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.infoGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.infoGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            // 
            // SpotName
            // 
            resources.ApplyResources(this.SpotName, "SpotName");
            this.SpotName.Name = "SpotName";
            // 
            // PositionId
            // 
            this.PositionId.DataPropertyName = "PositionId";
            resources.ApplyResources(this.PositionId, "PositionId");
            this.PositionId.Name = "PositionId";
            this.PositionId.ReadOnly = true;
            // 
            // ScheduleDate
            // 
            this.ScheduleDate.DataPropertyName = "ScheduleDate";
            resources.ApplyResources(this.ScheduleDate, "ScheduleDate");
            this.ScheduleDate.Name = "ScheduleDate";
            this.ScheduleDate.ReadOnly = true;
            // 
            // ReleasedDate
            // 
            this.ReleasedDate.DataPropertyName = "ReleasedDate";
            resources.ApplyResources(this.ReleasedDate, "ReleasedDate");
            this.ReleasedDate.Name = "ReleasedDate";
            this.ReleasedDate.ReadOnly = true;
            // 
            // IsRelease
            // 
            this.IsRelease.DataPropertyName = "IsRelease";
            resources.ApplyResources(this.IsRelease, "IsRelease");
            this.IsRelease.Name = "IsRelease";
            this.IsRelease.ReadOnly = true;
            // 
            // markAsRelease
            // 
            this.markAsRelease.DataPropertyName = "markAsRelease";
            resources.ApplyResources(this.markAsRelease, "markAsRelease");
            this.markAsRelease.Name = "markAsRelease";
            this.markAsRelease.ReadOnly = true;
            // 
            // ReleasedInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SpotName);
            this.Controls.Add(this.infoGridView);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Apply);
            this.Name = "ReleasedInfo";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.infoGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button Apply;
        private System.Windows.Forms.DataGridView infoGridView;
        private System.Windows.Forms.Label SpotName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PositionId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReleasedDate;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsRelease;
        private System.Windows.Forms.DataGridViewCheckBoxColumn markAsRelease;
    }
}
