namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
	partial class BatchListForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BatchesView = new System.Windows.Forms.ListView();
			this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.AddBatchBtn = new System.Windows.Forms.Button();
			this.DeleteBatchBtn = new System.Windows.Forms.Button();
			this.ExecuteBtn = new System.Windows.Forms.Button();
			this.EditBatchBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// BatchesView
			// 
			this.BatchesView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.BatchesView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.BatchesView.FullRowSelect = true;
			this.BatchesView.GridLines = true;
			this.BatchesView.HideSelection = false;
			this.BatchesView.Location = new System.Drawing.Point(12, 12);
			this.BatchesView.Name = "BatchesView";
			this.BatchesView.Size = new System.Drawing.Size(566, 310);
			this.BatchesView.TabIndex = 1;
			this.BatchesView.UseCompatibleStateImageBehavior = false;
			this.BatchesView.View = System.Windows.Forms.View.Details;
			this.BatchesView.SelectedIndexChanged += new System.EventHandler(this.BatchesView_SelectedIndexChanged);
			this.BatchesView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.BatchesView_MouseDoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Batch";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Processing";
			this.columnHeader2.Width = 400;
			// 
			// AddBatchBtn
			// 
			this.AddBatchBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.AddBatchBtn.Location = new System.Drawing.Point(12, 328);
			this.AddBatchBtn.Name = "AddBatchBtn";
			this.AddBatchBtn.Size = new System.Drawing.Size(121, 23);
			this.AddBatchBtn.TabIndex = 2;
			this.AddBatchBtn.Text = "Add Batch";
			this.AddBatchBtn.UseVisualStyleBackColor = true;
			this.AddBatchBtn.Click += new System.EventHandler(this.AddBatchBtn_Click);
			// 
			// DeleteBatchBtn
			// 
			this.DeleteBatchBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.DeleteBatchBtn.Location = new System.Drawing.Point(266, 328);
			this.DeleteBatchBtn.Name = "DeleteBatchBtn";
			this.DeleteBatchBtn.Size = new System.Drawing.Size(121, 23);
			this.DeleteBatchBtn.TabIndex = 3;
			this.DeleteBatchBtn.Text = "Delete Batch";
			this.DeleteBatchBtn.UseVisualStyleBackColor = true;
			this.DeleteBatchBtn.Click += new System.EventHandler(this.DeleteBatchBtn_Click);
			// 
			// ExecuteBtn
			// 
			this.ExecuteBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ExecuteBtn.Location = new System.Drawing.Point(457, 328);
			this.ExecuteBtn.Name = "ExecuteBtn";
			this.ExecuteBtn.Size = new System.Drawing.Size(121, 23);
			this.ExecuteBtn.TabIndex = 4;
			this.ExecuteBtn.Text = "Execute Selected";
			this.ExecuteBtn.UseVisualStyleBackColor = true;
			this.ExecuteBtn.Click += new System.EventHandler(this.ExecuteAllBtn_Click);
			// 
			// EditBatchBtn
			// 
			this.EditBatchBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.EditBatchBtn.Location = new System.Drawing.Point(139, 328);
			this.EditBatchBtn.Name = "EditBatchBtn";
			this.EditBatchBtn.Size = new System.Drawing.Size(121, 23);
			this.EditBatchBtn.TabIndex = 5;
			this.EditBatchBtn.Text = "Edit Batch";
			this.EditBatchBtn.UseVisualStyleBackColor = true;
			this.EditBatchBtn.Click += new System.EventHandler(this.EditBatchBtn_Click);
			// 
			// BatchListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(590, 363);
			this.Controls.Add(this.EditBatchBtn);
			this.Controls.Add(this.ExecuteBtn);
			this.Controls.Add(this.DeleteBatchBtn);
			this.Controls.Add(this.AddBatchBtn);
			this.Controls.Add(this.BatchesView);
			this.Name = "BatchListForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Batch Schedule Processing";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchListForm_FormClosed);
			this.Load += new System.EventHandler(this.BatchListForm_Load);
			this.ResumeLayout(false);

		}

		#endregion

		IValueContainer _config;

		private System.Windows.Forms.ListView BatchesView;
		private System.Windows.Forms.Button AddBatchBtn;
		private System.Windows.Forms.Button DeleteBatchBtn;
		private System.Windows.Forms.Button ExecuteBtn;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button EditBatchBtn;
	}
}
