namespace Solrovan.Plugins.ScheduledTasks
{
    partial class SetFolder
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetFolder));
      this.txtPathTo = new System.Windows.Forms.TextBox();
      this.btnSelectFolder = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.chkMemVolume = new System.Windows.Forms.CheckBox();
      this.numMemVolume = new System.Windows.Forms.NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(this.numMemVolume)).BeginInit();
      this.SuspendLayout();
      // 
      // txtPathTo
      // 
      resources.ApplyResources(this.txtPathTo, "txtPathTo");
      this.txtPathTo.Name = "txtPathTo";
      // 
      // btnSelectFolder
      // 
      resources.ApplyResources(this.btnSelectFolder, "btnSelectFolder");
      this.btnSelectFolder.Name = "btnSelectFolder";
      this.btnSelectFolder.UseVisualStyleBackColor = true;
      this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // chkMemVolume
      // 
      resources.ApplyResources(this.chkMemVolume, "chkMemVolume");
      this.chkMemVolume.Name = "chkMemVolume";
      this.chkMemVolume.UseVisualStyleBackColor = true;
      this.chkMemVolume.CheckedChanged += new System.EventHandler(this.chkMemVolume_CheckedChanged);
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
      // SetFolder
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.chkMemVolume);
      this.Controls.Add(this.numMemVolume);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnSelectFolder);
      this.Controls.Add(this.txtPathTo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SetFolder";
      this.ShowIcon = false;
      ((System.ComponentModel.ISupportInitialize)(this.numMemVolume)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.Windows.Forms.TextBox txtPathTo;
    private System.Windows.Forms.Button btnSelectFolder;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.CheckBox chkMemVolume;
    private System.Windows.Forms.NumericUpDown numMemVolume;
  }
}
