namespace LoudnessComponent.Browser
{
	partial class LoudnessStreamCRUD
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoudnessStreamCRUD));
			this.addBtn = new System.Windows.Forms.Button();
			this.deleteBtn = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.editBtn = new System.Windows.Forms.Button();
			this.streamsGridView = new System.Windows.Forms.DataGridView();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.streamsGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// addBtn
			// 
			resources.ApplyResources(this.addBtn, "addBtn");
			this.addBtn.Name = "addBtn";
			this.addBtn.UseVisualStyleBackColor = true;
			this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
			// 
			// deleteBtn
			// 
			resources.ApplyResources(this.deleteBtn, "deleteBtn");
			this.deleteBtn.Name = "deleteBtn";
			this.deleteBtn.UseVisualStyleBackColor = true;
			this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.addBtn, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.editBtn, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.deleteBtn, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// editBtn
			// 
			resources.ApplyResources(this.editBtn, "editBtn");
			this.editBtn.Name = "editBtn";
			this.editBtn.UseVisualStyleBackColor = true;
			this.editBtn.Click += new System.EventHandler(this.editBtn_Click);
			// 
			// streamsGridView
			// 
			resources.ApplyResources(this.streamsGridView, "streamsGridView");
			this.streamsGridView.AllowUserToAddRows = false;
			this.streamsGridView.AllowUserToDeleteRows = false;
			this.streamsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.streamsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.streamsGridView.MultiSelect = false;
			this.streamsGridView.Name = "streamsGridView";
			this.streamsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.streamsGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.streamsGridView_CellClick);
			// 
			// LoudnessStreamCRUD
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.streamsGridView);
			this.Controls.Add(this.tableLayoutPanel1);
			this.MinimizeBox = false;
			this.Name = "LoudnessStreamCRUD";
			this.Load += new System.EventHandler(this.LoudnessStreamCRUD_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.streamsGridView)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button addBtn;
		private System.Windows.Forms.Button deleteBtn;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.DataGridView streamsGridView;
		private System.Windows.Forms.Button editBtn;
	}
}
