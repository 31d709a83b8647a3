namespace MediaPlanner.Forms
{
    partial class OpenedMediaplansForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenedMediaplansForm));
            this.ExitButton = new System.Windows.Forms.Button();
            this.openedMediaplansGridView = new System.Windows.Forms.DataGridView();
            this.MedaplanName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WorkingPlace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.openedMediaplansGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ExitButton
            // 
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.ExitButton, "ExitButton");
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.UseVisualStyleBackColor = true;
            // 
            // openedMediaplansGridView
            // 
            this.openedMediaplansGridView.AllowUserToAddRows = false;
            this.openedMediaplansGridView.AllowUserToDeleteRows = false;
            this.openedMediaplansGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            resources.ApplyResources(this.openedMediaplansGridView, "openedMediaplansGridView");
            this.openedMediaplansGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.openedMediaplansGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MedaplanName,
            this.WorkingPlace});
            this.openedMediaplansGridView.MultiSelect = false;
            this.openedMediaplansGridView.Name = "openedMediaplansGridView";
            this.openedMediaplansGridView.ReadOnly = true;
            this.openedMediaplansGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // MedaplanName
            // 
            this.MedaplanName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MedaplanName.FillWeight = 101.5228F;
            resources.ApplyResources(this.MedaplanName, "MedaplanName");
            this.MedaplanName.Name = "MedaplanName";
            this.MedaplanName.ReadOnly = true;
            // 
            // WorkingPlace
            // 
            this.WorkingPlace.FillWeight = 98.47716F;
            resources.ApplyResources(this.WorkingPlace, "WorkingPlace");
            this.WorkingPlace.Name = "WorkingPlace";
            this.WorkingPlace.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // OpenedMediaplansForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.openedMediaplansGridView);
            this.Controls.Add(this.ExitButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenedMediaplansForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.openedMediaplansGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button ExitButton;
        private System.Windows.Forms.DataGridView openedMediaplansGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn MedaplanName;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkingPlace;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
