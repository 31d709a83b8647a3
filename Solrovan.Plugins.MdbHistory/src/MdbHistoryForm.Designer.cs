namespace Solrovan.Plugins
{
	partial class MdbHistoryForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdbHistoryForm));
			this.btnClose = new System.Windows.Forms.Button();
			this.btnCopyToClipboard = new System.Windows.Forms.Button();
			this.mdbHistoryViewer = new Solrovan.Plugins.MdbHistoryViewer();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// btnCopyToClipboard
			// 
			resources.ApplyResources(this.btnCopyToClipboard, "btnCopyToClipboard");
			this.btnCopyToClipboard.Name = "btnCopyToClipboard";
			this.btnCopyToClipboard.UseVisualStyleBackColor = true;
			this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
			// 
			// mdbHistoryViewer
			// 
			resources.ApplyResources(this.mdbHistoryViewer, "mdbHistoryViewer");
			this.mdbHistoryViewer.Name = "mdbHistoryViewer";
			// 
			// MdbHistoryForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.btnCopyToClipboard);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.mdbHistoryViewer);
			this.Name = "MdbHistoryForm";
			this.ShowIcon = false;
			this.ResumeLayout(false);

		}

		#endregion
		private MdbHistoryViewer mdbHistoryViewer;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnCopyToClipboard;
	}
}
