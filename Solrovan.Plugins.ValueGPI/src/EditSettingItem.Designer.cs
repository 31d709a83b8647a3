namespace Solrovan.Plugins
{
  partial class EditSettingItem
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSettingItem));
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.label9 = new System.Windows.Forms.Label();
        this.txtSourceHost = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.txtDescription = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.txtValueName = new System.Windows.Forms.TextBox();
        this.txtValueServerAddress = new System.Windows.Forms.TextBox();
        this.btnOK = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.tlpInd = new System.Windows.Forms.TableLayoutPanel();
        this.txtIndName = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tlpGPI = new System.Windows.Forms.TableLayoutPanel();
        this.chkDuGPIBitVal = new System.Windows.Forms.CheckBox();
        this.label13 = new System.Windows.Forms.Label();
        this.numDuGPIBitNum = new System.Windows.Forms.NumericUpDown();
        this.label10 = new System.Windows.Forms.Label();
        this.txtDuGPIName = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.rbGPI = new System.Windows.Forms.RadioButton();
        this.rbIndicator = new System.Windows.Forms.RadioButton();
        this.tableLayoutPanel1.SuspendLayout();
        this.tlpInd.SuspendLayout();
        this.tlpGPI.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numDuGPIBitNum)).BeginInit();
        this.SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.label9, 0, 3);
        this.tableLayoutPanel1.Controls.Add(this.txtSourceHost, 1, 3);
        this.tableLayoutPanel1.Controls.Add(this.label6, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.txtDescription, 1, 2);
        this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.label4, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.txtValueName, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.txtValueServerAddress, 1, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // txtSourceHost
        // 
        resources.ApplyResources(this.txtSourceHost, "txtSourceHost");
        this.txtSourceHost.Name = "txtSourceHost";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // txtDescription
        // 
        resources.ApplyResources(this.txtDescription, "txtDescription");
        this.txtDescription.Name = "txtDescription";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // txtValueName
        // 
        resources.ApplyResources(this.txtValueName, "txtValueName");
        this.txtValueName.Name = "txtValueName";
        // 
        // txtValueServerAddress
        // 
        resources.ApplyResources(this.txtValueServerAddress, "txtValueServerAddress");
        this.txtValueServerAddress.Name = "txtValueServerAddress";
        // 
        // btnOK
        // 
        resources.ApplyResources(this.btnOK, "btnOK");
        this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOK.Name = "btnOK";
        this.btnOK.UseVisualStyleBackColor = true;
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        // 
        // tlpInd
        // 
        resources.ApplyResources(this.tlpInd, "tlpInd");
        this.tlpInd.Controls.Add(this.txtIndName, 1, 0);
        this.tlpInd.Controls.Add(this.label2, 0, 0);
        this.tlpInd.Enabled = false;
        this.tlpInd.Name = "tlpInd";
        // 
        // txtIndName
        // 
        resources.ApplyResources(this.txtIndName, "txtIndName");
        this.txtIndName.Name = "txtIndName";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tlpGPI
        // 
        resources.ApplyResources(this.tlpGPI, "tlpGPI");
        this.tlpGPI.Controls.Add(this.chkDuGPIBitVal, 1, 2);
        this.tlpGPI.Controls.Add(this.label13, 0, 1);
        this.tlpGPI.Controls.Add(this.numDuGPIBitNum, 1, 1);
        this.tlpGPI.Controls.Add(this.label10, 0, 0);
        this.tlpGPI.Controls.Add(this.txtDuGPIName, 1, 0);
        this.tlpGPI.Controls.Add(this.label3, 0, 2);
        this.tlpGPI.Name = "tlpGPI";
        // 
        // chkDuGPIBitVal
        // 
        resources.ApplyResources(this.chkDuGPIBitVal, "chkDuGPIBitVal");
        this.chkDuGPIBitVal.Name = "chkDuGPIBitVal";
        this.chkDuGPIBitVal.UseVisualStyleBackColor = true;
        // 
        // label13
        // 
        resources.ApplyResources(this.label13, "label13");
        this.label13.Name = "label13";
        // 
        // numDuGPIBitNum
        // 
        resources.ApplyResources(this.numDuGPIBitNum, "numDuGPIBitNum");
        this.numDuGPIBitNum.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
        this.numDuGPIBitNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.numDuGPIBitNum.Name = "numDuGPIBitNum";
        this.numDuGPIBitNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // txtDuGPIName
        // 
        resources.ApplyResources(this.txtDuGPIName, "txtDuGPIName");
        this.txtDuGPIName.Name = "txtDuGPIName";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // rbGPI
        // 
        resources.ApplyResources(this.rbGPI, "rbGPI");
        this.rbGPI.Checked = true;
        this.rbGPI.Name = "rbGPI";
        this.rbGPI.TabStop = true;
        this.rbGPI.UseVisualStyleBackColor = true;
        this.rbGPI.CheckedChanged += new System.EventHandler(this.rbGPI_CheckedChanged);
        // 
        // rbIndicator
        // 
        resources.ApplyResources(this.rbIndicator, "rbIndicator");
        this.rbIndicator.Name = "rbIndicator";
        this.rbIndicator.TabStop = true;
        this.rbIndicator.UseVisualStyleBackColor = true;
        this.rbIndicator.CheckedChanged += new System.EventHandler(this.rbIndicator_CheckedChanged);
        // 
        // EditSettingItem
        // 
        this.AcceptButton = this.btnOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.Controls.Add(this.tlpInd);
        this.Controls.Add(this.tlpGPI);
        this.Controls.Add(this.rbGPI);
        this.Controls.Add(this.rbIndicator);
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.btnCancel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.Name = "EditSettingItem";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditSettingItem_FormClosing);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tlpInd.ResumeLayout(false);
        this.tlpInd.PerformLayout();
        this.tlpGPI.ResumeLayout(false);
        this.tlpGPI.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numDuGPIBitNum)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtValueServerAddress;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtValueName;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox txtDescription;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox txtSourceHost;
    private System.Windows.Forms.TextBox txtDuGPIName;
    private System.Windows.Forms.NumericUpDown numDuGPIBitNum;
    private System.Windows.Forms.TextBox txtIndName;
    private System.Windows.Forms.TableLayoutPanel tlpGPI;
    private System.Windows.Forms.TableLayoutPanel tlpInd;
    private System.Windows.Forms.RadioButton rbGPI;
    private System.Windows.Forms.RadioButton rbIndicator;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox chkDuGPIBitVal;
  }
}
