namespace Solrovan.ManCamSystem.RemoteControl
{
    partial class LayoutForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutForm));
            this.ApplyButton = new System.Windows.Forms.Button();
            this.EditCancelButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.MaxButtonsCountTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ClipControlViewCheckBox = new System.Windows.Forms.CheckBox();
            this.AutomaticViewCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            // 
            // EditCancelButton
            // 
            resources.ApplyResources(this.EditCancelButton, "EditCancelButton");
            this.EditCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.EditCancelButton.Name = "EditCancelButton";
            this.EditCancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.MaxButtonsCountTextBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // MaxButtonsCountTextBox
            // 
            resources.ApplyResources(this.MaxButtonsCountTextBox, "MaxButtonsCountTextBox");
            this.MaxButtonsCountTextBox.Name = "MaxButtonsCountTextBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.ClipControlViewCheckBox);
            this.groupBox2.Controls.Add(this.AutomaticViewCheckBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ClipControlViewCheckBox
            // 
            resources.ApplyResources(this.ClipControlViewCheckBox, "ClipControlViewCheckBox");
            this.ClipControlViewCheckBox.Name = "ClipControlViewCheckBox";
            this.ClipControlViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // AutomaticViewCheckBox
            // 
            resources.ApplyResources(this.AutomaticViewCheckBox, "AutomaticViewCheckBox");
            this.AutomaticViewCheckBox.Name = "AutomaticViewCheckBox";
            this.AutomaticViewCheckBox.UseVisualStyleBackColor = true;
            // 
            // LayoutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.EditCancelButton);
            this.Controls.Add(this.ApplyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button EditCancelButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox MaxButtonsCountTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox AutomaticViewCheckBox;
        private System.Windows.Forms.CheckBox ClipControlViewCheckBox;
    }
}
