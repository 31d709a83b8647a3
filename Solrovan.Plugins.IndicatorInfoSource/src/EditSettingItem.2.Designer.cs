namespace Solrovan.Plugins
{
    partial class EditSettingItem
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSettingItem));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSourceType = new System.Windows.Forms.ComboBox();
            this.txtValueName = new System.Windows.Forms.TextBox();
            this.txtMeterID = new System.Windows.Forms.TextBox();
            this.txtValueServerAddress = new System.Windows.Forms.TextBox();
            this.txtSourceAddress = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tlpMetr = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.numReleaseMlt = new System.Windows.Forms.NumericUpDown();
            this.numPeakHoldTime = new System.Windows.Forms.NumericUpDown();
            this.numPeakFallDbSec = new System.Windows.Forms.NumericUpDown();
            this.numRateHz = new System.Windows.Forms.NumericUpDown();
            this.numLowestDbfs = new System.Windows.Forms.NumericUpDown();
            this.btnMetrDefault = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpMetr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numReleaseMlt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPeakHoldTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPeakFallDbSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRateHz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowestDbfs)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbSourceType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtValueName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtMeterID, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtValueServerAddress, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtSourceAddress, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbSourceType
            // 
            resources.ApplyResources(this.cmbSourceType, "cmbSourceType");
            this.cmbSourceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSourceType.FormattingEnabled = true;
            this.cmbSourceType.Name = "cmbSourceType";
            this.cmbSourceType.SelectedIndexChanged += new System.EventHandler(this.cmbSourceType_SelectedIndexChanged);
            // 
            // txtValueName
            // 
            resources.ApplyResources(this.txtValueName, "txtValueName");
            this.txtValueName.Name = "txtValueName";
            // 
            // txtMeterID
            // 
            resources.ApplyResources(this.txtMeterID, "txtMeterID");
            this.txtMeterID.Name = "txtMeterID";
            // 
            // txtValueServerAddress
            // 
            resources.ApplyResources(this.txtValueServerAddress, "txtValueServerAddress");
            this.txtValueServerAddress.Name = "txtValueServerAddress";
            // 
            // txtSourceAddress
            // 
            resources.ApplyResources(this.txtSourceAddress, "txtSourceAddress");
            this.txtSourceAddress.Name = "txtSourceAddress";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // tlpMetr
            // 
            resources.ApplyResources(this.tlpMetr, "tlpMetr");
            this.tlpMetr.Controls.Add(this.label7, 0, 0);
            this.tlpMetr.Controls.Add(this.label8, 0, 1);
            this.tlpMetr.Controls.Add(this.label9, 0, 2);
            this.tlpMetr.Controls.Add(this.label10, 0, 3);
            this.tlpMetr.Controls.Add(this.label11, 0, 4);
            this.tlpMetr.Controls.Add(this.numReleaseMlt, 1, 0);
            this.tlpMetr.Controls.Add(this.numPeakHoldTime, 1, 1);
            this.tlpMetr.Controls.Add(this.numPeakFallDbSec, 1, 2);
            this.tlpMetr.Controls.Add(this.numRateHz, 1, 3);
            this.tlpMetr.Controls.Add(this.numLowestDbfs, 1, 4);
            this.tlpMetr.Controls.Add(this.btnMetrDefault, 2, 0);
            this.tlpMetr.Name = "tlpMetr";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // numReleaseMlt
            // 
            this.numReleaseMlt.DecimalPlaces = 3;
            resources.ApplyResources(this.numReleaseMlt, "numReleaseMlt");
            this.numReleaseMlt.Maximum = new decimal(new int[] { 10, 0, 0, 65536 });
            this.numReleaseMlt.Name = "numReleaseMlt";
            this.numReleaseMlt.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            // 
            // numPeakHoldTime
            // 
            resources.ApplyResources(this.numPeakHoldTime, "numPeakHoldTime");
            this.numPeakHoldTime.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numPeakHoldTime.Name = "numPeakHoldTime";
            this.numPeakHoldTime.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // numPeakFallDbSec
            // 
            this.numPeakFallDbSec.DecimalPlaces = 3;
            resources.ApplyResources(this.numPeakFallDbSec, "numPeakFallDbSec");
            this.numPeakFallDbSec.Maximum = new decimal(new int[] { 99999999, 0, 0, 196608 });
            this.numPeakFallDbSec.Name = "numPeakFallDbSec";
            this.numPeakFallDbSec.Value = new decimal(new int[] { 133, 0, 0, 65536 });
            // 
            // numRateHz
            // 
            this.numRateHz.DecimalPlaces = 3;
            resources.ApplyResources(this.numRateHz, "numRateHz");
            this.numRateHz.Maximum = new decimal(new int[] { 99999999, 0, 0, 196608 });
            this.numRateHz.Name = "numRateHz";
            this.numRateHz.Value = new decimal(new int[] { 25, 0, 0, 0 });
            // 
            // numLowestDbfs
            // 
            this.numLowestDbfs.DecimalPlaces = 3;
            resources.ApplyResources(this.numLowestDbfs, "numLowestDbfs");
            this.numLowestDbfs.Maximum = new decimal(new int[] { 99999999, 0, 0, 196608 });
            this.numLowestDbfs.Name = "numLowestDbfs";
            this.numLowestDbfs.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // btnMetrDefault
            // 
            resources.ApplyResources(this.btnMetrDefault, "btnMetrDefault");
            this.btnMetrDefault.Name = "btnMetrDefault";
            this.btnMetrDefault.UseVisualStyleBackColor = true;
            this.btnMetrDefault.Click += new System.EventHandler(this.btnMetrDefault_Click);
            // 
            // EditSettingItem
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tlpMetr);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "EditSettingItem";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tlpMetr.ResumeLayout(false);
            this.tlpMetr.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numReleaseMlt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPeakHoldTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPeakFallDbSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRateHz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowestDbfs)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMeterID;
        private System.Windows.Forms.TextBox txtSourceAddress;
        private System.Windows.Forms.TextBox txtValueServerAddress;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbSourceType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtValueName;
        private System.Windows.Forms.TableLayoutPanel tlpMetr;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numReleaseMlt;
        private System.Windows.Forms.NumericUpDown numPeakHoldTime;
        private System.Windows.Forms.NumericUpDown numPeakFallDbSec;
        private System.Windows.Forms.NumericUpDown numRateHz;
        private System.Windows.Forms.NumericUpDown numLowestDbfs;
        private System.Windows.Forms.Button btnMetrDefault;
    }
}
