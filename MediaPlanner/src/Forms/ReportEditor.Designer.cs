namespace MediaPlanner.Forms
{
    partial class ReportEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportEditor));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.EditReportButton = new System.Windows.Forms.Button();
            this.ReportNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // EditReportButton
            // 
            resources.ApplyResources(this.EditReportButton, "EditReportButton");
            this.EditReportButton.Name = "EditReportButton";
            this.EditReportButton.UseVisualStyleBackColor = true;
            this.EditReportButton.Click += new System.EventHandler(this.EditReportButton_Click);
            // 
            // ReportNameTextBox
            // 
            resources.ApplyResources(this.ReportNameTextBox, "ReportNameTextBox");
            this.ReportNameTextBox.Name = "ReportNameTextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ReportEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.EditReportButton);
            this.Controls.Add(this.ReportNameTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportEditor";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button EditReportButton;
        private System.Windows.Forms.TextBox ReportNameTextBox;
        private System.Windows.Forms.Label label1;
    }
}
