namespace MediaPlanner.Forms
{
	partial class VisibleConflicts
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibleConflicts));
			this.DataGridVisibleConflicts = new System.Windows.Forms.DataGridView();
			this.ConflictType = new storm.controls.DataGridViewTextBoxColumnEx();
			this.Impossible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Conflict = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ApplyButton = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.DataGridVisibleConflicts)).BeginInit();
			this.SuspendLayout();
			// 
			// DataGridVisibleConflicts
			// 
			this.DataGridVisibleConflicts.AllowUserToAddRows = false;
			this.DataGridVisibleConflicts.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.DataGridVisibleConflicts, "DataGridVisibleConflicts");
			this.DataGridVisibleConflicts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ConflictType,
			this.Impossible,
			this.Conflict});
			this.DataGridVisibleConflicts.MultiSelect = false;
			this.DataGridVisibleConflicts.Name = "DataGridVisibleConflicts";
			// 
			// ConflictType
			// 
			this.ConflictType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ConflictType.DataPropertyName = "Name";
			resources.ApplyResources(this.ConflictType, "ConflictType");
			this.ConflictType.Name = "ConflictType";
			this.ConflictType.ReadOnly = true;
			this.ConflictType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ConflictType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// Impossible
			// 
			this.Impossible.DataPropertyName = "Checked";
			resources.ApplyResources(this.Impossible, "Impossible");
			this.Impossible.Name = "Impossible";
			// 
			// Conflict
			// 
			this.Conflict.DataPropertyName = "Conflict";
			resources.ApplyResources(this.Conflict, "Conflict");
			this.Conflict.Name = "Conflict";
			// 
			// ApplyButton
			// 
			resources.ApplyResources(this.ApplyButton, "ApplyButton");
			this.ApplyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.UseVisualStyleBackColor = true;
			this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// CancelBtn
			// 
			resources.ApplyResources(this.CancelBtn, "CancelBtn");
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.UseVisualStyleBackColor = true;
			// 
			// VisibleConflicts
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.ApplyButton);
			this.Controls.Add(this.DataGridVisibleConflicts);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VisibleConflicts";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.DataGridVisibleConflicts)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataGridView DataGridVisibleConflicts;
		private System.Windows.Forms.Button ApplyButton;
		private System.Windows.Forms.Button CancelBtn;
		private storm.controls.DataGridViewTextBoxColumnEx ConflictType;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Impossible;
		private System.Windows.Forms.DataGridViewTextBoxColumn Conflict;
	}
}
