namespace Solrovan.Plugins
{
	partial class MdbHistoryViewer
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdbHistoryViewer));
			this.lstPHHistory = new System.Windows.Forms.ListView();
			this.colID = new System.Windows.Forms.ColumnHeader();
			this.colDateModify = new System.Windows.Forms.ColumnHeader();
			this.colOperation = new System.Windows.Forms.ColumnHeader();
			this.colPhName = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.colCategories = new System.Windows.Forms.ColumnHeader();
			this.colUserName = new System.Windows.Forms.ColumnHeader();
			this.colComputerName = new System.Windows.Forms.ColumnHeader();
			this.colIDNumber = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lstPHHistory
			// 
			this.lstPHHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDateModify,
            this.colUserName,
            this.colComputerName,
            this.colOperation,
            this.colID,
            this.colType,
            this.colPhName,
            this.colCategories,
            this.colIDNumber});
			resources.ApplyResources(this.lstPHHistory, "lstPHHistory");
			this.lstPHHistory.FullRowSelect = true;
			this.lstPHHistory.GridLines = true;
			this.lstPHHistory.HideSelection = false;
			this.lstPHHistory.Name = "lstPHHistory";
			this.lstPHHistory.ShowItemToolTips = true;
			this.lstPHHistory.UseCompatibleStateImageBehavior = false;
			this.lstPHHistory.View = System.Windows.Forms.View.Details;
			// 
			// colID
			// 
			resources.ApplyResources(this.colID, "colID");
			// 
			// colDateModify
			// 
			resources.ApplyResources(this.colDateModify, "colDateModify");
			// 
			// colOperation
			// 
			resources.ApplyResources(this.colOperation, "colOperation");
			// 
			// colPhName
			// 
			resources.ApplyResources(this.colPhName, "colPhName");
			// 
			// colType
			// 
			resources.ApplyResources(this.colType, "colType");
			// 
			// colCategories
			// 
			resources.ApplyResources(this.colCategories, "colCategories");
			// 
			// colUserName
			// 
			resources.ApplyResources(this.colUserName, "colUserName");
			// 
			// colComputerName
			// 
			resources.ApplyResources(this.colComputerName, "colComputerName");
			// 
			// colIDNumber
			// 
			resources.ApplyResources(this.colIDNumber, "colIDNumber");
			// 
			// MdbHistoryViewer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstPHHistory);
			this.Name = "MdbHistoryViewer";
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListView lstPHHistory;
		private System.Windows.Forms.ColumnHeader colDateModify;
		private System.Windows.Forms.ColumnHeader colUserName;
		private System.Windows.Forms.ColumnHeader colCategories;
		private System.Windows.Forms.ColumnHeader colID;
		private System.Windows.Forms.ColumnHeader colPhName;
		private System.Windows.Forms.ColumnHeader colType;
		private System.Windows.Forms.ColumnHeader colComputerName;
		private System.Windows.Forms.ColumnHeader colIDNumber;
		private System.Windows.Forms.ColumnHeader colOperation;
	}
}
