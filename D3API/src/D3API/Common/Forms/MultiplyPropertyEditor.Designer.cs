namespace D3API.Common.Forms
{
    partial class MultiplyPropertyEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiplyPropertyEditor));
            this.OkBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.multiplyPropertyEditorUserControl = new MultiplyPropertyEditorUserControl();
            this.SuspendLayout();
            // 
            // OkBtn
            // 
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new System.EventHandler(this.OnSaveChanges);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // multiplyPropertyEditorUserControl
            // 
            resources.ApplyResources(this.multiplyPropertyEditorUserControl, "multiplyPropertyEditorUserControl");
            this.multiplyPropertyEditorUserControl.ElementsEditCtrl = false;
            this.multiplyPropertyEditorUserControl.Name = "multiplyPropertyEditorUserControl";
            this.multiplyPropertyEditorUserControl.TunableSettings = null;
            // 
            // MultiplyPropertyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.multiplyPropertyEditorUserControl);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.Name = "MultiplyPropertyEditor";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button OkBtn;
        private System.Windows.Forms.Button CancelBtn;
        private MultiplyPropertyEditorUserControl multiplyPropertyEditorUserControl;
    }
}
