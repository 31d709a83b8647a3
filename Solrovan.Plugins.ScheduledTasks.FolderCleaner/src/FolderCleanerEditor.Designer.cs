namespace Solrovan.Plugins.ScheduledTasks
{
    partial class FolderCleanerEditor
    {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderCleanerEditor));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.lstPathsToFolders = new System.Windows.Forms.ListView();
      this.colPath = new System.Windows.Forms.ColumnHeader();
      this.tlsEditFolders = new System.Windows.Forms.ToolStrip();
      this.btnAddFolder = new System.Windows.Forms.ToolStripButton();
      this.btnDeleteFolder = new System.Windows.Forms.ToolStripButton();
      this.btnEditFolder = new System.Windows.Forms.ToolStripButton();
      this.cmbFolders = new System.Windows.Forms.ToolStripComboBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbCalcSizeType = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtFilesMask = new System.Windows.Forms.TextBox();
      this.numStorageTime = new System.Windows.Forms.NumericUpDown();
      this.cmbStorageTimeBy = new System.Windows.Forms.ComboBox();
      this.numMemVolume = new System.Windows.Forms.NumericUpDown();
      this.chkMemVolume = new System.Windows.Forms.CheckBox();
      this.chkDeleteEmptyFolders = new System.Windows.Forms.CheckBox();
      this.label3 = new System.Windows.Forms.Label();
      this.chkCleanOnlySubfolders = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.tlsEditFolders.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numStorageTime)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMemVolume)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.lstPathsToFolders);
      this.splitContainer1.Panel1.Controls.Add(this.tlsEditFolders);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
      // 
      // lstPathsToFolders
      // 
      resources.ApplyResources(this.lstPathsToFolders, "lstPathsToFolders");
      this.lstPathsToFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPath});
      this.lstPathsToFolders.FullRowSelect = true;
      this.lstPathsToFolders.GridLines = true;
      this.lstPathsToFolders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lstPathsToFolders.HideSelection = false;
      this.lstPathsToFolders.Name = "lstPathsToFolders";
      this.lstPathsToFolders.UseCompatibleStateImageBehavior = false;
      this.lstPathsToFolders.View = System.Windows.Forms.View.Details;
      this.lstPathsToFolders.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstPathsToFolders_AfterLabelEdit);
      this.lstPathsToFolders.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstPathsToFolders_ItemSelectionChanged);
      this.lstPathsToFolders.DoubleClick += new System.EventHandler(this.btnEditFolder_Click);
      // 
      // colPath
      // 
      resources.ApplyResources(this.colPath, "colPath");
      // 
      // tlsEditFolders
      // 
      this.tlsEditFolders.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tlsEditFolders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddFolder,
            this.btnDeleteFolder,
            this.btnEditFolder,
            this.cmbFolders});
      resources.ApplyResources(this.tlsEditFolders, "tlsEditFolders");
      this.tlsEditFolders.Name = "tlsEditFolders";
      // 
      // btnAddFolder
      // 
      this.btnAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnAddFolder, "btnAddFolder");
      this.btnAddFolder.Name = "btnAddFolder";
      this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
      // 
      // btnDeleteFolder
      // 
      this.btnDeleteFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.btnDeleteFolder, "btnDeleteFolder");
      this.btnDeleteFolder.Name = "btnDeleteFolder";
      this.btnDeleteFolder.Click += new System.EventHandler(this.btnDeleteFolder_Click);
      // 
      // btnEditFolder
      // 
      this.btnEditFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.btnEditFolder, "btnEditFolder");
      this.btnEditFolder.Name = "btnEditFolder";
      this.btnEditFolder.Click += new System.EventHandler(this.btnEditFolder_Click);
      // 
      // cmbFolders
      // 
      this.cmbFolders.Items.AddRange(new object[] {
            resources.GetString("cmbFolders.Items")});
      this.cmbFolders.Name = "cmbFolders";
      resources.ApplyResources(this.cmbFolders, "cmbFolders");
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.cmbCalcSizeType, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.txtFilesMask, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.numStorageTime, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.cmbStorageTimeBy, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.numMemVolume, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.chkMemVolume, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.chkDeleteEmptyFolders, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.label3, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.chkCleanOnlySubfolders, 0, 4);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // cmbCalcSizeType
      // 
      resources.ApplyResources(this.cmbCalcSizeType, "cmbCalcSizeType");
      this.cmbCalcSizeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbCalcSizeType.FormattingEnabled = true;
      this.cmbCalcSizeType.Items.AddRange(new object[] {
            resources.GetString("cmbCalcSizeType.Items"),
            resources.GetString("cmbCalcSizeType.Items1")});
      this.cmbCalcSizeType.Name = "cmbCalcSizeType";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // txtFilesMask
      // 
      resources.ApplyResources(this.txtFilesMask, "txtFilesMask");
      this.txtFilesMask.Name = "txtFilesMask";
      // 
      // numStorageTime
      // 
      resources.ApplyResources(this.numStorageTime, "numStorageTime");
      this.numStorageTime.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
      this.numStorageTime.Name = "numStorageTime";
      // 
      // cmbStorageTimeBy
      // 
      resources.ApplyResources(this.cmbStorageTimeBy, "cmbStorageTimeBy");
      this.cmbStorageTimeBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbStorageTimeBy.FormattingEnabled = true;
      this.cmbStorageTimeBy.Items.AddRange(new object[] {
            resources.GetString("cmbStorageTimeBy.Items"),
            resources.GetString("cmbStorageTimeBy.Items1")});
      this.cmbStorageTimeBy.Name = "cmbStorageTimeBy";
      // 
      // numMemVolume
      // 
      resources.ApplyResources(this.numMemVolume, "numMemVolume");
      this.numMemVolume.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
      this.numMemVolume.Name = "numMemVolume";
      // 
      // chkMemVolume
      // 
      resources.ApplyResources(this.chkMemVolume, "chkMemVolume");
      this.chkMemVolume.Name = "chkMemVolume";
      this.chkMemVolume.UseVisualStyleBackColor = true;
      this.chkMemVolume.CheckedChanged += new System.EventHandler(this.chkMemVolume_CheckedChanged);
      // 
      // chkDeleteEmptyFolders
      // 
      resources.ApplyResources(this.chkDeleteEmptyFolders, "chkDeleteEmptyFolders");
      this.chkDeleteEmptyFolders.Name = "chkDeleteEmptyFolders";
      this.chkDeleteEmptyFolders.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // chkCleanOnlySubfolders
      // 
      resources.ApplyResources(this.chkCleanOnlySubfolders, "chkCleanOnlySubfolders");
      this.chkCleanOnlySubfolders.Name = "chkCleanOnlySubfolders";
      this.chkCleanOnlySubfolders.UseVisualStyleBackColor = true;
      // 
      // FolderCleanerEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "FolderCleanerEditor";
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.tlsEditFolders.ResumeLayout(false);
      this.tlsEditFolders.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numStorageTime)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMemVolume)).EndInit();
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtFilesMask;
    private System.Windows.Forms.NumericUpDown numStorageTime;
    private System.Windows.Forms.ComboBox cmbStorageTimeBy;
    private System.Windows.Forms.CheckBox chkMemVolume;
    private System.Windows.Forms.NumericUpDown numMemVolume;
    private System.Windows.Forms.ListView lstPathsToFolders;
    private System.Windows.Forms.ColumnHeader colPath;
    private System.Windows.Forms.CheckBox chkDeleteEmptyFolders;
    private System.Windows.Forms.ToolStrip tlsEditFolders;
    private System.Windows.Forms.ToolStripButton btnAddFolder;
    private System.Windows.Forms.ToolStripButton btnDeleteFolder;
    private System.Windows.Forms.ToolStripComboBox cmbFolders;
    private System.Windows.Forms.ToolStripButton btnEditFolder;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox cmbCalcSizeType;
    private System.Windows.Forms.CheckBox chkCleanOnlySubfolders;
  }
}
