namespace RouterManualControl.CustomForms
{
    partial class RouterManualUISettings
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RouterManualUISettings));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.backViewCheckBtn = new System.Windows.Forms.RadioButton();
            this.directViewCheckBtn = new System.Windows.Forms.RadioButton();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SaveBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.backViewCheckBtn);
            this.groupBox1.Controls.Add(this.directViewCheckBtn);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // backViewCheckBtn
            // 
            resources.ApplyResources(this.backViewCheckBtn, "backViewCheckBtn");
            this.backViewCheckBtn.Name = "backViewCheckBtn";
            this.backViewCheckBtn.TabStop = true;
            this.backViewCheckBtn.UseVisualStyleBackColor = true;
            // 
            // directViewCheckBtn
            // 
            resources.ApplyResources(this.directViewCheckBtn, "directViewCheckBtn");
            this.directViewCheckBtn.Checked = true;
            this.directViewCheckBtn.Name = "directViewCheckBtn";
            this.directViewCheckBtn.TabStop = true;
            this.directViewCheckBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // SaveBtn
            // 
            resources.ApplyResources(this.SaveBtn, "SaveBtn");
            this.SaveBtn.Name = "SaveBtn";
            this.SaveBtn.UseVisualStyleBackColor = true;
            this.SaveBtn.Click += new System.EventHandler(this.SaveBtn_Click);
            // 
            // RouterManualUISettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.SaveBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RouterManualUISettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton backViewCheckBtn;
        private System.Windows.Forms.RadioButton directViewCheckBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button SaveBtn;
    }
}
