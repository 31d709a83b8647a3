namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    partial class LogGrid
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

        private void InitializeComponent()
        {
            this.LogDgv = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sender = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Receiver = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.LogDgv)).BeginInit();
            this.SuspendLayout();
            // 
            // LogDgv
            // 
            this.LogDgv.AllowUserToAddRows = false;
            this.LogDgv.AllowUserToDeleteRows = false;
            this.LogDgv.AllowUserToOrderColumns = true;
            this.LogDgv.AllowUserToResizeRows = false;
            this.LogDgv.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.LogDgv.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.LogDgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LogDgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.Time,
            this.Sender,
            this.Receiver,
            this.Type});
            this.LogDgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogDgv.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.LogDgv.Location = new System.Drawing.Point(0, 0);
            this.LogDgv.Name = "LogDgv";
            this.LogDgv.ReadOnly = true;
            this.LogDgv.RowHeadersVisible = false;
            this.LogDgv.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.LogDgv.RowTemplate.Height = 16;
            this.LogDgv.Size = new System.Drawing.Size(417, 267);
            this.LogDgv.TabIndex = 1;
            this.LogDgv.VirtualMode = true;
            this.LogDgv.Scroll += new System.Windows.Forms.ScrollEventHandler(this.LogDgv_Scroll);
            this.LogDgv.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.LogDgv_CellValueNeeded);
            this.LogDgv.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.LogDgv_CellMouseEnter);
            // 
            // Id
            // 
            this.Id.HeaderText = "";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // Time
            // 
            this.Time.DataPropertyName = "Time";
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.Width = 70;
            // 
            // Sender
            // 
            this.Sender.DataPropertyName = "Sender";
            this.Sender.HeaderText = "Sender";
            this.Sender.Name = "Sender";
            this.Sender.ReadOnly = true;
            // 
            // Receiver
            // 
            this.Receiver.DataPropertyName = "Receiver";
            this.Receiver.HeaderText = "Receiver";
            this.Receiver.Name = "Receiver";
            this.Receiver.ReadOnly = true;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "Type";
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // LogGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LogDgv);
            this.Name = "LogGrid";
            this.Size = new System.Drawing.Size(417, 267);
            ((System.ComponentModel.ISupportInitialize)(this.LogDgv)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView LogDgv;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sender;
        private System.Windows.Forms.DataGridViewTextBoxColumn Receiver;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
    }
}
