namespace Solrovan.Plugins
{
	partial class ValueXMLWriter
	{
		/// <summary> 
		/// Necessary designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuAdd;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuEdit;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuDel;
		private System.Windows.Forms.ListView lstSettings;
		private System.Windows.Forms.ColumnHeader colHValueName;
		private System.Windows.Forms.ColumnHeader colHFileName;
		private System.Windows.Forms.ColumnHeader colHCodepage;
		private System.Windows.Forms.ColumnHeader colHExecute;
		private System.Windows.Forms.ColumnHeader colHArguments;
		private System.Windows.Forms.ColumnHeader colHWorkPath;
		private System.Windows.Forms.ColumnHeader colHWaitOption;
		private System.Windows.Forms.ColumnHeader colHHost;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuCopy;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueXMLWriter));
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuDel = new System.Windows.Forms.ToolStripMenuItem();
			this.lstSettings = new System.Windows.Forms.ListView();
			this.colHValueName = new System.Windows.Forms.ColumnHeader();
			this.colHFileName = new System.Windows.Forms.ColumnHeader();
			this.colHCodepage = new System.Windows.Forms.ColumnHeader();
			this.colHExecute = new System.Windows.Forms.ColumnHeader();
			this.colHArguments = new System.Windows.Forms.ColumnHeader();
			this.colHWorkPath = new System.Windows.Forms.ColumnHeader();
			this.colHWaitOption = new System.Windows.Forms.ColumnHeader();
			this.colHHost = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuAdd,
            this.toolStripMenuEdit,
            this.toolStripMenuCopy,
            this.toolStripMenuDel});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// toolStripMenuAdd
			// 
			this.toolStripMenuAdd.Name = "toolStripMenuAdd";
			resources.ApplyResources(this.toolStripMenuAdd, "toolStripMenuAdd");
			this.toolStripMenuAdd.Click += new System.EventHandler(this.toolStripMenuAdd_Click);
			// 
			// toolStripMenuEdit
			// 
			resources.ApplyResources(this.toolStripMenuEdit, "toolStripMenuEdit");
			this.toolStripMenuEdit.Name = "toolStripMenuEdit";
			this.toolStripMenuEdit.Click += new System.EventHandler(this.toolStripMenuEdit_Click);
			// 
			// toolStripMenuCopy
			// 
			resources.ApplyResources(this.toolStripMenuCopy, "toolStripMenuCopy");
			this.toolStripMenuCopy.Name = "toolStripMenuCopy";
			this.toolStripMenuCopy.Click += new System.EventHandler(this.toolStripMenuCopy_Click);
			// 
			// toolStripMenuDel
			// 
			resources.ApplyResources(this.toolStripMenuDel, "toolStripMenuDel");
			this.toolStripMenuDel.Name = "toolStripMenuDel";
			this.toolStripMenuDel.Click += new System.EventHandler(this.toolStripMenuDel_Click);
			// 
			// lstSettings
			// 
			this.lstSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHValueName,
            this.colHFileName,
            this.colHCodepage,
            this.colHExecute,
            this.colHArguments,
            this.colHWorkPath,
            this.colHWaitOption,
            this.colHHost});
			this.lstSettings.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.lstSettings, "lstSettings");
			this.lstSettings.FullRowSelect = true;
			this.lstSettings.GridLines = true;
			this.lstSettings.HideSelection = false;
			this.lstSettings.Name = "lstSettings";
			this.lstSettings.ShowItemToolTips = true;
			this.lstSettings.UseCompatibleStateImageBehavior = false;
			this.lstSettings.View = System.Windows.Forms.View.Details;
			this.lstSettings.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstSettings_ItemSelectionChanged);
			this.lstSettings.DoubleClick += new System.EventHandler(this.toolStripMenuEdit_Click);
			this.lstSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstSettings_KeyDown);
			// 
			// colHValueName
			// 
			resources.ApplyResources(this.colHValueName, "colHValueName");
			// 
			// colHFileName
			// 
			resources.ApplyResources(this.colHFileName, "colHFileName");
			// 
			// colHCodepage
			// 
			resources.ApplyResources(this.colHCodepage, "colHCodepage");
			// 
			// colHExecute
			// 
			resources.ApplyResources(this.colHExecute, "colHExecute");
			// 
			// colHArguments
			// 
			resources.ApplyResources(this.colHArguments, "colHArguments");
			// 
			// colHWorkPath
			// 
			resources.ApplyResources(this.colHWorkPath, "colHWorkPath");
			// 
			// colHWaitOption
			// 
			resources.ApplyResources(this.colHWaitOption, "colHWaitOption");
			// 
			// colHHost
			// 
			resources.ApplyResources(this.colHHost, "colHHost");
			// 
			// this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstSettings);
			this.Name = "ValueXMLWriter";
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
